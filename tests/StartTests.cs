/*
 * Tests LevelMenu navigation and the end of a level. Button presses and direct menu calls must
 * leave exactly the expected panel active. Parking a truck must then show the results panel, pay
 * the reward, award stars and unlock the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Reads activeSelf, the object's own flag, not its visibility in the hierarchy.
    /// </summary>
    static bool Shown(GameObject panel) => panel.activeSelf;

    [Fact]
    public void MenuButtonsShowAndHideTheirPanels()
    {
        Game.Start();
        var menu = Game.Find<LevelMenu>();
        Assert.True(Shown(menu.homePanel));
        Game.Press("PlayButton");
        Assert.False(Shown(menu.homePanel));
        Assert.True(Shown(menu.parkingMenu));
        Game.Press("OperatingButton");
        Assert.False(Shown(menu.parkingMenu));
        Assert.True(Shown(menu.operatingMenu));
        Game.Press("AdvancedButton");
        Assert.False(Shown(menu.operatingMenu));
        Assert.True(Shown(menu.advancedMenu));
        // Each Back method steps up one menu level and hides the one it leaves.
        menu.BackToOperating();
        Assert.False(Shown(menu.advancedMenu));
        Assert.True(Shown(menu.operatingMenu));
        menu.BackToParking();
        Assert.False(Shown(menu.operatingMenu));
        Assert.True(Shown(menu.parkingMenu));
        // The direct calls reach the advanced menu again. JumpToShop must then hide all four menus
        // together.
        menu.Operating();
        menu.Advanced();
        Game.Press("JumpToShopButton");
        Assert.All(new[] { menu.operatingMenu, menu.parkingMenu, menu.advancedMenu, menu.homePanel }, p => Assert.False(Shown(p)));
        Assert.True(Shown(menu.shopPanel));
        Game.Press("HomeButton");
        Assert.False(Shown(menu.shopPanel));
        Assert.True(Shown(menu.homePanel));
        // Each home-screen button must replace the home panel with its own panel, and HomeButton
        // must reverse that.
        foreach (var (button, panel) in new[] { ("ShopButton", menu.shopPanel), ("ControlButton", menu.controlPanel), ("CreditsButton", menu.creditPanel), ("HelpButton", menu.helpPanel), ("PlayButton", menu.parkingMenu) })
        {
            Game.Press(button);
            Assert.False(Shown(menu.homePanel));
            Assert.True(Shown(panel));
            Game.Press("HomeButton");
            Assert.True(Shown(menu.homePanel) && !Shown(panel));
        }
    }

    [Fact]
    public void AnAlignedStoppedTruckInItsZoneEndsTheLevel()
    {
        // Level1 starts with 500 coins so the reward can be checked as an addition.
        Game.Level("Level1", () => PlayerPrefs.SetInt("StoreTotalValue", 500));
        var parking = Game.Find<ParkingManager>();
        var scene = Game.Find<MySceneManager>();
        var truck = parking.vehicles[0].GetComponent<RCC_CarControllerV3>();
        var zone = parking.transform.GetChild(0);
        // Parking disables the zone, applies full brake and removes player control.
        Game.Park(truck.transform, zone);
        Assert.False(zone.gameObject.activeSelf);
        Assert.Equal(1, truck.brakeInput);
        Assert.False(truck.canControl);
        Assert.True(scene.nextPanel.activeSelf);
        // With no coins collected and no damage, the total equals the objective reward of 100.
        Assert.Equal("100", scene.totalRewardText.text);
        Assert.Equal("100", scene.objectiveRewardText.text);
        Assert.Equal("0 / 0", scene.coinsText.text);
        Assert.Equal("0", scene.carDamagePenaltyText.text);
        Assert.Equal("0", scene.trafficDamagePenaltyText.text);
        // Star sprite index 2 corresponds to the 3 stars saved under the level name.
        Assert.Same(scene.starSprites[2], GameObject.Find("Stars").GetComponent<Image>().sprite);
        Assert.Equal(3, PlayerPrefs.GetInt("Level1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level1+1_Unlock"));
        // The reward is added to the seeded coins: 500 + 100 = 600.
        Assert.Equal(600, PlayerPrefs.GetInt("StoreTotalValue"));
        // The unlock key is the level name followed by "+1_Unlock". It is checked again for a
        // two-digit level.
        Game.Level("Level11");
        parking = Game.Find<ParkingManager>();
        Game.Park(parking.vehicles[0], parking.transform.GetChild(0));
        Assert.Equal(1, PlayerPrefs.GetInt("Level11+1_Unlock"));
    }
}
