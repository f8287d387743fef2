// The start's part of the engine: builds scene 0 as the scripts look it up (no scene file; art and
// sound are blank placeholders). Everything is made under an inactive root, the inspector fields
// are set, then the root is activated, so Awake sees the fields as set.
using UnityEngine;
using UnityEngine.UI;

public static class SceneZero
{
    // The hand rests at IdlePos and strikes at MovePos, under the knives of both guillotines.
    static readonly Vector3 IdlePos = new Vector3(-3f, 2f, 0.5f);
    static readonly Vector3 MovePos = new Vector3(1.8f, 2f, 0.5f);

    /// <summary>
    /// Called by Game.Boot and set as SceneManager.Build, so a scene rebuild runs it again; it
    /// makes the camera, the canvas UI carrying Manager and ChangeSkin, the player hand, the props
    /// and service objects, and last the inactive prefabs, filling Manager's fields along the way
    /// before the root is switched on.
    /// </summary>
    public static void Build(int index)
    {
        GameObject root = new GameObject("Scene");
        root.SetActive(false);
        Transform r = root.transform;

        // Tagged MainCamera so that Camera.main finds it by that tag.
        Make("Main Camera", r, new Vector3(-10.66f, 10.08f, -6.16f)).AddComponent<Camera>().tag = "MainCamera";

        GameObject canvas = Make("Canvas", r);
        Manager manager = canvas.AddComponent<Manager>();
        canvas.AddComponent<ChangeSkin>();
        canvas.AddComponent<AudioSource>();
        // Game.Screen lists every object whose name ends in Panel, so these panels appear in its
        // output by these exact names.
        Transform success = Make("SuccesePanel", canvas.transform, active: false).transform;
        Make("SucceseTip", success).AddComponent<Text>();
        Picture(Make("NextLevelButton", success), "NextLevelButton");
        Make("Text", Make("Coin", canvas.transform).transform).AddComponent<Text>();
        Make("Level", canvas.transform, active: false).AddComponent<Text>();
        Make("BestMoneyText", canvas.transform).AddComponent<Text>();
        Make("LittleLevelSign", canvas.transform);
        Transform start = Make("StartPanel", canvas.transform).transform;
        // The sprites are set on Manager before the buttons are made, so each button starts on its
        // On sprite.
        manager.Sound_On = Blank<Sprite>("Sound_On");
        manager.Sound_Off = Blank<Sprite>("Sound_Off");
        manager.TapTic_On = Blank<Sprite>("TapTic_On");
        manager.TapTic_Off = Blank<Sprite>("TapTic_Off");
        // The three buttons sit at local y 700, which Game.Screen prints because it is not 0.
        Make("SoundButton", start, new Vector3(0, 700, 0)).AddComponent<Image>().sprite = manager.Sound_On;
        Make("TapTicButton", start, new Vector3(0, 700, 0)).AddComponent<Image>().sprite = manager.TapTic_On;
        Picture(Make("ReStoreButton", start, new Vector3(0, 700, 0)), "ReStoreButton");
        Picture(Make("NoAdSucceseTip", start, active: false), "NoAdSucceseTip");
        Transform die = Make("DiePanel", canvas.transform, active: false).transform;
        Transform revive = Make("RevivePanel", die).transform;
        Make("LevelCompleteTip", revive).AddComponent<Text>();
        Picture(Make("ReviveTip", Make("GuangGaoButton", revive).transform), "ReviveTip");
        Make("DieTip", Make("RestartPanel", die).transform).AddComponent<Text>();
        Transform hands = Make("AllHandsImage", Make("ClothesChoosePanel", canvas.transform).transform).transform;
        // Eleven buttons, SkinButton_0 to SkinButton_10, show sprites Skin_01 to Skin_11: i 0
        // gives "Skin_01", i 10 gives "Skin_11"; Game.Screen numbers the outlines and coin locks
        // in the order FindObjectsOfType returns them, and it skips images under AllHandsImage.
        for (int i = 0; i < 11; i++)
        {
            GameObject button = Make("SkinButton_" + i, hands);
            Picture(button, "Skin_" + (i + 1).ToString("00"));
            button.AddComponent<Outline>();
            // Skins 0 and 1 are free; the others show a coin lock until bought.
            Make("Coin", button.transform, active: i >= 2);
        }

        // The Player tag is how Game.Screen finds the hand; its active skin children are printed
        // as the hand worn.
        GameObject player = Make("Player", r, IdlePos);
        player.tag = "Player";
        HandCtrl hand = player.AddComponent<HandCtrl>();
        hand.IdlePos = IdlePos;
        hand.MovePos = MovePos;
        player.AddComponent<CapsuleCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
        // Skins are numbered from 1 here, unlike the buttons: Skin_01, shown by button 0, is the
        // only one active at start, and each skin carries its own Hand with a Money child and its
        // own Blood sound.
        for (int i = 1; i <= 11; i++)
        {
            Transform skin = Make("Skin_" + i.ToString("00"), player.transform, active: i == 1).transform;
            GameObject part = Make("Hand", skin, new Vector3(0.4f, 0, 0));
            // The hand's box starts disabled and kinematic, so the hand does not collide or fall.
            part.AddComponent<BoxCollider>().enabled = false;
            part.AddComponent<Rigidbody>().isKinematic = true;
            Make("Money", part.transform, active: false);
            Make("Blood", skin, active: false).AddComponent<AudioSource>();
        }

        Make("AllGetedMoney", Make("MoneyTable", r, new Vector3(-4.2f, 0, 1.14f)).transform);
        Transform arms = Make("SucceseArmAnim", r, new Vector3(-10.89f, 0.83f, -3.14f)).transform;
        // Arm_01 to Arm_11 follow the skin numbering, with only Arm_01 active.
        for (int i = 1; i <= 11; i++) Make("Arm_" + i.ToString("00"), arms, active: i == 1);
        Make("Fireworks", Make("SucceseEffect", r).transform, active: false).AddComponent<AudioSource>();
        Make("DoubleHitEffect", r).AddComponent<ParticleSystem>();
        Make("Crown", r, new Vector3(17.53f, 6.5f, 9.25f));
        Make("HandFlyPos", r, new Vector3(-8f, 8f, 4f));
        Make("Purchase", r).AddComponent<PurchaseManager>();
        Make("Facebook", r).AddComponent<FacebookManager>();

        // Prefabs stay under an inactive object, so they never run.
        Transform prefabs = Make("Prefabs", r, active: false).transform;
        // Values set on Manager here and below are the inspector fields, ready before Awake runs
        // at activation.
        manager.KnifeDownTime = 2;
        manager.LittleLevelCount = 2;
        manager.GroundMat = Blank<Material>("Ground");
        manager.RedMoneyMaterial = Blank<Material>("RedMoney");
        manager.BlackMoneyMaterial = Blank<Material>("BlackMoney");
        // Seven blank clips, Sound_0 to Sound_6, fill the array by index.
        manager.AllSound = new AudioClip[7];
        for (int i = 0; i < 7; i++) manager.AllSound[i] = Blank<AudioClip>("Sound_" + i);
        // The money prefab is a flat 0.8 by 0.05 by 0.4 box with black material, its collider off
        // and its body kinematic.
        GameObject money = Make("Money", prefabs);
        money.AddComponent<MeshRenderer>().material = manager.BlackMoneyMaterial;
        BoxCollider moneyBox = money.AddComponent<BoxCollider>();
        moneyBox.size = new Vector3(0.8f, 0.05f, 0.4f);
        moneyBox.enabled = false;
        money.AddComponent<Rigidbody>().isKinematic = true;
        manager.MoneyPrefab = money;
        manager.LittleLevelSignPrefab = Sign(prefabs, "LittleLevelSign");
        manager.BossLevelSignPrefab = Sign(prefabs, "BossLevelSign");
        manager.GetMoneyTipPrefab = Make("GetMoneyTip", prefabs).AddComponent<Text>();
        manager.DoubleHitTipPrefab = Make("DoubleHitTip", prefabs).AddComponent<Text>();
        manager.LevelTipText = Make("LevelTip", prefabs).AddComponent<Text>();
        // The plain and boss guillotines are built by the same method; only the flag differs.
        manager.GuillotinePrefab = Guillotine(prefabs, false);
        manager.GuillotineBossPrefab = Guillotine(prefabs, true);

        root.SetActive(true);
        // The scene's objects stand at its top, as in a Unity scene.
        for (int i = r.childCount - 1; i >= 0; i--) r.GetChild(i).SetParent(null);
        // The loop above has already moved every child to the top, going from the last index down
        // because each SetParent(null) takes a child out of r and shifts the rest; so only the
        // empty root is destroyed.
        Object.Destroy(root);
    }

