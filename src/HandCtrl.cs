/*
 * Drives a hand that, while the game runs and the mouse button or Space is held, jabs forward and
 * back on a loop of Invoke calls. Each cycle takes the newest bill from the guillotine's
 * BornedMoney list, stacks it on one of three piles on the money table, and scores it. If the
 * hand's trigger is entered while bills remain in that list, the game stops, blood effects play
 * and the hand is launched as a physics body; Manager's WaitRevive follows. Restart puts the hand
 * back and calls Initialization again, which must run before any other method because it caches
 * the transforms they use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HandCtrl : MonoBehaviour
{
    [HideInInspector]
    public GuillotionCtrl _GuillotineCtrl;
    [HideInInspector]
    public int GetMoneyCountInOneRound;
    [HideInInspector]
    public Vector3 GetMoneyNextPos;
    /// <summary>
    /// Base positions of the three piles; each bill's height comes from the matching count in
    /// GetMoneyPos1Number to GetMoneyPos3Number.
    /// </summary>
    private Vector3 GetMoneyPos1 = new Vector3(-4.67f, 0.25f, 0.58f);
    private Vector3 GetMoneyPos2 = new Vector3(-4.88f, 0.25f, 1.7f);
    private Vector3 GetMoneyPos3 = new Vector3(-3.52f, 0.25f, 0.85f);

    [HideInInspector]
    public GameObject MoneyInHand;
    [HideInInspector]
    public List<GameObject> GetedMoney = new List<GameObject>();
    [HideInInspector]
    public string SkinName = "Skin_01";


    private bool IsTouch;
    private float TouchTime;
    private GameObject GetNewMoney;
    private Transform AllGetedMoney;
    private Transform _Canvas;

    private Transform Hand;

    private Vector3 HandPos;
    private Quaternion HandRot;
    private GameObject Blood;
    private Transform MoneyTable;

    /// <summary>
    /// Bills already stacked on each pile. Restart clears these only when IsFuHuo is false, so a
    /// revive keeps stacking on the old heights.
    /// </summary>
    private int GetMoneyPos1Number;
    private int GetMoneyPos2Number;
    private int GetMoneyPos3Number;

    private void Start()
    {
        Initialization();
    }
    public void Initialization()
    {
        // With a saved skin index, only that child stays active and its name replaces SkinName;
        // without one, "Skin_01" is used. Every later Find builds its path from SkinName.
        if (PlayerPrefs.HasKey("NowSkinID"))
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            transform.GetChild(PlayerPrefs.GetInt("NowSkinID")).gameObject.SetActive(true);
            SkinName = transform.GetChild(PlayerPrefs.GetInt("NowSkinID")).gameObject.name;
        }

        Hand = transform.Find(SkinName + "/Hand");

        // The hand's local pose is cached so Restart can put it back after HandFly has detached
        // and launched it.
        HandPos = Hand.transform.localPosition;
        HandRot = Hand.transform.localRotation;
        Blood = transform.Find(SkinName + "/Blood").gameObject;
        MoneyInHand = transform.Find(SkinName + "/Hand/Money").gameObject;
        _Canvas = GameObject.Find("Canvas").transform;
        MoneyTable = GameObject.Find("MoneyTable").transform;
        AllGetedMoney = MoneyTable.transform.Find("AllGetedMoney").transform;
        MoneyTable.position = new Vector3(-4.2f, 0, 1.14f);
    }

    private void Update()
    {
        // While stopped or on the start panel, pending strokes are cancelled and a hide is queued
        // on every frame.
        if (Manager._Manager.IsStart && !Manager._Manager.StartPanel.activeSelf)
        {
            ChackTouch();
        }
        else
        {
            CancelInvoke("HandMoveForword");
            CancelInvoke("HandMoveBack");
            StartCoroutine(IsShowMoney(false));
        }

    }
    public Vector3 IdlePos;
    public Vector3 MovePos;
    /// <summary>
    /// IdlePos and MovePos are world positions, since DOMove moves the transform in world space.
    /// </summary>
    private void ChackTouch()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
        {
            IsTouch = true;
            TouchTime = 0;
        }
        else if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Space))
        {
            IsTouch = false;
        }
        // TouchTime is 0 only on the press frame, and adding deltaTime makes it nonzero, so one
        // press starts one stroke chain. A frame longer than 0.12 s sets it back to 0, and the
        // branch runs again on the next frame.
        if (IsTouch && TouchTime == 0)
        {
            TouchTime += Time.deltaTime;
            if (TouchTime > 0.12f)
            {
                TouchTime = 0;
            }
            HandMoveForword();
        }
        else if (!IsTouch)
        {
            CancelInvoke("HandMoveForword");
            CancelInvoke("HandMoveBack");
            transform.DOMove(IdlePos, 0.05f);
            StartCoroutine(IsShowMoney(false));
        }
    }
    /// <summary>
    /// Starts one cycle: a 0.05 s tween out, then HandMoveBack 0.06 s later.
    /// </summary>
    private void HandMoveForword()
    {
        transform.DOMove(MovePos, 0.05f).SetEase(Ease.Linear);
        // Random.Range with int bounds excludes 3; _RotateType == 2 leaves the rotation unchanged
        // for this stroke.
        int _RotateType = Random.Range(0, 3);
        if (_RotateType == 0)
        {            
            transform.DOLocalRotate(new Vector3(0, -127, 0), 0.05f).SetEase(Ease.Linear);
        }
        else if (_RotateType == 1)
        {          
            transform.DOLocalRotate(new Vector3(0, -109, 0), 0.05f).SetEase(Ease.Linear);
        }
        Manager._Manager.PlaySound(2);

        StartCoroutine(IsShowMoney(true));
        Invoke("HandMoveBack", 0.06f);
    }
    /// <summary>
    /// Together with HandMoveForword this forms a loop: back at t=0.06, GetMoney at 0.11, the next
    /// stroke at 0.12 s, and so on until the Invokes are cancelled.
    /// </summary>
    private void HandMoveBack()
    {
        transform.DOMove(IdlePos, 0.05f).SetEase(Ease.Linear);
        transform.DOLocalRotate(new Vector3(0, -118.6f, 0), 0.05f).SetEase(Ease.Linear);

        StartCoroutine(IsShowMoney(false));

        Invoke("GetMoney", 0.05f);
        Invoke("HandMoveForword", 0.06f);

    }

    private void GetMoney()
    {
        if (_GuillotineCtrl.BornedMoney.Count > 0)
        {

            GetMoneyPosCount();

            // The last bill in BornedMoney is taken. Its physics is frozen and its collider turned
            // off, so it stays where it is placed and cannot re-enter the hand's trigger.
            GetNewMoney = _GuillotineCtrl.BornedMoney[_GuillotineCtrl.BornedMoney.Count - 1].gameObject;
            GetNewMoney.GetComponent<Rigidbody>().isKinematic = true;
            GetNewMoney.GetComponent<BoxCollider>().enabled = false;

            GetNewMoney.transform.SetParent(AllGetedMoney);
            GetNewMoney.transform.position = GetMoneyNextPos;
            // The int overload gives -20 to 19, so the yaw lands between -84 and -45 degrees.
            GetNewMoney.transform.DORotate(new Vector3(0, -64 + Random.Range(-20, 20), 0), 0);
            GetedMoney.Add(GetNewMoney);

            // Scored before the pile is checked, so the last bill counts in the Best that the round's
            // end saves.
            GetMoneyTip();

            _GuillotineCtrl.MoneyMoveToTable();
        }
    }

    private void GetMoneyPosCount()
    {
        // One of the three piles is picked at random. x and z get ±0.1 jitter, and y rises 0.1 per
        // bill already on that pile. For example, the third bill on pile 2 sits at y = 0.25 + 2 ×
        // 0.1 = 0.45.
        int _GetMoneyPosType = Random.Range(0, 3);
  
        switch (_GetMoneyPosType)
        {
            case 0:
                GetMoneyNextPos.x = GetMoneyPos1.x + Random.Range(-0.1f, 0.1f);
                GetMoneyNextPos.z = GetMoneyPos1.z + Random.Range(-0.1f, 0.1f);
                GetMoneyNextPos.y = GetMoneyPos1.y + GetMoneyPos1Number * 0.1f;
                GetMoneyPos1Number += 1;
                break;
            case 1:
                GetMoneyNextPos.x = GetMoneyPos2.x + Random.Range(-0.1f, 0.1f);
                GetMoneyNextPos.z = GetMoneyPos2.z + Random.Range(-0.1f, 0.1f);
                GetMoneyNextPos.y = GetMoneyPos2.y + GetMoneyPos2Number * 0.1f;
                GetMoneyPos2Number += 1;
                break;
            case 2:
                GetMoneyNextPos.x = GetMoneyPos3.x + Random.Range(-0.1f, 0.1f);
                GetMoneyNextPos.z = GetMoneyPos3.z + Random.Range(-0.1f, 0.1f);
                GetMoneyNextPos.y = GetMoneyPos3.y + GetMoneyPos3Number * 0.1f;
                GetMoneyPos3Number += 1;
                break;
        }
    }

    /// <summary>
    /// Each bill adds 100 to the round count, and the tip shows that running total. The fifth bill
    /// shows "+ $500" and also a combo tip. At exactly 600 the guillotine is stunned.
    /// </summary>
    private void GetMoneyTip()
    {
        GetMoneyCountInOneRound += 100;
        if (GetMoneyCountInOneRound == 600)
        {
            _GuillotineCtrl.Stun();
        }

        if (GetMoneyCountInOneRound > 450)
        {
            DoubleHitTip();
        }

        Text _tip = Instantiate(Manager._Manager.GetMoneyTipPrefab);
        _tip.transform.SetParent(_Canvas);
        _tip.transform.localScale = new Vector2(0.8f, 0.8f);
        _tip.transform.localPosition = new Vector2(-356, -100f);
        // Reading .material gives an instanced material whose name ends in " (Instance)", which is
        // why that suffix is compared. A red bill adds twice the running total to Best and one
        // coin.
        if (GetNewMoney.GetComponent<MeshRenderer>().material.name == "RedMoney (Instance)")
        {
            _tip.text = "+ $" + GetMoneyCountInOneRound.ToString() + " X2";
            _tip.color = Color.yellow;
            Manager._Manager.AddBestMoney(GetMoneyCountInOneRound * 2);
            Manager._Manager.CountCoin(1);
        }
        else
        {
            _tip.text = "+ $" + GetMoneyCountInOneRound.ToString();
            _tip.color = Color.white;
            Manager._Manager.AddBestMoney(GetMoneyCountInOneRound);
        }
        Destroy(_tip.gameObject, 3f);
    }

    private void DoubleHitTip()
    {
        Text _tip = Instantiate(Manager._Manager.DoubleHitTipPrefab);
        _tip.transform.SetParent(_Canvas);
        _tip.transform.localScale = Vector2.one;
        _tip.transform.localPosition = Vector2.zero;
        // Only counts above 450 reach this method. 500 to 900 have their own words and colours,
        // and any other value, such as 1000, falls to "Unbelievable".
        switch (GetMoneyCountInOneRound)
        {
            case 500:
                _tip.text = "Good";
                _tip.color = new Color32(117, 255, 121, 255);
                break;
            case 600:
                _tip.text = "Great";
                _tip.color = new Color32(204, 255, 117, 255);
                break;
            case 700:
                _tip.text = "Amazing";
                _tip.color = new Color32(255, 252, 117, 255);
                break;
            case 800:
                _tip.text = "Excellent";
                _tip.color = new Color32(251, 183, 82, 255);
                break;
            case 900:
                _tip.text = "Crazy";
                _tip.color = new Color32(251, 125, 82, 255);
                break;
            default:
                _tip.text = "Unbelievable";
                _tip.color = new Color32(253, 63, 47, 255);
                break;
        }
        Destroy(_tip.gameObject, 3f);
    }

    /// <summary>
    /// The 0.05 s wait matches the tween time, so the bill in the hand appears or disappears as a
    /// stroke ends.
    /// </summary>
    IEnumerator IsShowMoney(bool IsShow)
    {
        yield return new WaitForSeconds(0.05f);
        MoneyInHand.gameObject.SetActive(IsShow);
    }

    /// <summary>
    /// The table slides off over 1 s. Then, 0.1 s after the slide ends, MoneyTableDown drops it
    /// from y=20 with an overshoot ease.
    /// </summary>
    public void MoneyTableMove()
    {
        MoneyTable.DOMove(new Vector3(-21.95f, 0, -3.37f), 1f);
        Invoke("MoneyTableDown", 1.1f);
    }

    private void MoneyTableDown()
    {
        // The boss spot is the same position that Initialization sets.
        if (Manager._Manager.IsBoss)
        {
            MoneyTable.position = new Vector3(-4.2f, 20f, 1.14f);
            MoneyTable.DOMoveY(0, 0.6f).SetEase(Ease.OutBack);
        }
        else
        {
            MoneyTable.position = new Vector3(2.89f, 20f, 0.93f);
            MoneyTable.DOMoveY(0, 0.6f).SetEase(Ease.OutBack);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // A hit counts only while bills are left in BornedMoney. The capsule collider is then
        // disabled so the hit cannot fire twice.
        if (_GuillotineCtrl.BornedMoney.Count > 0)
        {
            if(Manager._Manager.CanShack)
            {
                Handheld.Vibrate();
            }            
            Manager._Manager.StopGame();
            transform.GetComponent<CapsuleCollider>().enabled = false;
            // DOKill stops any stroke tween before the hand snaps to IdlePos. The shake then loops
            // forever (-1) until Restart kills it.
            transform.DOKill();
            transform.position = IdlePos;
            transform.DOShakePosition(1, 0.5f, 10, 90, false).SetLoops(-1, LoopType.Yoyo);
            Blood.gameObject.SetActive(true);
            Blood.GetComponent<AudioSource>().Play();

            _GuillotineCtrl.transform.Find("Knife/Blood").gameObject.SetActive(true);
            _GuillotineCtrl.transform.Find("Blood_Ground").transform.DOScale(new Vector3(40, 90, 1), 2f);

            // Physics is switched back on for every remaining bill so they fall when the game
            // stops.
            for (int i = 0; i < _GuillotineCtrl.BornedMoney.Count; i++)
            {
                _GuillotineCtrl.BornedMoney[i].GetComponent<BoxCollider>().enabled = true;
                _GuillotineCtrl.BornedMoney[i].GetComponent<Rigidbody>().isKinematic = false;
            }
            if (other.tag == "Boss")
            {
                _GuillotineCtrl.transform.Find("Knife_01/Blood").gameObject.SetActive(true);
            }

            Invoke("HandFly", 0.1f);
        }
    }

    private void HandFly()
    {
        // Unparenting lets the Rigidbody move the hand freely. A force of 400 pushes it towards
        // HandFlyPos, and the torque spins it.
        Hand.parent = null;
        Hand.GetComponent<BoxCollider>().enabled = true;
        Hand.GetComponent<Rigidbody>().isKinematic = false;
        // Launched from the hand towards HandFlyPos.
        Vector3 _forceDir = (GameObject.Find("HandFlyPos").transform.position - Hand.transform.position).normalized;
        Hand.GetComponent<Rigidbody>().AddForce( _forceDir * 400);
        Hand.GetComponent<Rigidbody>().AddTorque(Vector3.back * 200);

        Manager._Manager.Invoke("WaitRevive", 2f);
    }

    public void Restart(bool IsFuHuo = false)
    {
        // The order matters here. Killing tweens ends the endless shake, and the hand must be
        // re-parented under the current skin before its cached local pose is applied.
        transform.DOKill();
        transform.GetComponent<CapsuleCollider>().enabled = true;
        transform.position = IdlePos;

        _GuillotineCtrl.DownMoneyGoNormal();
        AllGetedMoney.position = Vector3.zero;

        Hand.GetComponent<BoxCollider>().enabled = false;
        Hand.GetComponent<Rigidbody>().isKinematic = true;
        Hand.SetParent(transform.Find(SkinName).transform);
        MoneyInHand.gameObject.SetActive(false);
        Hand.localPosition = HandPos;
        Hand.localRotation = HandRot;

        Blood.gameObject.SetActive(false);
        if(!IsFuHuo)
        {
            GetMoneyPos1Number = 0;
            GetMoneyPos2Number = 0;
            GetMoneyPos3Number = 0;
        }

        // Initialization runs again, so a newly saved skin takes effect and all cached references
        // are re-read.
        Initialization();        
    }


}
