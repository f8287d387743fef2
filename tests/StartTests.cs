/*
 * Boots on saved coins, best and level, checks the start panel shows them, that play waits for
 * StartButton, and that the level label reads the saved level.
 */
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void OpensOnTheSavedValuesAndStarts()
    {
        Boot(("Coin", 7), ("Best", 900), ("Level", 3));
        Game.Wait(1);
        Assert.Equal("7", TextOf("Canvas/Coin/Text"));
        Assert.Equal("Best $900", TextOf("Canvas/BestMoneyText"));
        Assert.Equal("20", TextOf("Guillotine(Clone)/Tip/RestMoneyCountText"));
        Game.Wait(1);
        Assert.False(Manager.IsStart);
        Game.Click("StartButton");
        Game.Wait(0.2f);
        Assert.True(Manager.IsStart);
        Assert.False(Find("Canvas").transform.Find("StartPanel").gameObject.activeSelf);
        Assert.Equal("Level-3", TextOf("Canvas/Level"));
    }
}
