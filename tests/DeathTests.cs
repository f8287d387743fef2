/*
 * Drives the hand into the knife and checks what follows: the hit itself (vibration, blood, a
 * falling pile, a saved best), the revive panel giving way to the restart panel, a single revive
 * through an ad, and a restart that rebuilds the level. Each test begins with Started, so play is
 * under way with the gauge nearly full before the cut.
 */
using UnityEngine;
using Xunit;

public class DeathTests : Play
{
    Transform Guillotine { get { return Manager._GuillotineCtrl.transform; } }

    // Holds from shortly before a strike until the knife has come down on the hand.
    void Cut()
    {
        // Started returns with the gauge at 0.9 or more of the knife time, so waiting 0.8 of it
        // still ends before the strike, and the one-second hold then spans the moment the knife
        // lands.
        Game.Wait(Manager.KnifeDownTime * 0.8f);
        Game.Hold(1);
    }

    [Fact]
    public void ACutShowsTheRevivePanelThenTheRestartPanel()
    {
        Started(("Best", 50));
        Cut();
        Assert.Contains("[device] vibrates", console.ToString());
        Assert.False(Manager.IsStart);
        // The saved best starts at 50, so this passes only if the bills taken before the cut were
        // scored and written to PlayerPrefs.
        Assert.True(PlayerPrefs.GetInt("Best") > 50);
        Assert.False(Hand.GetComponent<CapsuleCollider>().enabled);
        Assert.True(Hand.transform.Find("Skin_01/Blood").gameObject.activeSelf);
        Assert.True(Guillotine.Find("Knife/Blood").gameObject.activeSelf);
        // Every bill left in the pile stops being kinematic, so the pile falls after the hit.
        Assert.All(Manager._GuillotineCtrl.BornedMoney, m => Assert.False(m.GetComponent<Rigidbody>().isKinematic));
        // The hand mesh under Skin_01 is gone while its Blood child shows; the revive test checks
        // that it comes back.
        Assert.Null(Hand.transform.Find("Skin_01/Hand"));

        Game.Wait(2);
        int taken = Hand.GetedMoney.Count;
        // The share is taken bills out of 60 in whole percent: with 12 bills taken, 12 / 60 * 100
        // = 20, so the tip reads "LEVEL-1\n20% Complete".
        Assert.Equal("LEVEL-1\n" + (int)(taken / 60f * 100) + "% Complete", TextOf("Canvas/DiePanel/RevivePanel/LevelCompleteTip"));
        Game.Wait(5);
        Assert.False(Find("Canvas/DiePanel").transform.Find("RevivePanel").gameObject.activeSelf);
        // The die tip repeats the best money text without its first character, the "$".
        Assert.Equal("LEVEL-1\nBEST:" + TextOf("Canvas/BestMoneyText").Substring(1), TextOf("Canvas/DiePanel/RestartPanel/DieTip"));
    }

    [Fact]
    public void AKnifeWithNoBillLeftDoesNothing()
    {
        Started();
        // With the pile emptied, the falling knife finds no bill and play goes on.
        Manager._GuillotineCtrl.BornedMoney.Clear();
        Cut();
        Assert.True(Manager.IsStart);
        Assert.True(Hand.GetComponent<CapsuleCollider>().enabled);
    }

    [Fact]
    public void AnAdRevivesOnceAndPlayGoesOn()
    {
        Started();
        Cut();
        Game.Wait(2.5f);
        Game.Click("ShowGuangGao");
        Game.Wait(0.1f);
        // The revive restores the hand at IdlePos with its collider and mesh, and puts each bill
        // back at the position BornedMoneyPos holds for its index.
        Assert.False(Find("Canvas").transform.Find("DiePanel").gameObject.activeSelf);
        Assert.True(Hand.GetComponent<CapsuleCollider>().enabled);
        Assert.Equal(Hand.IdlePos, Hand.transform.position);
        Assert.NotNull(Hand.transform.Find("Skin_01/Hand"));
        for (int i = 0; i < Manager._GuillotineCtrl.BornedMoney.Count; i++)
        {
            Assert.Equal(Manager._GuillotineCtrl.BornedMoneyPos[i], Manager._GuillotineCtrl.BornedMoney[i].transform.localPosition);
        }
        Assert.True(Guillotine.Find("Knife").localPosition.y < 4);
        Game.Wait(0.5f);
        Assert.True(Manager.IsStart);
        int taken = Hand.GetedMoney.Count;
        WaitForGauge(0.9f);
        Game.Hold(0.3f);
        Assert.Equal(taken + 2, Hand.GetedMoney.Count);

        // A second cut after a revive leads straight to the restart panel, so the revive panel is
        // offered only once.
        Cut();
        Game.Wait(2.1f);
        Assert.True(Find("Canvas/DiePanel").transform.Find("RestartPanel").gameObject.activeSelf);
        Assert.False(Find("Canvas/DiePanel").transform.Find("RevivePanel").gameObject.activeSelf);
    }

    [Fact]
    public void SkipThenRestartPlaysTheLevelAgain()
    {
        Started();
        Cut();
        Game.Wait(2.1f);
        Game.Click("SkipButton");
        Assert.True(Find("Canvas/DiePanel").transform.Find("RestartPanel").gameObject.activeSelf);
        GuillotionCtrl old = Manager._GuillotineCtrl;
        GameObject bill = Hand.GetedMoney[0];
        Game.Click("RestartButton");
        Game.Wait(1.5f);
        // Restart loads the scene again, so objects of the old scene, still held here by
        // reference, must now test as null.
        Assert.True(old == null && bill == null);
        Assert.Empty(Hand.GetedMoney);
        Assert.Equal("20", TextOf("Guillotine(Clone)/Tip/RestMoneyCountText"));
        Assert.Equal("$0", TextOf("Canvas/BestMoneyText"));
        Assert.Equal(2, Find("Canvas/LittleLevelSign").transform.childCount);
        Assert.True(Manager.IsStart);
        WaitForGauge(0.9f);
        Game.Hold(0.3f);
        Assert.Equal(2, Hand.GetedMoney.Count);
    }
}
