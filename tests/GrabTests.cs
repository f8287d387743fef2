/*
 * Checks how grabs score bills and what a knife strike does to the round: the count and value of
 * taken bills, red bills that score double and add coins, and the stun once a round reaches 600.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GrabTests : Play
{
    [Fact]
    public void EachBillScoresMoreAndRedOnesDoubleWithACoin()
    {
        Started(("Coin", 7));
        List<GameObject> pile = Manager._GuillotineCtrl.BornedMoney;
        // Reversed so that red[i] describes the i-th bill taken, the grab working from the end of
        // BornedMoney.
        List<bool> red = pile.Select(m => m.GetComponent<MeshRenderer>().material.name == "RedMoney (Instance)").Reverse().ToList();
        Game.Hold(0.7f);
        Game.Wait(0.5f);
        int taken = Hand.GetedMoney.Count;
        Assert.Equal(5, taken);
        Assert.Equal((20 - taken).ToString(), TextOf("Guillotine(Clone)/Tip/RestMoneyCountText"));
        Assert.All(Hand.GetedMoney, m => Assert.Equal("AllGetedMoney", m.transform.parent.name));
        int total = 0, coins = 7;
        for (int i = 0; i < taken; i++)
        {
            // Bill i scores (i+1)*100, doubled when red: taking plain, red, plain gives 100 + 400
            // + 300 = 800, and the red bill adds one coin to the 7 saved.
            total += (i + 1) * 100 * (red[i] ? 2 : 1);
            if (red[i]) coins++;
        }
        // The seed 7 each test sets keeps the pile's colours the same on every run, and this grab
        // includes a red bill.
        Assert.Contains(true, red.Take(taken));
        Assert.Equal("$" + total, TextOf("Canvas/BestMoneyText"));
        Assert.Equal(coins.ToString(), TextOf("Canvas/Coin/Text"));
        Assert.Equal(coins, PlayerPrefs.GetInt("Coin"));
        Assert.Contains("text Canvas/DoubleHitTip(Clone): Good", Game.Screen());
        // A second later no bill has been lost and the hand is back at IdlePos.
        Game.Wait(1);
        Assert.Equal(taken, Hand.GetedMoney.Count);
        Assert.Equal(Hand.IdlePos, Hand.transform.position);
    }

    [Fact]
    public void AStrikeZeroesTheRoundAndTheSixthBillStuns()
    {
        Started();
        Game.Hold(0.3f);
        Assert.Equal(200, Hand.GetMoneyCountInOneRound);
        Game.Wait(Manager.KnifeDownTime);
        // The strike zeroes the round's count and starts the FireStar particles.
        Assert.Equal(0, Hand.GetMoneyCountInOneRound);
        Assert.True(Manager._GuillotineCtrl.transform.Find("FireStar").GetComponent<ParticleSystem>().isPlaying);

        WaitForGauge(0.9f);
        // A longer hold with the gauge nearly full takes the round to 600, hides GoodWood and
        // shows the stun effect on BadWood.
        Game.Hold(0.85f);
        Transform guillotine = Manager._GuillotineCtrl.transform;
        Assert.Equal(600, Hand.GetMoneyCountInOneRound);
        Assert.False(guillotine.Find("GoodWood").gameObject.activeSelf);
        Assert.True(guillotine.Find("BadWood/StunEffect").gameObject.activeInHierarchy);
        Assert.True(Gauge.fillAmount > 0.9f);
        Vector3 knife = guillotine.Find("Knife").localPosition;
        // While stunned the knife stays where it was and the round keeps 600; 0.3 s later the stun
        // has ended and the round is zeroed.
        Game.Wait(Manager.KnifeDownTime - 0.2f);
        Assert.Equal(knife, guillotine.Find("Knife").localPosition);
        Assert.Equal(600, Hand.GetMoneyCountInOneRound);
        Game.Wait(0.3f);
        Assert.False(guillotine.Find("BadWood/StunEffect").gameObject.activeSelf);
        Assert.Equal(0, Hand.GetMoneyCountInOneRound);
    }
}
