/*
 * Checks the Home menu: music and mute, steering choice, level locks, and the path through the
 * loading scene. Each test calls Game.Start, with any prefs written before the start, so the menu
 * reads them as it comes up. Menu and Music are looked up on every read, so they follow a
 * restarted run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static LevelMenu Menu => Game.Find<LevelMenu>();
    static AudioSource Music => Menu.bgm.GetComponent<AudioSource>();
    static Button Level(string name) => Game.Find(name).GetComponent<Button>();

    [Fact]
    public void Music_MuteAndUnmute()
    {
        Game.Start();
        // One track starts with the menu; after 121 s of running a second has started.
        Assert.Single(Music.played);
        Host.Run(121f, 0.5f);
        Assert.Equal(2, Music.played.Count);
        // Muting stores Mute = 1 and hides the music object and its button; unmuting reverses it
        // and plays a clip from the manager's list.
        Game.Press("MusicButton");
        Assert.Equal(1, PlayerPrefs.GetInt("Mute"));
        Assert.True(Menu.muteBtn.activeSelf);
        Assert.False(Menu.musicBtn.activeSelf || Menu.bgm.activeSelf);
        Game.Press("MuteButton");
        Assert.Equal(0, PlayerPrefs.GetInt("Mute"));
        Assert.True(Menu.musicBtn.activeSelf && Menu.bgm.activeSelf);
        Assert.False(Menu.muteBtn.activeSelf);
        Assert.Contains(Music.clip, Menu.bgm.GetComponent<MusicManager>().musics);
    }

    [Fact]
    public void Music_TheSavedMuteStateHoldsAtStart()
    {
        // With a saved Mute = 1, nothing plays at start.
        Game.Start(() => PlayerPrefs.SetInt("Mute", 1));
        Assert.Empty(Music.played);
        Assert.True(Menu.muteBtn.activeSelf);
        Assert.False(Menu.musicBtn.activeSelf);
    }

    [Fact]
    public void SteeringChoice_SetsTheFlagsGreysItsButtonAndIsRestored()
    {
        Game.Start();
        var buttons = Menu.controllerButtons;
        Menu.ControlButton();
        // Controller1 steers by accelerometer, Controller2 by wheel and Controller3 by neither.
        // Only the chosen button is greyed out, and the choice is saved 1-based under
        // "Controller".
        foreach (var (i, accelerometer, wheel) in new[] { (0, true, false), (1, false, true), (2, false, false) })
        {
            Game.Press("Controller" + (i + 1));
            Assert.Equal((accelerometer, wheel), (RCC_Settings.Instance.useAccelerometerForSteering, RCC_Settings.Instance.useSteeringWheelForSteering));
            for (int j = 0; j < 3; j++) Assert.Equal(j != i, buttons[j].interactable);
            Assert.Equal(i + 1, PlayerPrefs.GetInt("Controller"));
        }
        // A saved 2 restores wheel steering and greys the second button.
        Game.Start(() => PlayerPrefs.SetInt("Controller", 2));
        Assert.Equal((false, true), (RCC_Settings.Instance.useAccelerometerForSteering, RCC_Settings.Instance.useSteeringWheelForSteering));
        Assert.False(Menu.controllerButtons[1].interactable);
        Assert.True(Menu.controllerButtons[0].interactable && Menu.controllerButtons[2].interactable);
        // GetParentObject on a button greys it and makes the others usable again.
        Menu.controllerButtons[0].GetComponent<SetInActive>().GetParentObject();
        Assert.False(Menu.controllerButtons[0].interactable);
        Assert.True(Menu.controllerButtons[1].interactable);
    }

    [Fact]
    public void LevelSelect_LocksUntilTheKeyOrTheUnlockPurchase()
    {
        // A two-star Level1 alone leaves Level2 locked, with the unlock sprite and no stars.
        // Either its own unlock key or the unlock-all purchase opens it.
        Game.Start(() => PlayerPrefs.SetInt("Level1", 2));
        Game.Press("PlayButton");
        Assert.False(Level("Level2").interactable);
        Assert.Same(Menu.unlockSprite, Level("Level2").transform.GetChild(0).GetComponent<Image>().sprite);
        Assert.Same(Menu.star02, Level("Level1").transform.GetChild(1).GetComponent<Image>().sprite);
        Assert.Equal("NoStars", Level("Level2").transform.GetChild(1).GetComponent<Image>().sprite.name);

        Game.Start(() => PlayerPrefs.SetInt("Level1+1_Unlock", 1));
        Game.Press("PlayButton");
        Assert.True(Level("Level2").interactable);
        Assert.Same(Menu.playSprite, Level("Level2").transform.GetChild(0).GetComponent<Image>().sprite);

        Game.Start(() => PrefCrypt.SetBool("BuyUnlockAll", true));
        Game.Press("PlayButton");
        Assert.True(Level("Level2").interactable);
    }

    [Fact]
    public void LevelSelect_APressedLevelLoadsThroughTheLoadingScreen()
    {
        Game.Start();
        Game.Press("PlayButton");
        Game.Press("Level1");
        Assert.Equal("LoadingScene", Game.Scene);
        // The loader shows its panel first. On the next frame it sets a background from its
        // screens and loads Level1.
        Assert.True(Game.Find<LoadingScene>().androidPanel.activeSelf);
        var background = Game.Find("Background").GetComponent<Image>();
        var screens = Game.Find<AutoBgLoading>().screens;
        Host.Frame();
        Assert.Contains(background.sprite, screens);
        Assert.Equal("Level1", Game.Scene);
    }

    [Fact]
    public void LoadingScreen_AnIndexWinsOverANameAndHomeClearsBoth()
    {
        Game.Start();
        // Both a scene name and an index are saved; the index 2 wins, so Level2 loads, and going
        // Home deletes both keys.
        PlayerPrefs.SetString("StoreSceneName", "Level1");
        PlayerPrefs.SetInt("StoreSceneIndex", 2);
        Game.Load("LoadingScene");
        Host.Frame();
        Assert.Equal("Level2", Game.Scene);
        Game.Find<MySceneManager>().Menu();
        Host.Run(0.06f);
        Assert.Equal("Home", Game.Scene);
        Assert.False(PlayerPrefs.HasKey("StoreSceneName") || PlayerPrefs.HasKey("StoreSceneIndex"));
    }
}
