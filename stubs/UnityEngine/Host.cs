// The host's side of the stand-in engine (not Unity API): what the Unity player does around the
// scripts. It registers scenes in build order, loads the first, runs frames at a fixed step,
// delivers physics messages, holds keys and touches, says which ads are ready and how they end,
// builds store products, says whether the store pays, and resets everything between runs.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Monetization;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Raised by Reset, so stand-ins of outside assets can clear their state too.</summary>
        public static event Action Resetting;

        /// <summary>Forgets every scene and object; PlayerPrefs are read again from dataPath.</summary>
        public static void Reset(string dataPath = null)
        {
            Engine.Reset();
            Application.persistentDataPath = dataPath ?? Directory.GetCurrentDirectory();
            PlayerPrefs.Unload();
            Input.keys.Clear();
            Input.touches = new Touch[0];
            AudioListener.pause = false;
            Monetization.Monetization.readyPlacements.Clear();
            Monetization.Monetization.shown.Clear();
            Monetization.Monetization.result = ShowResult.Finished;
            Monetization.Monetization.isInitialized = false;
            StorePays = false;
            Resetting?.Invoke();
        }

        public static void AddScene(string name, Action build) => Engine.scenes.Add((name, build));
        public static void Start() => Engine.LoadNow(0);
        public static void Frame(float step = 0.02f) => Engine.Step(step);

        public static void Run(float seconds, float step = 0.02f)
        {
            for (int i = 0; i < Math.Round(seconds / step); i++) Engine.Step(step);
        }

        /// <summary>Sends OnTrigger*/OnCollision* to the receiver's scripts, about the other collider.</summary>
        public static void Physics(GameObject receiver, string message, Collider other)
        {
            if (receiver.activeInHierarchy)
                Engine.SendMessage(receiver, message, message.StartsWith("OnCollision") ? new Collision(other) : (object)other);
        }

        /// <summary>Presses a button as a player does: only an active, interactable one reacts.</summary>
        public static void Click(Button button)
        {
            if (button.gameObject.activeInHierarchy && button.interactable) button.onClick.Invoke();
        }

        public static void HoldKey(string name) => Input.keys[name] = Engine.frame + 1;
        public static void ReleaseKey(string name) => Input.keys.Remove(name);
        public static void SetTouches(params Touch[] touches) => Input.touches = touches;
        public static void MakePrefab(GameObject go) => Engine.Unregister(go);

        public static void SetAdReady(string placementId, bool ready)
        {
            if (ready) Monetization.Monetization.readyPlacements.Add(placementId);
            else Monetization.Monetization.readyPlacements.Remove(placementId);
        }

        public static ShowResult AdResult { set => Monetization.Monetization.result = value; }
        public static IReadOnlyList<string> AdsShown => Monetization.Monetization.shown;
        public static Product Product(string id, bool hasReceipt) => new Product(id, hasReceipt);

        /// <summary>Whether the store takes payment for a codeless IAPButton; false after every Reset.</summary>
        public static bool StorePays;
    }
}
