/*
 * Both methods have empty bodies, so this component does no work.
 */
using System;
using UnityEngine;

public class Notification_Apple : MonoBehaviour
{
    void Awake()
    {
    }
    void ScheduleNotificationForiOSWithMessage(String text, DateTime fireDate)
    {
    }
}
