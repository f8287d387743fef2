/*
 * Boss version of the guillotine, built on GuillotionCtrl, that adds a second knife with a rope, a
 * crown prop, a three-stack money pile and a breaking-apart finish. Start and Update call the base
 * versions first, then find this object's children and keep the rope line and crown in place every
 * frame. BornMoney fills the inherited BornedMoney and BornedMoneyPos lists and the counter text.
 * ChickMoney runs the base check, then, once that list is empty, swaps to the broken wood and
 * flies the knife and wood away. KnifeMove bobs Knife_01 one to three times, but only while
 * Manager reports a boss level.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
//用于boss的断头台
public class GuillotineBoss : GuillotionCtrl {
    [HideInInspector]
    public Transform Knife_01;
    private Transform Rope_Start_01;//绳子的绳头位置，用于更方便的赋值绳子
    private Transform Rope_end_01;
    private GameObject GoodWood_01;
    private GameObject BadWood_01;
    private LineRenderer _LineRender_01;//LineRenderer
    private GameObject Crown;//模拟的王冠
    private Transform CrownPos;
    AudioSource _AudioSource_01;
    // Use this for initialization
    void Start()
    {
        base.Start();
        Rope_Start_01 = transform.Find("Rope_Start_01");//找这两个绳头
        // The rope end is a child of the knife, so the rope's second point follows the knife as it
        // moves.
        Rope_end_01 = transform.Find("Knife_01/Rope_End");
        _LineRender_01 = Rope_Start_01.GetComponent<LineRenderer>();//线的渲染组件初始化
        GoodWood_01 = transform.Find("GoodWood_01").gameObject;
        BadWood_01 = transform.Find("BadWood_01").gameObject;
        Knife_01 = transform.Find("Knife_01");
        // Found by name across the whole scene, so one object named Crown is expected. Update then
        // pins it to CrownPos every frame.
        Crown = GameObject.Find("Crown");//王冠这里是因为写boss关的时候突然眼错了，写成了crown，反正这是用来模拟王冠的，理解成偷懒了吧
        CrownPos = transform.Find("CrownPos");//设置王冠固定位置
        _AudioSource_01 = Knife_01.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
        // Set every frame because a LineRenderer keeps only fixed points, while both rope ends are
        // transforms that can move.
        _LineRender_01.SetPosition(0, Rope_Start_01.position);
        _LineRender_01.SetPosition(1, Rope_end_01.position);
        Crown.transform.position = CrownPos.transform.position;//王冠的跟随
    }
    protected override void BornMoney()//boss的生钱方法，对应的位置和数量不一样。一个是边上、中间、边上的。并且给予最后摆放位置
    {
        BornMoneyPos1 = new Vector3(1.5f, 0.25f, 1.06f);
        BornMoneyPos2 = new Vector3(1.52f, 0.25f, -1.14f);
        BornMoneyPos3 = new Vector3(2.4f, 0.25f, -0.1f);
        // Integer division raises the count every five levels. LevelID 0 to 4 gives 40, and
        // LevelID 12 gives 40 + 12/5*10 = 40 + 20 = 60.
        MoneyCount = 40 + Manager._Manager.LevelID / 5 * 10;
        // moneyNum1 is the size of the first stack and moneyNum2 is the cumulative end of the
        // second, so the three stacks always add up to MoneyCount. With 40: moneyNum1 in 0 to 19,
        // moneyNum2 in 20 to 39, last stack from 1 to 20.
        int moneyNum1 = Random.Range(0, MoneyCount / 2);
        int moneyNum2 = Random.Range(MoneyCount / 2, MoneyCount);
        for (int i = 0; i < moneyNum1; i++)
        {
            GameObject money = Instantiate(Manager._Manager.MoneyPrefab);
            money.transform.SetParent(this.transform);
            // Each coin is jittered up to 0.1 on x and z around its stack base and raised 0.1 per
            // coin, so the stack grows upward.
            BornNextMoneyPos.x = BornMoneyPos1.x + Random.Range(-0.1f, 0.1f);
            BornNextMoneyPos.z = BornMoneyPos1.z + Random.Range(-0.1f, 0.1f);
            BornNextMoneyPos.y = BornMoneyPos1.y + i * 0.1f;
            money.transform.localPosition = BornNextMoneyPos;
            // i restarts at 0 in each stack, so coins 0, 4, 8 and so on of every stack are red and
            // the rest are black.
            if (i % 4 == 0)
            {
                money.GetComponent<MeshRenderer>().material = Manager._Manager.RedMoneyMaterial;
            }
            else
            {
                money.GetComponent<MeshRenderer>().material = Manager._Manager.BlackMoneyMaterial;
            }
            BornedMoney.Add(money);
            // Each local position is stored at the same index as its coin in BornedMoney.
            BornedMoneyPos.Add(money.transform.localPosition);
        }
        for (int i = 0; i < moneyNum2 - moneyNum1; i++)
        {
            GameObject money = Instantiate(Manager._Manager.MoneyPrefab);
            money.transform.SetParent(this.transform);
            BornNextMoneyPos.x = BornMoneyPos2.x + Random.Range(-0.1f, 0.1f);
            BornNextMoneyPos.z = BornMoneyPos2.z + Random.Range(-0.1f, 0.1f);
            BornNextMoneyPos.y = BornMoneyPos2.y + i * 0.1f;
            money.transform.localPosition = BornNextMoneyPos;
            if (i % 4 == 0)
            {
                money.GetComponent<MeshRenderer>().material = Manager._Manager.RedMoneyMaterial;
            }
            else
            {
                money.GetComponent<MeshRenderer>().material = Manager._Manager.BlackMoneyMaterial;
            }
            BornedMoney.Add(money);
            BornedMoneyPos.Add(money.transform.localPosition);
        }
        for (int i = 0; i < MoneyCount - moneyNum2; i++)
        {
            GameObject money = Instantiate(Manager._Manager.MoneyPrefab);
            money.transform.SetParent(this.transform);
            BornNextMoneyPos.x = BornMoneyPos3.x + Random.Range(-0.1f, 0.1f);
            BornNextMoneyPos.z = BornMoneyPos3.z + Random.Range(-0.1f, 0.1f);
            BornNextMoneyPos.y = BornMoneyPos3.y + i * 0.1f;
            money.transform.localPosition = BornNextMoneyPos;
            if (i % 4 == 0)
            {
                money.GetComponent<MeshRenderer>().material = Manager._Manager.RedMoneyMaterial;
            }
            else
            {
                money.GetComponent<MeshRenderer>().material = Manager._Manager.BlackMoneyMaterial;
            }
            BornedMoney.Add(money);
            BornedMoneyPos.Add(money.transform.localPosition);
        }
        // Shows the whole list count, which equals MoneyCount when the list was empty before this
        // call.
        RestMoneyCount.text = BornedMoney.Count.ToString();
    }
    private void KnifeMove()
    {
        if (Manager._Manager.IsBoss)
        {
            base.KnifeMove();//来源: GuillotionCtrl,特效播放
            // Random.Range with ints excludes the upper bound, so this is 0, 1 or 2, then capped
            // by the inherited RandomAnim.
            int RandomAnim_01 = Random.Range(0, 3);//每次听到声音的次数不一样，为的是给玩家一个难度提示，比如说边数越多，提示难度越大
            if (RandomAnim_01 > RandomAnim)
            {
                RandomAnim_01 = RandomAnim;
            }
            switch (RandomAnim_01)//这三种振动次数不一致，是为了让时间差有那么一点点不一样，但是差距比较小，基本上位置箭头到最底下的时候是没有时间差的。但是时间差缩小了之后，玩家能够提前做操作
            {
                case 0://根据这个次数播放声音，排除时间差因素
                    // A yoyo with two loops takes the knife to local y 2.1 and back in 0.2 s.
                    // Later bobs start at 0.4 s and 0.8 s, after the previous bob has ended.
                    Knife_01.DOLocalMoveY(2.1f, 0.1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear);
                    break;
                case 1:
                    Knife_01.DOLocalMoveY(2.1f, 0.1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear);
                    Knife_01.DOLocalMoveY(2.1f, 0.1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).SetDelay(0.4f);
                    break;
                case 2:
                    Knife_01.DOLocalMoveY(2.1f, 0.1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear);
                    Knife_01.DOLocalMoveY(2.1f, 0.1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).SetDelay(0.4f);
                    Knife_01.DOLocalMoveY(2.1f, 0.1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).SetDelay(0.8f);
                    break;
                default:
                    break;
            }
            // Invoked by method name, so renaming KnifeDownedSound breaks this call. The sound
            // plays once, 0.2 s in, when the first bob has returned, whatever the number of bobs.
            Invoke("KnifeDownedSound", 0.2f);
        }
    }
    private void KnifeDownedSound()
    {
        _AudioSource_01.Play();
    }
    public override void Stun()
    {
        //设置坏木头
        GoodWood_01.gameObject.SetActive(false);
        BadWood_01.gameObject.SetActive(true);
        // The wood swap happens before the base Stun runs.
        base.Stun();
    }
    public override void ChickMoney()//检查钱够不够不够就播放坏的动画。断头后同时触发换木头的操作
    {
        base.ChickMoney();//来源guillotionCtrl：检查方法
        if (BornedMoney.Count <= 0)
        {
            // Targets are gathered first because SetParent(null) below removes children from
            // BadWood_01, which would shift the child indexes if it ran while walking them.
            List<Transform> DownedObjs = new List<Transform>();
            GoodWood_01.gameObject.SetActive(false);
            BadWood_01.gameObject.SetActive(true);
            DownedObjs.Add(Knife_01);
            DownedObjs.Add(BadWood_01.transform);
            // The bound childCount - 1 leaves the last child of BadWood_01 out of the list, so it
            // stays attached to the wood.
            for (int i = 0; i < BadWood_01.transform.childCount - 1; i++)//存到list里统一处理
            {
                DownedObjs.Add(BadWood_01.transform.GetChild(i));
            }
            for (int i = 0; i < DownedObjs.Count; i++)
            {
                // Detached so the tweens move each piece in world space, free of the guillotine's
                // transform.
                DownedObjs[i].SetParent(null);
                DownedObjs[i].transform.DOMove(new Vector3(0.74f, 14.5f, 14.76f), 3);//list都移除到统一位置
                DownedObjs[i].DORotate(new Vector3(Random.Range(-360, 360), Random.Range(-360, 360), Random.Range(-360, 360)), 2, RotateMode.Fast);
                // Destroyed after 3 s, the same time the move tween takes.
                Destroy(DownedObjs[i].gameObject, 3);
            }
            // Hides the rope, whose end point belonged to the knife that has just been detached.
            _LineRender_01.enabled = false;
        }
    }
}
