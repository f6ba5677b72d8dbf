using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Starts the game from the example's layouts, as the host does, for one test.</summary>
public static class Game
{
    public static string DataPath;

    /// <summary>A fresh run at Home with nothing saved (or what saved prepares before the start);
    /// more levels, built as Level1 is, stand at build indexes 5 to 11.</summary>
    public static void Start(Action saved = null, Action<string> extra = null)
    {
        DataPath = Path.Combine(Path.GetTempPath(), "truck-tests", Guid.NewGuid().ToString());
        Directory.CreateDirectory(DataPath);
        Host.Reset(DataPath);
        saved?.Invoke();
        Scenes.Register(extra);
        for (int i = 5; i <= 11; i++)
        {
            string name = "Level" + i;
            Host.AddScene(name, () => { Scenes.Level(); extra?.Invoke(name); });
        }
        Host.Start();
        Host.Frame();
    }

    /// <summary>A fresh run, then straight into a level as its loader would bring it up.</summary>
    public static void Level(string scene = "Level1", Action saved = null, Action extra = null)
    {
        Start(saved, name => { if (name == scene) extra?.Invoke(); });
        Load(scene);
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Frame();
        Host.Frame();
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    public static GameObject Find(string name) => GameObject.Find(name);
    public static string Scene => SceneManager.GetActiveScene().name;

    public static void Press(string name)
    {
        Host.Click(GameObject.Find(name).GetComponent<Button>());
        Host.Frame();
    }

    /// <summary>Puts the vehicle on the zone with the given turn, speed and sideways offset, and lets the zone's trigger report it.</summary>
    public static void Park(Transform vehicle, Transform zone, float turn = 0, float speed = 0, float offset = 0)
    {
        vehicle.position = zone.position + new Vector3(offset, 0, 0);
        vehicle.rotation = zone.rotation * Quaternion.Euler(0, turn, 0);
        vehicle.GetComponent<Rigidbody>().velocity = vehicle.forward * speed;
        Host.Physics(zone.GetChild(0).gameObject, "OnTriggerStay", vehicle.GetChild(0).GetComponent<Collider>());
    }
}