    /// <summary>
    /// Builds a guillotine prefab: a tip with texts at y 7, one knife, good wood and an inactive
    /// broken wood with a stun effect, and blood on the ground; the boss version adds a component
    /// of type GuillotineBoss, which the assignment shows is a GuillotionCtrl, and a second knife,
    /// second wood pair and a crown point.
    /// </summary>
    static GameObject Guillotine(Transform prefabs, bool boss)
    {
        GameObject g = Make(boss ? "GuillotineBoss" : "Guillotine", prefabs);
        GuillotionCtrl ctrl = boss ? g.AddComponent<GuillotineBoss>() : g.AddComponent<GuillotionCtrl>();
        ctrl.GuillotineColors = new Color[] { new Color32(81, 212, 81, 255), new Color32(212, 208, 81, 255), new Color32(207, 78, 50, 255) };
        ctrl.GuillotineMat = Blank<Material>("Guillotine");
        Transform tip = Make("Tip", g.transform, new Vector3(0, 7, 0)).transform;
        Make("RestMoneyCountText", tip).AddComponent<Text>();
        Picture(Make("KnifeDownTipImage", Make("KnifeDownTip", tip).transform), "KnifeDownTip");
        // An empty suffix gives the names Knife and Rope_Start.
        Knife(g.transform, "", Vector3.zero);
        Make("FireStar", g.transform).AddComponent<ParticleSystem>();
        Make("GoodWood", g.transform);
        Transform bad = Make("BadWood", g.transform, active: false).transform;
        Make("WoodPart_1", bad);
        Make("WoodPart_2", bad);
        Picture(Make("StunTimeTip", Make("StunTip", Make("StunEffect", bad, active: false).transform).transform), "StunTimeTip");
        Make("Blood_Ground", g.transform);
        if (boss)
        {
            // The second knife stands 0.6 back on z and is told apart by its Boss tag.
            Knife(g.transform, "_01", new Vector3(0, 0, -0.6f)).tag = "Boss";
            Make("GoodWood_01", g.transform);
            Transform bad01 = Make("BadWood_01", g.transform, active: false).transform;
            Make("WoodPart_1", bad01);
            Make("WoodPart_2", bad01);
            Make("CrownPos", g.transform, new Vector3(0, 6.5f, 0));
        }
        return g;
    }

