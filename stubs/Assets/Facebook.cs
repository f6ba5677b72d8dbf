// Stand-in for the Facebook SDK (analytics only): no network. It keeps the app events logged, in
// order, and the activations, for the host to read back, and the hide callback for the host to call.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        static FB()
        {
            Host.Resetting += () => { IsInitialized = false; OnHideUnity = null; Activations = 0; LoggedEvents.Clear(); };
        }

        public static bool IsInitialized { get; private set; }
        public static HideUnityDelegate OnHideUnity { get; private set; }
        public static int Activations { get; private set; }
        public static List<string> LoggedEvents { get; } = new List<string>();

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            OnHideUnity = onHideUnity;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Activations++;

        public static void LogAppEvent(string logEvent) => LoggedEvents.Add(logEvent);
    }
}
