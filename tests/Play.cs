using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is global, as in Unity: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test boots the start on a scene built afresh, with its own PlayerPrefs file, reads what the
// console shows, and fails on any exception a script printed.
public abstract class Play : IDisposable
{
    readonly TextWriter standard = Console.Out;
    protected readonly StringWriter console = new StringWriter();

    protected Play()
    {
        PlayerPrefs.FilePath = Path.GetTempFileName();
        Console.SetOut(console);
        UnityEngine.Random.InitState(7);
    }

    protected void Boot(params (string key, int value)[] saved)
    {
        foreach ((string key, int value) in saved) PlayerPrefs.SetInt(key, value);
        Game.Boot();
    }

    protected static Manager Manager { get { return Manager._Manager; } }
    protected static HandCtrl Hand { get { return GameObject.FindWithTag("Player").GetComponent<HandCtrl>(); } }

    // An active object by its path from the top of the scene.
    protected static GameObject Find(string path)
    {
        int slash = path.IndexOf('/');
        GameObject top = GameObject.Find(slash < 0 ? path : path.Substring(0, slash));
        return slash < 0 ? top : top.transform.Find(path.Substring(slash + 1)).gameObject;
    }

    protected static string TextOf(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    protected static Image Gauge
    {
        get { return Manager._GuillotineCtrl.transform.Find("Tip/KnifeDownTip/KnifeDownTipImage").GetComponent<Image>(); }
    }

    // Runs frames until the knife's gauge shows at least this much time left.
    protected static void WaitForGauge(float fill)
    {
        for (int i = 0; i < 900 && (Gauge.fillAmount < fill || !Manager.IsStart); i++) Game.Wait(1 / 60f);
    }

    // Takes every bill of the guillotine in play, holding only while the gauge shows time left.
    protected static void Clear()
    {
        for (int i = 0; i < 40 && Manager._GuillotineCtrl.BornedMoney.Count > 0; i++)
        {
            WaitForGauge(0.45f);
            Game.Hold(0.5f);
        }
    }

    // Clears the small guillotine, then the boss once it is in place, up to the success screen.
    protected static void ClearLevel()
    {
        Clear();
        Game.Wait(2.8f);
        Clear();
        Game.Wait(1);
    }

    protected void Started(params (string key, int value)[] saved)
    {
        Boot(saved);
        Game.Wait(2);
        Game.Click("StartButton");
        WaitForGauge(0.9f);
    }

    public virtual void Dispose()
    {
        Console.SetOut(standard);
        File.Delete(PlayerPrefs.FilePath);
        Assert.DoesNotContain("Exception", console.ToString());
    }
}
