/*
 * Checks the remove-ad purchase and the Facebook hooks: an unpaid answer changes nothing, a
 * completed purchase saves NoAds and stops the interstitial ad, and hiding the app stops time.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : Play
{
    [Fact]
    public void TheStoreAnswersUnpaidAndNothingChanges()
    {
        Boot();
        Game.Click("BuyButton");
        // Right after the first click the store has printed nothing; after later frames and a
        // second click it has answered "not paid" and the decline reason.
        Assert.DoesNotContain("[store]", console.ToString());
        Game.Wait(0.1f);
        Game.Click("BuyButton");
        Game.Wait(0.1f);
        Assert.Contains("[store] asked for remove_ad: not paid", console.ToString());
        Assert.Contains("remove_ad\nPaymentDeclined", console.ToString().Replace("\r", ""));
        Assert.False(PlayerPrefs.HasKey("NoAds"));
        Assert.False(Find("Canvas/StartPanel").transform.Find("NoAdSucceseTip").gameObject.activeSelf);
    }

    [Fact]
    public void ACompletedPurchaseStopsTheInterstitialAd()
    {
        Started();
        Product product = new Product(new ProductDefinition("remove_ad", ProductType.NonConsumable));
        // ProcessPurchase is called directly with a remove_ad product and must report Complete.
        PurchaseProcessingResult result = Object.FindObjectsOfType<PurchaseManager>()[0].ProcessPurchase(new PurchaseEventArgs(product));
        Assert.Equal(PurchaseProcessingResult.Complete, result);
        Assert.True(PlayerPrefs.HasKey("NoAds"));
        Assert.True(Find("Canvas/StartPanel").transform.Find("NoAdSucceseTip").gameObject.activeSelf);
        ClearLevel();
        Assert.Equal("LEVEL-1\nCOMPLETE", TextOf("Canvas/SuccesePanel/SucceseTip"));
        Assert.DoesNotContain("[ads] shows ad", console.ToString());
    }

    [Fact]
    public void FacebookActivatesAtStartAndResumeAndHidingStopsTime()
    {
        Boot();
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(console.ToString(), "app activated"));
        // Pausing and resuming logs "app activated" a second time.
        Game.Pause(true);
        Game.Pause(false);
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(console.ToString(), "app activated").Count);
        Game.Wait(0.5f);
        float fill = Gauge.fillAmount;
        // Hiding sets timeScale to 0, so the gauge holds still; showing again restores 1 and the
        // gauge falls.
        FB.ShowUnity(false);
        Game.Wait(1);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(fill, Gauge.fillAmount);
        FB.ShowUnity(true);
        Game.Wait(0.5f);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Gauge.fillAmount < fill);
    }
}