    // A knife rests at local y 4 and strikes down to 2.1; its trigger box reaches the hand from 3 down.
    static GameObject Knife(Transform g, string suffix, Vector3 at)
    {
        // Rope_Start stands 4 above the knife's rest point, and Rope_End rides on the knife 0.5
        // above it.
        Make("Rope_Start" + suffix, g, at + new Vector3(0, 8, 0)).AddComponent<LineRenderer>();
        GameObject knife = Make("Knife" + suffix, g, at + new Vector3(0, 4, 0));
        knife.AddComponent<AudioSource>();
        BoxCollider box = knife.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // The trigger is 3 by 1.5 by 3 in the knife's own space, so at unit scale it reaches 0.75
        // above and below the knife's position.
        box.size = new Vector3(3, 1.5f, 3);
        Make("Rope_End", knife.transform, new Vector3(0, 0.5f, 0));
        Make("Blood", knife.transform, active: false);
        return knife;
    }

    static GameObject Sign(Transform prefabs, string name)
    {
        GameObject sign = Make(name, prefabs);
        // A grey tint with alpha 100 of 255.
        Picture(sign, name).color = new Color32(73, 73, 73, 100);
        return sign;
    }

    /// <summary>
    /// Parenting with false keeps the local values, and the position is set after parenting so it
    /// is local to the parent; even an object made active stays idle until the inactive root is
    /// switched on.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 local = default(Vector3), bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = local;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The blank sprite carries the given name, which Game.Screen prints for the image.
    /// </summary>
    static Image Picture(GameObject go, string sprite)
    {
        Image image = go.AddComponent<Image>();
        image.sprite = Blank<Sprite>(sprite);
        return image;
    }

    /// <summary>
    /// Needs a parameterless constructor; the object only carries a name.
    /// </summary>
    static T Blank<T>(string name) where T : Object, new()
    {
        return new T { name = name };
    }
}
