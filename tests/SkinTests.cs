/*
 * Checks the skin shop: buying a skin with coins, refusing when coins run short, choosing owned
 * skins for free, and keeping the choice over a new boot.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkinTests : Play
{
    static Transform Button(int i) { return Find("Canvas/ClothesChoosePanel/AllHandsImage").transform.GetChild(i); }

    Transform arms;

    void Open(params (string key, int value)[] saved)
    {
        Boot(saved);
        // The success arm is looked up right after Boot, before any wait.
        arms = GameObject.Find("SucceseArmAnim").transform;
        Game.Wait(0.5f);
    }

    void AssertSkin(int i)
    {
        // Only skin i may show its button outline, hand child and arm child; SkinName pads i+1 to
        // two digits, so 3 gives "Skin_04".
        for (int k = 0; k < 11; k++)
        {
            Assert.Equal(k == i, Button(k).GetComponent<Outline>().enabled);
            Assert.Equal(k == i, Hand.transform.GetChild(k).gameObject.activeSelf);
            Assert.Equal(k == i, arms.GetChild(k).gameObject.activeSelf);
        }
        Assert.Equal(i, PlayerPrefs.GetInt("NowSkinID"));
        Assert.Equal("Skin_" + (i + 1).ToString("00"), Hand.SkinName);
    }

    [Fact]
    public void EnoughCoinsBuyASkin()
    {
        Open(("Coin", 120));
        AssertSkin(0);
        // Skin 3 costs 100 here: 120 coins leave 20, Buyed3 is saved and the button's coin icon
        // hides.
        Game.Click("SkinButton", 3);
        Assert.Equal("20", TextOf("Canvas/Coin/Text"));
        Assert.Equal(20, PlayerPrefs.GetInt("Coin"));
        Assert.False(Button(3).Find("Coin").gameObject.activeSelf);
        Assert.True(PlayerPrefs.HasKey("Buyed3"));
        AssertSkin(3);
    }

    [Fact]
    public void TooFewCoinsChangeNothing()
    {
        Open(("Coin", 499));
        // 499 coins do not buy skin 9, so nothing is saved and skin 0 stays.
        Game.Click("SkinButton", 9);
        Assert.Equal("499", TextOf("Canvas/Coin/Text"));
        Assert.True(Button(9).Find("Coin").gameObject.activeSelf);
        Assert.False(PlayerPrefs.HasKey("Buyed9"));
        AssertSkin(0);
    }

    [Fact]
    public void AnOwnedSkinIsFree()
    {
        // A saved Buyed7 key marks skin 7 as owned, so choosing it spends nothing.
        Open(("Coin", 10), ("Buyed7", 100));
        Assert.False(Button(7).Find("Coin").gameObject.activeSelf);
        Game.Click("SkinButton", 1);
        AssertSkin(1);
        Game.Click("SkinButton", 7);
        AssertSkin(7);
        Assert.Equal("10", TextOf("Canvas/Coin/Text"));
    }

    [Fact]
    public void TheChoiceIsKeptOverANewStart()
    {
        Open(("Coin", 50));
        Game.Click("SkinButton", 2);
        // The second boot adds no saves, so skin 2 must come back from the file, and a grab with
        // it still takes two bills.
        Open();
        Game.Click("StartButton");
        WaitForGauge(0.9f);
        AssertSkin(2);
        Assert.False(Button(2).Find("Coin").gameObject.activeSelf);
        Game.Hold(0.3f);
        Assert.Equal(2, Hand.GetedMoney.Count);
    }
}
