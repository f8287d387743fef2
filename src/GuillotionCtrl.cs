/*
 * Runs one guillotine round: it spawns a stack of money pieces in three piles, drops the knife in
 * bursts of one to three strikes on a repeating timer, and tears the scene down once every piece
 * is gone. Start reads timing from Manager and schedules KnifeMove, which reschedules itself and
 * restarts KnifeDownTimeCount, the countdown that drains the tip image. Stun cancels the pending
 * strike and countdown, and NoStun resumes striking after KnifeDownTime. MoneyMoveToTable pops the
 * newest piece and calls ChickMoney, which ends the round when the list is empty.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GuillotionCtrl : MonoBehaviour
{
    /// <summary>
    /// StartChangeColor picks one entry at random and writes it to GuillotineMat; an empty array
    /// leaves the material's colour as it is.
    /// </summary>
    public Color[] GuillotineColors;

	public Material GuillotineMat;

	[HideInInspector]
	public Text RestMoneyCount;

	/// <summary>
	/// Start copies this from Manager, but the base BornMoney then overwrites it with a value
	/// derived from LevelID.
	/// </summary>
	protected int MoneyCount;

	protected float KnifeDownTime;
    /// <summary>
    /// Counts down from KnifeDownTime to zero; its ratio to KnifeDownTime drives the tip image
    /// fill.
    /// </summary>
    protected float KnifeDownTipTime;

	protected Image KnifeDownTipImage;

	protected HandCtrl _HandCtrl;

	protected Transform Rope_Start;
	protected Transform Rope_end;
	protected LineRenderer _LineRender;

	protected Transform Knife;
	protected Transform CameraTransform;

	protected ParticleSystem FireStar;
	protected GameObject GoodWood;
	protected GameObject BadWood;
	protected GameObject StunEffect;
	protected Image StunTimeTip;
	protected ParticleSystem DoubleHitEffect;

	protected AudioSource _AudioSource;

	protected int RandomAnim;

	[HideInInspector]
	public List<GameObject> BornedMoney = new List<GameObject>();
	[HideInInspector]
	public List<Vector3> BornedMoneyPos = new List<Vector3>();
	protected Vector3 BornNextMoneyPos;

	protected Color _Green = new Color32(81, 212, 81 ,128);
	protected Color _Yellow = new Color32(212, 208, 81 ,128);
	protected Color _Red = new Color32(207, 78, 50 ,128);

	/// <summary>
	/// Local-space bases of the three piles that BornMoney stacks pieces on.
	/// </summary>
	protected Vector3 BornMoneyPos1 = new Vector3(-1.51f , 0.25f , 1.06f);
	protected Vector3 BornMoneyPos2 = new Vector3(-1.53f , 0.25f , -1.13f);
	protected Vector3 BornMoneyPos3 = new Vector3(-2.4f , 0.25f , 0.1f);

    protected void Start()
    {
		KnifeDownTime = Manager._Manager.KnifeDownTime;
		KnifeDownTipTime = KnifeDownTime;

		MoneyCount = Manager._Manager.MoneyCount;
		// This lookup must come before BornMoney, because BornMoney writes the remaining count
		// into this text.
		RestMoneyCount = transform.Find("Tip/RestMoneyCountText").GetComponent<Text>();

		KnifeDownTipImage = transform.Find("Tip/KnifeDownTip/KnifeDownTipImage").GetComponent<Image>();

		BornMoney();
		StartChangeColor();

		_HandCtrl = GameObject.FindWithTag("Player").GetComponent<HandCtrl>();

		Rope_Start = transform.Find("Rope_Start");
		Rope_end = transform.Find("Knife/Rope_End");
		_LineRender = Rope_Start.GetComponent<LineRenderer>();

		Knife = transform.Find("Knife");
		CameraTransform = Camera.main.transform;

		FireStar = transform.Find("FireStar").GetComponent<ParticleSystem>();
		GoodWood = transform.Find("GoodWood").gameObject;
		BadWood = transform.Find("BadWood").gameObject;

		StunEffect = BadWood.transform.Find("StunEffect").gameObject;
		StunTimeTip = StunEffect.transform.Find("StunTip/StunTimeTip").GetComponent<Image>();
		DoubleHitEffect = GameObject.Find("DoubleHitEffect").GetComponent<ParticleSystem>();

		_AudioSource = Knife.GetComponent<AudioSource>();

        // The first strike lands after one full interval, while the countdown started on the next
        // line drains the tip bar over that same interval.
        Invoke("KnifeMove", KnifeDownTime);
		KnifeDownTimeCount();
    }

    protected void Update()
    {
		// The knife is moved by tweens, so the rope's end points are refreshed every frame.
		_LineRender.SetPosition(0, Rope_Start.position);
		_LineRender.SetPosition(1, Rope_end.position);
    }

    public void KnifeStopMove()
	{
		CancelInvoke("KnifeMove");
	}

    public void KnifeMove()
	{
		// The integer overload excludes its upper bound, so this yields 0, 1 or 2, meaning one,
		// two or three strikes.
		RandomAnim = Random.Range(0, 3);

		switch(RandomAnim)
		{
			case 0 :
				Knife.DOLocalMoveY(2.1f , 0.1f).SetLoops(2 , LoopType.Yoyo).SetEase(Ease.Linear);
				Invoke("KnifeDowned", 0.1f);
				// The countdown restarts 0.1 after the last strike has returned, and the next
				// KnifeMove is scheduled to match that restart plus KnifeDownTime.
				Invoke("KnifeDownTimeCount", 0.3f);
				Invoke("KnifeMove", KnifeDownTime + 0.3f);
				break;

			case 1 :
				Knife.DOLocalMoveY(2.1f , 0.1f).SetLoops(2 , LoopType.Yoyo).SetEase(Ease.Linear);
				// Each strike takes 0.1 going down and 0.1 coming back, so a 0.4 delay leaves a
				// 0.2 pause; KnifeDowned at 0.1 and 0.5 lands at the bottom of each strike.
				Knife.DOLocalMoveY(2.1f , 0.1f).SetLoops(2 , LoopType.Yoyo).SetEase(Ease.Linear).SetDelay(0.4f);
				Invoke("KnifeDowned", 0.1f);
				Invoke("KnifeDowned", 0.5f);
				Invoke("KnifeDownTimeCount", 0.7f);
				Invoke("KnifeMove", KnifeDownTime + 0.7f);
				break;

			case 2 :
				Knife.DOLocalMoveY(2.1f , 0.1f).SetLoops(2 , LoopType.Yoyo).SetEase(Ease.Linear);
				Knife.DOLocalMoveY(2.1f , 0.1f).SetLoops(2 , LoopType.Yoyo).SetEase(Ease.Linear).SetDelay(0.4f);
				Knife.DOLocalMoveY(2.1f , 0.1f).SetLoops(2 , LoopType.Yoyo).SetEase(Ease.Linear).SetDelay(0.8f);
				Invoke("KnifeDowned", 0.1f);
				Invoke("KnifeDowned", 0.5f);
				Invoke("KnifeDowned", 0.9f);
				Invoke("KnifeDownTimeCount", 1.1f);
				Invoke("KnifeMove", KnifeDownTime + 1.1f);
				break;
		}
	}

	private void KnifeDowned()
	{
		_AudioSource.Play();

		// Four yoyo loops of 0.05 give two dips and returns, a 0.2 shake per strike.
		CameraTransform.DOMoveY(10.5f , 0.05f).SetLoops(4 , LoopType.Yoyo);

		if (!FireStar.gameObject.activeSelf)
		{
			FireStar.gameObject.SetActive(true);
		}
		FireStar.Play();
		// Every strike clears the hand's per-round money count.
		_HandCtrl.GetMoneyCountInOneRound = 0;
	}

	private void KnifeDownTimeCount()
	{
		// Invoke with Time.deltaTime re-runs this roughly once per frame. For example, with
		// KnifeDownTime 3, the fill is about 0.5 after 1.5 seconds.
		KnifeDownTipTime -= Time.deltaTime;
		KnifeDownTipImage.fillAmount = KnifeDownTipTime / KnifeDownTime;
		if (StunEffect.activeSelf)
		{
			// While stunned, the stun indicator mirrors the same countdown, which Stun restarts
			// from full so that both empty when NoStun fires.
			StunTimeTip.fillAmount = KnifeDownTipImage.fillAmount;
		}
		// Once the fill reaches zero the timer is reset for the next run and the self-rescheduling
		// stops.
		if (KnifeDownTipImage.fillAmount <= 0)
		{
			KnifeDownTipTime = KnifeDownTime;
		}
		else
		{
			Invoke("KnifeDownTimeCount", Time.deltaTime);
		}
	}

	private void StartChangeColor()
	{
		if (GuillotineColors.Length > 0)
		{
			int Random_Color = Random.Range(0, GuillotineColors.Length);
			GuillotineMat.color = GuillotineColors[Random_Color];
		}
	}

	protected virtual void BornMoney()
	{
		// Integer division steps the count every five levels: LevelID 0–4 gives 20, 5–9 gives 30
		// and 12 gives 40.
		MoneyCount = 20 + Manager._Manager.LevelID / 5 * 10;

		// The split is 0 ≤ moneyNum1 < M/2 ≤ moneyNum2 < M, and the three loops create moneyNum1,
		// moneyNum2−moneyNum1 and M−moneyNum2 pieces, which always sum to M. For example, M=20,
		// moneyNum1=7 and moneyNum2=15 give piles of 7, 8 and 5.
		int moneyNum1 = Random.Range(0, MoneyCount / 2);
		int moneyNum2 = Random.Range(MoneyCount / 2, MoneyCount);

		for (int i = 0; i < moneyNum1; i++)
        {
			GameObject _ObjMoney = Instantiate(Manager._Manager.MoneyPrefab);
			_ObjMoney.transform.SetParent(transform);

			BornNextMoneyPos.x = BornMoneyPos1.x + Random.Range(-0.1f, 0.1f);
			BornNextMoneyPos.z = BornMoneyPos1.z + Random.Range(-0.1f, 0.1f);
			// Pieces stack upward by 0.1 each, with a jitter of up to 0.1 on x and z.
			BornNextMoneyPos.y = BornMoneyPos1.y + i * 0.1f;

			_ObjMoney.transform.localPosition = BornNextMoneyPos;

			// Counting from the bottom of each pile, every fourth piece (i = 0, 4, 8, …) is red.
			if (i % 4 == 0)
            {
				_ObjMoney.GetComponent<MeshRenderer>().material = Manager._Manager.RedMoneyMaterial;
            }
			else
            {
				_ObjMoney.GetComponent<MeshRenderer>().material = Manager._Manager.BlackMoneyMaterial;
			}

			BornedMoney.Add(_ObjMoney);
			BornedMoneyPos.Add(_ObjMoney.transform.localPosition);
		}

		for (int i = 0; i < moneyNum2 - moneyNum1; i++)
        {
			GameObject _ObjMoney = Instantiate(Manager._Manager.MoneyPrefab);
			_ObjMoney.transform.SetParent(transform);

			BornNextMoneyPos.x = BornMoneyPos2.x + Random.Range(-0.1f, 0.1f);
			BornNextMoneyPos.z = BornMoneyPos2.z + Random.Range(-0.1f, 0.1f);
			BornNextMoneyPos.y = BornMoneyPos2.y + i * 0.1f;

			_ObjMoney.transform.localPosition = BornNextMoneyPos;

			if (i % 4 == 0)
			{
				_ObjMoney.GetComponent<MeshRenderer>().material = Manager._Manager.RedMoneyMaterial;
			}
			else
			{
				_ObjMoney.GetComponent<MeshRenderer>().material = Manager._Manager.BlackMoneyMaterial;
			}

			BornedMoney.Add(_ObjMoney);
			BornedMoneyPos.Add(_ObjMoney.transform.localPosition);
		}

		// This pile is created last, so its top piece is the first one MoneyMoveToTable removes.
		for (int i = 0; i < MoneyCount - moneyNum2; i++)
		{
			GameObject _ObjMoney = Instantiate(Manager._Manager.MoneyPrefab);
			_ObjMoney.transform.SetParent(transform);

			BornNextMoneyPos.x = BornMoneyPos3.x + Random.Range(-0.1f, 0.1f);
			BornNextMoneyPos.z = BornMoneyPos3.z + Random.Range(-0.1f, 0.1f);
			BornNextMoneyPos.y = BornMoneyPos3.y + i * 0.1f;

			_ObjMoney.transform.localPosition = BornNextMoneyPos;

			if (i % 4 == 0)
			{
				_ObjMoney.GetComponent<MeshRenderer>().material = Manager._Manager.RedMoneyMaterial;
			}
			else
			{
				_ObjMoney.GetComponent<MeshRenderer>().material = Manager._Manager.BlackMoneyMaterial;
			}

			BornedMoney.Add(_ObjMoney);
			BornedMoneyPos.Add(_ObjMoney.transform.localPosition);
		}

		RestMoneyCount.text = BornedMoney.Count.ToString();
	}

	public virtual void Stun()
    {
		// Only the pending KnifeMove and countdown are cancelled; the countdown then restarts from
		// full, so it ends together with the NoStun scheduled below.
		CancelInvoke("KnifeMove");
		CancelInvoke("KnifeDownTimeCount");
		KnifeDownTipTime = KnifeDownTime;
		KnifeDownTipImage.fillAmount = 1f;
		KnifeDownTimeCount();
		// A loop count of -1 makes this shake repeat until NoStun or ChickMoney kills the camera
		// tweens.
		CameraTransform.DOMove(new Vector3(-10.86f, 10.08f, -5.78f), 0.1f).SetLoops(-1, LoopType.Yoyo);
		DoubleHitEffect.Play();
		GoodWood.gameObject.SetActive(false);
		BadWood.gameObject.SetActive(true);
		StunEffect.SetActive(true);
		Invoke("NoStun", KnifeDownTime);
	}

	private void NoStun()
    {
		DoubleHitEffect.Stop();
		// Killing the tweens stops the endless stun shake before the camera is snapped back to its
		// rest position.
		CameraTransform.DOKill();
		CameraTransform.position = new Vector3(-10.66f, 10.08f, -6.16f);
		_HandCtrl.GetMoneyCountInOneRound = 0;
		StunEffect.SetActive(false);
		// Striking resumes at once, with no countdown, and only while the game is still running.
		if (Manager._Manager.IsStart)
        {
			KnifeMove();
		}
	}

	public void MoneyMoveToTable()
	{
		// This assumes at least one piece remains, and it drops the most recently spawned piece
		// from both lists so they stay aligned.
		BornedMoney.RemoveAt(BornedMoney.Count - 1);
		BornedMoneyPos.RemoveAt(BornedMoneyPos.Count - 1);
		RestMoneyCount.text = BornedMoney.Count.ToString();
		ChickMoney();
	}

	public void DownMoneyGoNormal()
	{
		for (int i = 0; i < BornedMoney.Count; i++)
        {
			BornedMoney[i].GetComponent<BoxCollider>().enabled = false;
			BornedMoney[i].GetComponent<Rigidbody>().isKinematic = true;
			// A zero-duration rotate sets the yaw instantly; because the integer range excludes
			// 20, the yaw lies between -50 and -11.
			BornedMoney[i].transform.DORotate(new Vector3(0f , -30 + Random.Range(-20 , 20) , 0f) , 0f);
			BornedMoney[i].transform.localPosition = BornedMoneyPos[i];
		}
	}

	public virtual void ChickMoney()
	{
		if (BornedMoney.Count <= 0)
		{
			_HandCtrl.MoneyInHand.SetActive(false);
			if (Manager._Manager.IsStart)
			{
				Manager._Manager.PlaySound(5);
			}
			DoubleHitEffect.Stop();
			_AudioSource.mute = true;
			CancelInvoke("KnifeMove");
			CameraTransform.DOKill();
			CameraTransform.position = new Vector3(-10.66f, 10.08f, -6.16f);

			_HandCtrl.transform.DOMove(_HandCtrl.IdlePos , 0.1f);
			_HandCtrl.MoneyInHand.gameObject.SetActive(false);
			_HandCtrl.GetMoneyCountInOneRound = 0;

			Manager._Manager.StopGame();

			Manager._Manager.Invoke("LittleLevelDone", 0.85f);

			GoodWood.gameObject.SetActive(false);
			BadWood.gameObject.SetActive(true);
			BadWood.transform.Find("StunEffect").gameObject.SetActive(false);

			List<Transform> _KnifeAndWood = new List<Transform>();
			_KnifeAndWood.Add(Knife);
			_KnifeAndWood.Add(BadWood.transform);

			// Collects every child of BadWood except the last one.
			for (int i = 0; i < BadWood.transform.childCount - 1; i++)
            {
				_KnifeAndWood.Add(BadWood.transform.GetChild(i));
			}

			for (int i = 0; i < _KnifeAndWood.Count; i++)
            {
				_KnifeAndWood[i].SetParent(null);
				// Knife and wood pieces fly to one fixed point over 3 seconds and are destroyed
				// exactly as that move ends.
				_KnifeAndWood[i].transform.DOMove(new Vector3(0.74f , 14.5f , 14.76f) , 3.0f);
				_KnifeAndWood[i].DORotate(new Vector3(Random.Range(-360 , 360) , Random.Range(-360, 360) , Random.Range(-360, 360)) , 2.0f);
				Destroy(_KnifeAndWood[i].gameObject, 3f);
			}

			_LineRender.enabled = false;
			// The guillotine starts sliding away at 0.8, the same moment the hand's MoneyTableMove
			// is invoked, and the object is destroyed at 3 seconds.
			transform.DOMove(new Vector3(-13.49f , 0f , -7.98f) , 1.0f).SetDelay(0.8f);

			_HandCtrl.Invoke("MoneyTableMove" , 0.8f);

			Destroy(gameObject , 3.0f);
		}
	}
}
