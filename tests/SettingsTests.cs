/*
 * Checks the start panel's controls: the settings buttons sliding out and back, the mute and
 * vibration toggles with their sprites, the main menu rebuilding the scene from saved values, and
 * the A and C keys.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : Play
{
    static float Y(string button) { return Find("Canvas/StartPanel/" + button).transform.localPosition.y; }

    static string Sprite(string button) { return Find("Canvas/StartPanel/" + button).GetComponent<Image>().sprite.name; }

    [Fact]
    public void TheSettingsSlideOutAndBack()
    {
        Boot();
        Game.Wait(0.5f);
        // Clicks one and three slide the buttons out to 400, 550 and 250; click two brings all
        // back to 700.
        for (int i = 0; i < 3; i++)
        {
            bool outward = i != 1;
            Game.Click("SetButton");
            Game.Wait(0.6f);
            Assert.Equal(outward ? 400 : 700, Y("SoundButton"));
            Assert.Equal(outward ? 550 : 700, Y("TapTicButton"));
            Assert.Equal(outward ? 250 : 700, Y("ReStoreButton"));
        }
    }

    [Fact]
    public void MuteAndVibrationTurnOffAndOn()
    {
        Boot();
        Game.Wait(0.5f);
        // Each mute click flips the sprite and sets AudioListener.volume to 0 or back to 1.
        Game.Click("MuteButton");
        Assert.Equal("Sound_Off", Sprite("SoundButton"));
        Assert.Equal(0, AudioListener.volume);
        Game.Click("MuteButton");
        Assert.Equal("Sound_On", Sprite("SoundButton"));
        Assert.Equal(1, AudioListener.volume);

        // With vibration off, a cut timed as in DeathTests ends play, yet "vibrates" never reaches
        // the console.
        Game.Click("ShackButton");
        Assert.Equal("TapTic_Off", Sprite("TapTicButton"));
        Game.Click("StartButton");
        WaitForGauge(0.9f);
        Game.Wait(Manager.KnifeDownTime * 0.8f);
        Game.Hold(1);
        Assert.False(Manager.IsStart);
        Assert.DoesNotContain("vibrates", console.ToString());
        Game.Click("ShackButton");
        Assert.Equal("TapTic_On", Sprite("TapTicButton"));
        // Turning vibration back on sets CanShack again.
        Assert.True(Manager.CanShack);
    }

    [Fact]
    public void TheMainMenuOpensAFreshSceneOnTheSavedValues()
    {
        Started(("Level", 2));
        Game.Hold(0.3f);
        GameObject bill = Hand.GetedMoney[0];
        Manager old = Manager;
        Game.Click("MainMenuButton");
        Game.Wait(0.1f);
        // The main menu destroys the old Manager and a taken bill, builds a fresh scene with a
        // single boss guillotine, and reads coins and level from PlayerPrefs.
        Assert.True(bill == null && old == null && Manager != null);
        Assert.Single(Object.FindObjectsOfType<GuillotineBoss>());
        Assert.True(Find("Canvas/StartPanel").activeSelf);
        Assert.Equal(PlayerPrefs.GetInt("Coin").ToString(), TextOf("Canvas/Coin/Text"));
        Game.Click("StartButton");
        Game.Wait(0.2f);
        Assert.Equal("Level-2", TextOf("Canvas/Level"));
    }

    [Fact]
    public void KeyAGivesCoinsAndKeyCClearsTheSave()
    {
        Boot(("Coin", 5), ("Level", 4));
        Game.Wait(0.5f);
        // A adds 100 coins: 5 becomes 105, shown and saved.
        Game.Press(KeyCode.A);
        Assert.Equal("105", TextOf("Canvas/Coin/Text"));
        Assert.Equal(105, PlayerPrefs.GetInt("Coin"));
        // C deletes the save and prints its message; the next boot shows 0 coins and Level-1.
        Game.Press(KeyCode.C);
        Assert.Contains("存档已清除", console.ToString());
        Game.Boot();
        Game.Wait(0.5f);
        Game.Click("StartButton");
        Game.Wait(0.2f);
        Assert.Equal("0", TextOf("Canvas/Coin/Text"));
        Assert.Equal("Level-1", TextOf("Canvas/Level"));
    }
}
