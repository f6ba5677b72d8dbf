/*
 * Plays one scripted round against the scenes that Scenes.Register builds. Each step presses a
 * button found by name, advances the host and prints either the active scene or the state of the
 * level buttons. In Level1 it does not drive the truck: it places the truck on the park zone and
 * sends the zone's trigger an OnTriggerStay carrying the truck's body collider. It then prints the
 * result panel's texts and the PlayerPrefs values, and finishes by returning through Next and Menu
 * to the level list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scenes in build order, starts the game at scene 0 and plays one
/// round as a player would, printing what the game shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Reset();
        Scenes.Register();
        Host.Start();
        Host.Frame();
        Print("Home");
        Press("PlayButton");
        ShowLevels();
        Press("Level1");
        Host.Run(0.1f);
        Print("Loaded");

        var parking = UnityEngine.Object.FindObjectOfType<ParkingManager>();
        // vehicles holds the one truck that Scenes.Level adds. Child 0 of ParkingManager is the
        // zone that ParkZone creates, because Level gives ParkingManager no other child before it.
        var truck = parking.vehicles[0];
        var zone = parking.transform.GetChild(0);
        Console.WriteLine($"The truck drives from {truck.position} onto the park zone at {zone.position} and stops.");
        truck.position = zone.position;
        truck.rotation = zone.rotation;
        // Zeroing the velocity makes the truck read as stopped, since the RCC stub computes speed
        // as this velocity's magnitude times 3.6, which gives 0 km/h.
        truck.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Instead of a physics step, child 0 of the zone (the Trigger holding ChildTrigger)
        // receives OnTriggerStay with the truck's child 0, the Body collider tagged "Vehicle".
        Host.Physics(zone.GetChild(0).gameObject, "OnTriggerStay", truck.GetChild(0).GetComponent<Collider>());
        Host.Frame();

        var scene = UnityEngine.Object.FindObjectOfType<MySceneManager>();
        Console.WriteLine($"Results: level {scene.numLevelCompleteText.text}, objective {scene.objectiveRewardText.text}, " +
            $"coins {scene.coinsText.text} ({scene.coinRewardText.text}), penalties {scene.carDamagePenaltyText.text} + " +
            $"{scene.trafficDamagePenaltyText.text}, total {scene.totalRewardText.text}, stars {GameObject.Find("Stars").GetComponent<Image>().sprite}");
        Console.WriteLine($"Saved: balance {PlayerPrefs.GetInt("StoreTotalValue")}, Level1 rating {PlayerPrefs.GetInt("Level1")}, " +
            $"Level1+1_Unlock {PlayerPrefs.GetInt("Level1+1_Unlock")}");

        // Level1 is built with last false, so its NextPanel has a NextButton. Level2 has none.
        Press("NextButton");
        Host.Run(0.1f);
        Print("Next");
        Press("MenuButton");
        Host.Run(0.1f);
        Print("Menu");
        Press("PlayButton");
        ShowLevels();

        Application.Quit();
        Console.WriteLine("Quit: progress saved to PlayerPrefs.txt; the next run starts from it.");
    }

    static void Print(string step) => Console.WriteLine($"{step}: scene {UnityEngine.SceneManagement.SceneManager.GetActiveScene().name}");

    static void Press(string name)
    {
        Console.WriteLine($"Press {name}");
        // If Find returns null, the GetComponent call throws, so a missing name stops the run.
        Host.Click(GameObject.Find(name).GetComponent<Button>());
        Host.Frame();
    }

    static void ShowLevels()
    {
        foreach (var name in new[] { "Level1", "Level2" })
        {
            var level = GameObject.Find(name);
            string state = level == null ? "hidden" : level.GetComponent<Button>().interactable ? "playable" : "locked";
            // Child 1 is the Stars image, because LevelButton adds the icon image first, as child
            // 0.
            string stars = level == null ? "" : $", stars {level.transform.GetChild(1).GetComponent<Image>().sprite}";
            Console.WriteLine($"  {name}: {state}{stars}");
        }
        Console.WriteLine($"  balance {PlayerPrefs.GetInt("StoreTotalValue")}");
    }
}
