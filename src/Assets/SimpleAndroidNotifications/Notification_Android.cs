/*
 * Schedules a fixed series of local notifications each time the game starts, after cancelling any
 * that are still pending. Awake runs before Start, so the cancel always happens before the new
 * batch is queued. Each scheduling method fills a NotificationParams with the same title, icon and
 * effect flags, varying only the delay and message, and passes it to
 * NotificationManager.SendCustom. Start calls seven of these methods, at 4, 8, 24, 28, 48, 96 and
 * 192 hours. Their messages cycle through three texts in turn: Girder Erector, Daily Reward, then
 * the Forklift text.
 */
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Settings for one notification, read by NotificationManager.SendCustom. LargeIcon is a string
    /// naming the icon, and every method here passes app_icon.
    /// </summary>
    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        /// <summary>
        /// The three effect flags default to true when an initializer leaves them out. The methods
        /// here still set them explicitly.
        /// </summary>
        public bool Sound = true;
        public bool Vibrate = true;
        public bool Light = true;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }
    public class Notification_Android : MonoBehaviour
    {

        /// <summary>
        /// Awake runs before Start, so notifications queued by an earlier launch are cancelled
        /// before Start schedules the new set.
        /// </summary>
        void Awake()
        {
            NotificationManager.CancelAll();
        }
        /// <summary>
        /// The order of these calls does not matter, because each notification carries its own
        /// delay and its own random Id.
        /// </summary>
        void Start()
        {
            ScheduleCustomNotification();
            // Настройки пуша через 8 часов
            ScheduleCustomNotification8h();

            ScheduleCustomNotificationDay();

            ScheduleCustomNotificationDay4h();

            ScheduleCustomNotificationDay2();

            ScheduleCustomNotificationDay3();

            ScheduleCustomNotificationDay4();
        }

        /// <summary>
        /// Sends a ten-second notification with the same settings as the others. Start does not
        /// call it.
        /// </summary>
        void ScheduleCustom()
        {
            NotificationParams np = new NotificationParams
            {
                Id = UnityEngine.Random.Range(0, int.MaxValue),
                Delay = System.TimeSpan.FromSeconds(10),
                Title = "Super Truck - City",
                Message = "Try Multi Forklift, Straddle Carrier & Port Truck to shift the Containers and Packages",
                Ticker = "Ticker",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = NotificationIcon.Heart,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon"
            };
            NotificationManager.SendCustom(np);
        }

        void ScheduleCustomNotification()
        {
            // Random.Range with int arguments excludes the upper bound, so Id falls between 0 and
            // int.MaxValue - 1. The delay works out as 14400 s / 3600 = 4 h.
            NotificationParams np = new NotificationParams
            {
                Id = UnityEngine.Random.Range(0, int.MaxValue),
                Delay = System.TimeSpan.FromSeconds(14400),               //14400
                Title = "Super Truck - City",
                Message = "Hi! Did You Build Bridge with Girder Erector?",
                Ticker = "Ticker",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = NotificationIcon.Heart,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon"
            };
            NotificationManager.SendCustom(np);
        }

        /// <summary>
        /// Second reminder, at double the first delay. It shares the Daily Reward message with the
        /// 48 h reminder.
        /// </summary>
        void ScheduleCustomNotification8h()
        {
            NotificationParams np = new NotificationParams
            {
                Id = UnityEngine.Random.Range(0, int.MaxValue),
                Delay = System.TimeSpan.FromSeconds(28800),                     //28800 8h
                Title = "Super Truck - City",
                Message = "Hello! Chance to get 2 more lives in Daily Reward",
                Ticker = "Ticker",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = NotificationIcon.Heart,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon"
            };
            NotificationManager.SendCustom(np);
        }

        /// <summary>
        /// The first full-day reminder. From here the three earlier messages repeat in the same
        /// order.
        /// </summary>
        void ScheduleCustomNotificationDay()
        {
            NotificationParams np = new NotificationParams
            {
                Id = UnityEngine.Random.Range(0, int.MaxValue),      //24 h                 // 86400
                Delay = System.TimeSpan.FromSeconds(86400),
                Title = "Super Truck - City",
                Message = "Try Multi Forklift, Straddle Carrier & Port Truck to shift the Containers and Packages",
                Ticker = "Ticker",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = NotificationIcon.Heart,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon"
            };
            NotificationManager.SendCustom(np);
        }

        /// <summary>
        /// 28 h is the 24 h delay plus the 4 h offset, and it reuses the first reminder's message.
        /// </summary>
        void ScheduleCustomNotificationDay4h()
        {
            NotificationParams np = new NotificationParams
            {
                Id = UnityEngine.Random.Range(0, int.MaxValue),
                Delay = System.TimeSpan.FromSeconds(100800),                             //28 h  // 100800       
                Title = "Super Truck - City",
                Message = "Hi! Did You Build Bridge with Girder Erector?",
                Ticker = "Ticker",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = NotificationIcon.Heart,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon"
            };
            NotificationManager.SendCustom(np);
        }

        /// <summary>
        /// From 48 h onward each delay doubles the previous one: 172800, then 345600, then 691200
        /// seconds.
        /// </summary>
        void ScheduleCustomNotificationDay2()
        {
            NotificationParams np = new NotificationParams
            {
                Id = UnityEngine.Random.Range(0, int.MaxValue),
                Delay = System.TimeSpan.FromSeconds(172800),                    //172800  // 48 h
                Title = "Super Truck - City",
                Message = "Hello! Chance to get 2 more lives in Daily Reward",
                Ticker = "Ticker",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = NotificationIcon.Heart,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon"
            };
            NotificationManager.SendCustom(np);
        }

        void ScheduleCustomNotificationDay3()
        {
            NotificationParams np = new NotificationParams
            {
                Id = UnityEngine.Random.Range(0, int.MaxValue),
                Delay = System.TimeSpan.FromSeconds(345600),                         // 345600    // 96 h
                Title = "Super Truck - City",
                Message = "Try Multi Forklift, Straddle Carrier & Port Truck to shift the Containers and Packages",
                Ticker = "Ticker",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = NotificationIcon.Heart,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon"
            };
            NotificationManager.SendCustom(np);
        }

        /// <summary>
        /// 691200 s / 86400 = 8 days. This is the last and longest delay that Start queues.
        /// </summary>
        void ScheduleCustomNotificationDay4()
        {
            NotificationParams np = new NotificationParams
            {
                Id = UnityEngine.Random.Range(0, int.MaxValue),
                Delay = System.TimeSpan.FromSeconds(691200),                             // 691200   // 192 h                   
                Title = "Super Truck - City",
                Message = "Hi! Did You Build Bridge with Girder Erector?",
                Ticker = "Ticker",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = NotificationIcon.Heart,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon"
            };
            NotificationManager.SendCustom(np);
        }
    }
}
