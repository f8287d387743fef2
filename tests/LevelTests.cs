/*
 * Plays level 1 through the small guillotine and then the boss to the success panel, goes on to
 * level 2, and checks that the interstitial ad is shown only once over both levels; a second test
 * checks the knife time and pile sizes a saved level 7 gives.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    /// <summary>
    /// Alpha 255 marks a cleared stage and 100 one not yet cleared, as the checks below read these
    /// colours.
    /// </summary>
    static Color Sign(int i)
    {
        return Find("Canvas/LittleLevelSign").transform.GetChild(i).GetComponent<Image>().color;
    }

    [Fact]
    public void ClearingBothGuillotinesCompletesTheLevelWithOneAd()
    {
        Started();
        HandCtrl hand = Hand;
        GameObject small = Manager._GuillotineCtrl.gameObject;
        Transform knife = small.transform.Find("Knife");
        // Clearing the small pile stops play, saves the shown money as best, and detaches the
        // knife from its guillotine.
        Clear();
        Assert.False(Manager.IsStart);
        Assert.Equal(PlayerPrefs.GetInt("Best"), int.Parse(TextOf("Canvas/BestMoneyText").Substring(1)));
        Assert.Null(knife.parent);
        // Sign 0 turns dark by 0.9 s, the boss stands at (1.8, 0, 0.5) by 1.9 s, and by 3.1 s the
        // small guillotine and its knife are destroyed and play resumes.
        Game.Wait(0.9f);
        Assert.Equal((Color)new Color32(73, 73, 73, 255), Sign(0));
        Game.Wait(1);
        GuillotionCtrl boss = Manager._GuillotineCtrl;
        Assert.IsType<GuillotineBoss>(boss);
        Assert.Equal(new Vector3(1.8f, 0, 0.5f), boss.transform.position);
        Game.Wait(1.2f);
        Assert.True(small == null && knife == null);
        Assert.True(Manager.IsStart);
        // Over 240 frames, four seconds, each boss knife must drop below 2.5 at least once;
        // starting both minima at 4 makes the check fail if a knife never falls.
        float lowest = 4, lowest01 = 4;
        for (int i = 0; i < 240; i++, Game.Wait(1 / 60f))
        {
            lowest = System.Math.Min(lowest, boss.transform.Find("Knife").localPosition.y);
            lowest01 = System.Math.Min(lowest01, boss.transform.Find("Knife_01").localPosition.y);
        }
        Assert.True(lowest < 2.5f && lowest01 < 2.5f);
        // Clearing the boss ends the level: the hand hides, the success arm, panel and sound show,
        // and the interstitial ad is shown and closed.
        Clear();
        Game.Wait(1);
        Assert.Equal((Color)new Color32(73, 73, 73, 255), Sign(1));
        Assert.False(hand.gameObject.activeSelf);
        Assert.True(GameObject.Find("SucceseArmAnim").transform.Find("Arm_01").gameObject.activeSelf);
        Assert.Equal("LEVEL-1\nCOMPLETE", TextOf("Canvas/SuccesePanel/SucceseTip"));
        Assert.True(Find("Canvas/StartPanel").activeSelf);
        Assert.True(GameObject.Find("SucceseEffect").transform.GetChild(0).GetComponent<AudioSource>().isPlaying);
        Assert.Contains("[ads] shows ad YOUR_INTERSTITIAL_AD_SCENE_ID", console.ToString());
        Assert.Contains("[ads] ad YOUR_INTERSTITIAL_AD_SCENE_ID closed", console.ToString());

        // NextLevelButton saves Level 2 and resets the panels at once, but the bill from level 1
        // only proves destroyed after the 1.5 s wait.
        GameObject bill = hand.GetedMoney[0];
        Game.Click("NextLevelButton");
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.False(Find("Canvas").transform.Find("SuccesePanel").gameObject.activeSelf);
        Assert.Null(GameObject.Find("SucceseArmAnim"));
        Assert.Equal((Color)new Color32(73, 73, 73, 100), Sign(1));
        Assert.True(hand.gameObject.activeSelf);
        Game.Wait(1.5f);
        Assert.True(bill == null && Manager.IsStart);
        Assert.Equal("$0", TextOf("Canvas/BestMoneyText"));
        Assert.Equal("Level-2", TextOf("Canvas/Level"));
        Assert.Equal("20", TextOf("Guillotine(Clone)/Tip/RestMoneyCountText"));
        ClearLevel();
        Assert.Equal("LEVEL-2\nCOMPLETE", TextOf("Canvas/SuccesePanel/SucceseTip"));
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(console.ToString(), "shows ad YOUR_INTERSTITIAL"));
    }

    [Fact]
    public void FromLevelFiveTheKnifeIsFasterAndThePilesHigher()
    {
        // Level 7 is read at boot, so knife time 1.9 and the piles of 30 and 50 show before
        // StartButton is clicked.
        Boot(("Level", 7));
        Game.Wait(1);
        Assert.Equal(1.9f, Manager.KnifeDownTime);
        Assert.Equal("30", TextOf("Guillotine(Clone)/Tip/RestMoneyCountText"));
        Assert.Equal("50", TextOf("GuillotineBoss(Clone)/Tip/RestMoneyCountText"));
        Game.Click("StartButton");
        Game.Wait(0.2f);
        Assert.Equal("Level-7", TextOf("Canvas/Level"));
    }
}
