// The start's part of the engine: runs the frames at 60 a second, presses keys and the screen,
// clicks the UI buttons, sends the app to the background and back, and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Together;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    // Builds scene 0 afresh; the ad service rewards the Manager's reward ad scene.
    public static void Boot()
    {
        Engine.Reset();
        SceneManager.Build = SceneZero.Build;
        TGSDK.RewardSceneId = "YOUR_REWARD_AD_SCENE_ID";
        SceneZero.Build(0);
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Engine.Step();
    }

    // Presses the screen in the next frame, keeps it down, then lets go.
    public static void Hold(float seconds)
    {
        Input.Press(KeyCode.Mouse0);
        Wait(seconds);
        Input.Release(KeyCode.Mouse0);
        Engine.Step();
    }

    public static void Press(KeyCode key)
    {
        Input.Press(key);
        Engine.Step();
        Input.Release(key);
        Engine.Step();
    }

    // A UI button: the public method of that name on the scene's script that has it.
    public static void Click(string method, params object[] args)
    {
        foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
            if (m == null || m.DeclaringType.Assembly == typeof(MonoBehaviour).Assembly || m.GetParameters().Length != args.Length) continue;
            try
            {
                m.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
            return;
        }
        Console.WriteLine("no button " + method);
    }

    // The app goes to the background (true) or comes back (false).
    public static void Pause(bool paused)
    {
        foreach (GameObject o in Object.FindObjectsOfType<MonoBehaviour>().Select(m => m.gameObject).Distinct())
        {
            o.SendMessage("OnApplicationPause", paused);
        }
    }

    public static string Screen()
    {
        StringBuilder s = new StringBuilder();
        s.AppendFormat(CultureInfo.InvariantCulture, "== screen at {0:F2} s ==\n", Time.time);
        s.Append("panels:");
        foreach (Transform t in Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("Panel"))) s.Append(' ').Append(Path(t));
        s.Append('\n');
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            s.Append("text ").Append(Path(text.transform)).Append(": ").Append(text.text.Replace("\n", " / ")).Append(Tint(text.color)).Append('\n');
        }
        foreach (Image image in Object.FindObjectsOfType<Image>().Where(i => i.transform.parent.name != "AllHandsImage"))
        {
            s.Append("image ").Append(Path(image.transform)).Append(": ").Append(image.sprite == null ? "-" : image.sprite.name).Append(Tint(image.color));
            if (image.transform.localPosition.y != 0) s.AppendFormat(CultureInfo.InvariantCulture, " at y {0:F0}", image.transform.localPosition.y);
            if (image.fillAmount < 1) s.AppendFormat(CultureInfo.InvariantCulture, " fill {0:F2}", image.fillAmount);
            s.Append('\n');
        }
        Outline[] skins = Object.FindObjectsOfType<Outline>();
        s.Append("skins: outline on");
        for (int i = 0; i < skins.Length; i++) if (skins[i].enabled) s.Append(' ').Append(i);
        s.Append(", locked");
        for (int i = 0; i < skins.Length; i++) if (skins[i].transform.Find("Coin").gameObject.activeSelf) s.Append(' ').Append(i);
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null)
        {
            s.Append(", hand");
            foreach (Transform skin in Enumerable.Range(0, player.transform.childCount).Select(player.transform.GetChild)) if (skin.gameObject.activeSelf) s.Append(' ').Append(skin.name);
        }
        return s.Append('\n').ToString();
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    static string Tint(Color c)
    {
        if (c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1) return "";
        return string.Format(" ({0},{1},{2},{3})", Math.Round(c.r * 255), Math.Round(c.g * 255), Math.Round(c.b * 255), Math.Round(c.a * 255));
    }
}
