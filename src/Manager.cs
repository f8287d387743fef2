/*
 * Runs the game's central singleton, which ties play state to the UI. Awake loads the saved level
 * and derives the knife speed and money count from it. Start looks up panels and texts by path and
 * builds the weapons and the level markers. Button handlers then move play between the start,
 * play, death, revive and success screens. Each level is a normal round followed by a boss round,
 * and LittleLevelDone flips IsBoss between them; StartGame is only ever reached through a delayed
 * Invoke. Coins, best money, level and the no-ads flag are kept in PlayerPrefs, and TGSDK
 * callbacks drive the interstitial timer and the revive that an ad pays for.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Together;
public class Manager : MonoBehaviour {
    //单例模式
    public static Manager _Manager;
	//材质引用
	public Material GroundMat;
	//小关卡标记图标引用
	public GameObject LittleLevelSignPrefab;
	//Boss关卡标记图标引用
	public GameObject BossLevelSignPrefab;
    //控制大砍刀速度的参数
    public float KnifeDownTime;
    //断头台预制体
    public GameObject GuillotinePrefab;
	//Boss关断头台预制体
	public GameObject GuillotineBossPrefab;
    //钱的预制体
    public GameObject MoneyPrefab;
    //黑钱材质
    public Material BlackMoneyMaterial;
    //红钱材质
    public Material RedMoneyMaterial;
    //弹出钱数提示的引用
    public Text GetMoneyTipPrefab;
    //双段采到钱的提示的引用
    public Text DoubleHitTipPrefab;
    //关卡提示
    public Text LevelTipText;
	//声音开按钮素材
	public Sprite Sound_On;
	//声音关按钮素材
	public Sprite Sound_Off;
	//震动开按钮素材
	public Sprite TapTic_On;
	//震动关按钮素材
	public Sprite TapTic_Off;
    //游戏中所有声音的集合
    public AudioClip[] AllSound;
    //游戏是否开始
    [HideInInspector]
	public bool IsStart;
	//断头台脚本的引用
	[HideInInspector]
	public GuillotionCtrl _GuillotineCtrl;
    //硬币数量
    [HideInInspector]
    public int CoinNumber;
    //是否是Boss关的引用
    [HideInInspector]
	public bool IsBoss;
    //每一关的总钱数
    [HideInInspector]
    public int MoneyCount;
    //可以震动
    [HideInInspector]
    public bool CanShack = true;
    /// <summary>
    /// The attribute above this comment applies to StartPanel; Start overwrites the field anyway
    /// with the StartPanel child found by path.
    /// </summary>
    [HideInInspector]
    //开始界面引用
    public GameObject StartPanel;
	//小关卡个数
	public int LittleLevelCount = 2;
    //当前关卡
    [HideInInspector]
    public int LevelID = 1;
    //硬币数量文本引用
    private Text CoinNumberText;
    //一轮一共采了多少钱
    private int BestMoney;
    //显示钱数的文本
    private Text BestText;
    //等级文本
    private Text LevelText;
	//小关卡的标记（顶部透明灰色标记）
	private Transform LittleLevelSignParent;
	//小关卡标记素材
	private Image[] LittleLevelSigns;
    //死亡失败界面
    private GameObject DiePanel;
    //复活界面
    private GameObject RevivePanel;
    //重玩界面
    private GameObject RestartPanel;
    //复活界面文本的引用
    private Text LevelCompleteTip;
    //是否在等待复活
    private bool IsWaitRevive;
    //复活时间
    private float ReviveTime = 5f;
    //是否看过广告可以复活
    private bool IsWatchGuangGao;
    //插屏广告的时间
    private int ChaPingTime = 30;
    //复活等待显示的进度条
    private Image ReviveTip;
    //复活死亡时候的文本
    private Text DieTip;
    //手臂引用
    private HandCtrl _HandCtrl;
    //胜利时持刀手臂模型
    private GameObject SucceseArmAnim;
    //胜利提示
    private Text SucceseTip;
    //胜利界面
    private GameObject SuccesePanel;
    //胜利烟花特效
    private GameObject SucceseEffect;
    //音源
    private AudioSource _AudioSource;
    //声音开关按钮
    private GameObject SoundButton;
    //震动开关按钮
    private GameObject TapTicButton;
    //恢复购买按钮
    private GameObject ReStoreButton;
    //没有广告提示
    private GameObject NoAdSucceseTip;
    //再游戏过程中每生成一把新刀的时候，都需要先销毁之前的刀
    private GameObject NewGuillotine;
    //Boss关刀
    private GameObject NewGuillotineBoss;
    //是否可以播放声音
    private bool CanPlaySound = true;
    /// <summary>
    /// Sets the static instance here in Awake so that other scripts can reach Manager._Manager in
    /// their Start, before this object's own Start has run.
    /// </summary>
    private void Awake()
    {
        
        Application.targetFrameRate = 60;
        // 如果设备型号是iPad, 设置摄像机的视角为45;
        var model = SystemInfo.deviceModel.ToLower().Trim();
        // Only an exact match of the lowercased, trimmed model string "ipad" narrows the view to
        // 45 degrees; any other model keeps the camera's own field of view.
        if (model == "ipad")
        {
            Camera.main.fieldOfView = 45;
        }
        //广告初始化
        TGSDK.Initialize("YOUR_TGSDK_APP_ID", "YOUR_TGSDK_CHANNEL_ID");
        TGSDK.PreloadAd();
        TGSDK.PreloadAdSuccessCallback = this.OnPreloadAdSuccess;
        TGSDK.PreloadAdFailedCallback = this.OnPreloadAdFailed;
        _Manager = this;
        //关卡等级存档
        if (PlayerPrefs.HasKey("Level"))
        {
            // The level divided by 5 is integer division, so the speed steps down every five
            // levels. Level 12 gives 12/5 = 2 and a time of 2 - 0.2 = 1.8 s. At level 65 the
            // formula gives 0.7, which the clamp below raises to 0.8.
            LevelID = PlayerPrefs.GetInt("Level");
            KnifeDownTime = 2 - (LevelID / 5) * 0.1f;
            if (KnifeDownTime < 0.8f)
            {
                KnifeDownTime = 0.8f;
            }
            // MoneyCount is derived only here, from the saved level: level 12 gives 20 + 2*5 = 30.
            // Without a saved level it keeps its default.
            MoneyCount = 20 + (LevelID / 5) * 5;
        }
    }
    //广告初始化成功

    public void OnPreloadAdSuccess(string ret)
	{
		print("广告初始化成功");
	}
    //广告初始化失败

    public void OnPreloadAdFailed(string error)
	{
		print("广告初始化失败");
	}
	void Start () {
        _HandCtrl = GameObject.FindWithTag("Player").GetComponent<HandCtrl>();
		// BornNewCuillotine schedules StartGame after 1.8 s. The CancelInvoke just below removes
		// that call, so the first round waits for StartButton instead.
		BornNewCuillotine();
        //开始界面显示时不自动开始，等待开始按钮
        CancelInvoke("StartGame");
        SuccesePanel = transform.Find("SuccesePanel").gameObject;
        //胜利文本
        SucceseTip = SuccesePanel.transform.Find("SucceseTip").GetComponent<Text>();
        SucceseArmAnim = GameObject.Find("SucceseArmAnim");
        SucceseArmAnim.SetActive(false);
        //胜利持手烟花手壁初始化
        SucceseAnimInitialization();
        // The fireworks object is the first child of SucceseEffect. It is turned on in
        // LittleLevelDone and off in NextLevelButton.
        SucceseEffect = GameObject.Find("SucceseEffect").transform.GetChild(0).gameObject;
        CoinNumberText = transform.Find("Coin/Text").GetComponent<Text>();
        if (PlayerPrefs.HasKey("Coin"))
        {
            CoinNumber = PlayerPrefs.GetInt("Coin");
        }
        //硬币数量初始化显示
        CoinNumberText.text = CoinNumber.ToString();
        LevelText = transform.Find("Level").GetComponent<Text>();
        StartPanel = transform.Find("StartPanel").gameObject;
        BestText = transform.Find("BestMoneyText").GetComponent<Text>();
        if (PlayerPrefs.HasKey("Best"))
        {
            BestText.text = "Best $" + PlayerPrefs.GetInt("Best").ToString();
        }
		LittleLevelSignParent = transform.Find("LittleLevelSign");
        //小关卡标记初始化生成
        BornLittleLevelSign();
        DiePanel = transform.Find("DiePanel").gameObject;
        RevivePanel = DiePanel.transform.Find("RevivePanel").gameObject;
        ReviveTip = RevivePanel.transform.Find("GuangGaoButton/ReviveTip").GetComponent<Image>();
        RestartPanel = DiePanel.transform.Find("RestartPanel").gameObject;
        LevelCompleteTip = RevivePanel.transform.Find("LevelCompleteTip").GetComponent<Text>();
        DieTip = RestartPanel.transform.Find("DieTip").GetComponent<Text>();
        _AudioSource = GetComponent<AudioSource>();
        SoundButton = StartPanel.transform.Find("SoundButton").gameObject;
        TapTicButton = StartPanel.transform.Find("TapTicButton").gameObject;
        ReStoreButton = StartPanel.transform.Find("ReStoreButton").gameObject;
        NoAdSucceseTip = StartPanel.transform.Find("NoAdSucceseTip").gameObject;
        //插屏广告计时器
        InvokeRepeating("ChaPingTimeCount", 1, 1);
	}
    //胜利持手烟花手壁初始化
    public void SucceseAnimInitialization()
    {
        //先隐藏到所有手臂模型
        if (PlayerPrefs.HasKey("NowSkinID"))
        {
            // Acts only when a skin id is saved. The id is used as a child index, so it must be
            // below the number of victory arm children.
            for (int i = 0; i < SucceseArmAnim.transform.childCount; i++)
            {
                SucceseArmAnim.transform.GetChild(i).gameObject.SetActive(false);
            }
            //再显示当前手臂对应的胜利手臂
            SucceseArmAnim.transform.GetChild(PlayerPrefs.GetInt("NowSkinID")).gameObject.SetActive(true);
        }
        
    }
    void Update () {
        //作弊键  清空存档
        if (Input.GetKeyDown(KeyCode.C))
        {
            // Pressing C wipes every PlayerPrefs key, including coins, best money, level and
            // NoAds. Pressing A below adds 100 coins through CountCoin, which also saves them.
            PlayerPrefs.DeleteAll();
            print("存档已清除");
        }
        //作弊键 得到钱
        if (Input.GetKeyDown(KeyCode.A))
        {
            CountCoin(100);
        }
        //是否等待复活
        ReviveTimeGoBack();
    }
    //小关卡标记初始化生成
    private void BornLittleLevelSign()
    {
        LittleLevelSigns = new Image[LittleLevelCount];
        for (int i = 0; i < LittleLevelCount; i++)
        {
            // With the default count of 2, index 0 gets the normal marker and index 1, the last
            // slot, gets the boss marker. LittleLevelDone and NextLevelButton recolour these by
            // index.
            if (i < LittleLevelCount - 1)
            {
                LittleLevelSigns[i] = Instantiate(LittleLevelSignPrefab, Vector2.zero, Quaternion.identity, LittleLevelSignParent).GetComponent<Image>();
            }
            else if (i == LittleLevelCount - 1)
            {
                LittleLevelSigns[i] = Instantiate(BossLevelSignPrefab, Vector2.zero, Quaternion.identity, LittleLevelSignParent).GetComponent<Image>();
            }
        }
    }
    //开始游戏按钮
    public void StartButton()
    {
        PlaySound(0);
        StartPanel.SetActive(false);
        // The panel is hidden first, and play begins 0.1 s later while the level title animation
        // runs.
        Invoke("StartGame", 0.1f);
        LevelTipAnim();
    }
    //开始游戏
    private void StartGame()
    {
        IsStart = true;
        if (IsBoss)
        {
            // In a boss round the knife starts moving at once when play begins.
            _GuillotineCtrl.KnifeMove();
        }
		_HandCtrl.MoneyInHand.SetActive(false);
		BestText.text = "$" + BestMoney.ToString();
    }
    //结束游戏
    public void StopGame()
    {
        IsStart = false;
        _GuillotineCtrl.KnifeStopMove();
        RecordBestMoney();
		
	}
    //声音和恢复购买界面的按钮
    public void SetButton()
    {
        // The exact y of 700 marks the collapsed state: the buttons then fan out to 250, 400 and
        // 550 over 0.5 s. Any other y, including a point mid-tween, sends all three back to 700.
        if (SoundButton.transform.localPosition.y == 700)
        {
            ReStoreButton.transform.DOLocalMoveY(250, 0.5f);
            SoundButton.transform.DOLocalMoveY(400, 0.5f);
            TapTicButton.transform.DOLocalMoveY(550, 0.5f);
        }
        else
        {
            ReStoreButton.transform.DOLocalMoveY(700, 0.5f);
            SoundButton.transform.DOLocalMoveY(700, 0.5f);
            TapTicButton.transform.DOLocalMoveY(700, 0.5f);
        }
    }
    //返回主菜单的按钮
    public void MainMenuButton()
    {
        SceneManager.LoadScene(0);
    }
    //播放声音事件
    public void PlaySound(int SoundID)
    {
        // Swapping the clip on the single AudioSource cuts off whatever sound it was playing. The
        // ids index AllSound, so each id must be within its length.
        _AudioSource.clip = AllSound[SoundID];
        _AudioSource.Play();
    }
    //声音开关按钮
    public void MuteButton()
    {
        CanPlaySound = !CanPlaySound;
        if (CanPlaySound)
        {
            SoundButton.GetComponent<Image>().sprite = Sound_On;
            // AudioListener.volume is global, so muting also silences the fireworks' own
            // AudioSource. CanPlaySound only chooses the sprite.
            AudioListener.volume = 1;
        }
        else
        {
            SoundButton.GetComponent<Image>().sprite = Sound_Off;
            AudioListener.volume = 0;
        }
    }
    //震动开关按钮事件
    public void ShackButton()
    {
        CanShack = !CanShack;
        if (CanShack)
        {
            TapTicButton.GetComponent<Image>().sprite = TapTic_On;
        }
        else
        {
            TapTicButton.GetComponent<Image>().sprite = TapTic_Off;
        }
    }
    //等级名字出现动画
    private void LevelTipAnim()
    {
        LevelText.text = "Level-" + LevelID.ToString();
        LevelText.gameObject.SetActive(true);
        // The title is written onto the LevelTipText reference before it is cloned, so the clone
        // carries the text. The clone is parented beside LevelText and centred.
        LevelTipText.text = LevelText.text;
        GameObject _LevelText = Instantiate(LevelTipText).gameObject;
        _LevelText.transform.SetParent(LevelText.transform.parent);
        _LevelText.transform.localPosition = Vector2.zero;
    }
    //每一轮增加的钱数
    public void AddBestMoney(int Money)
    {
        BestMoney += Money;
        BestText.text = "$" + BestMoney.ToString();
    }
    //改变硬币数量
    public void CountCoin(int Coin)
    {
        CoinNumber += Coin;
        CoinNumberText.text = CoinNumber.ToString();
        PlayerPrefs.SetInt("Coin", CoinNumber);
    }
    //记录历史最佳
    private void RecordBestMoney()
    {
        // Best is written when no record exists yet or when this round's BestMoney beats it;
        // otherwise it is left alone.
        if (!PlayerPrefs.HasKey("Best"))
        {
            PlayerPrefs.SetInt("Best", BestMoney);
        }
        else
        {
            if (PlayerPrefs.GetInt("Best") < BestMoney)
            {
                PlayerPrefs.SetInt("Best", BestMoney);
            }
        }
    }
    //生成武器
    private void BornNewCuillotine()
    {
        NewGuillotine = Instantiate(GuillotinePrefab);
        NewGuillotine.transform.position = new Vector3(1.8f, 0, 0.5f);
        // DORotate with a duration of 0 sets the rotation straight away. The boss weapon is placed
        // away from the play position until LittleLevelDone moves it in.
        NewGuillotine.transform.DORotate(new Vector3(0, -209, 0), 0);
        _GuillotineCtrl = NewGuillotine.GetComponent<GuillotionCtrl>();
        // Both Manager and HandCtrl must point at the active weapon; LittleLevelDone switches both
        // of them to the boss weapon.
        _HandCtrl._GuillotineCtrl = NewGuillotine.GetComponent<GuillotionCtrl>();
        //生成Boss武器
        NewGuillotineBoss = Instantiate(GuillotineBossPrefab);
        NewGuillotineBoss.transform.position = new Vector3(17.53f, 0, 9.25f);
        NewGuillotineBoss.transform.DORotate(new Vector3(0, -28.5f, 0), 0);
		// The ground colour is picked at random from the colour list of the normal weapon.
		GroundMat.color = _GuillotineCtrl.GuillotineColors[Random.Range(0, _GuillotineCtrl.GuillotineColors.Length)];
		Invoke("StartGame", 1.8f);
	}
    //小关卡完成
    public void LittleLevelDone()
    {
		_HandCtrl.MoneyInHand.SetActive(false);
		// IsBoss is read before it is flipped at the end. First call (false): greys marker 0,
		// moves the boss weapon into the play spot over 1 s and restarts play after 1.8 s. Second
		// call (true): greys marker 1 and shows the success screen.
		if (!IsBoss)
		{
			LittleLevelSigns[0].color = new Color32(73,73,73,255);
            NewGuillotineBoss.transform.DOMove(new Vector3(1.8f, 0, 0.5f), 1);
            _GuillotineCtrl = NewGuillotineBoss.GetComponent<GuillotionCtrl>();
            _HandCtrl._GuillotineCtrl = NewGuillotineBoss.GetComponent<GuillotionCtrl>();
            Invoke("StartGame", 1.8f);
        }
		else
		{
			LittleLevelSigns[1].color = new Color32(73, 73, 73,255);
			SucceseArmAnim.SetActive(true);
			_HandCtrl.gameObject.SetActive(false);
			SucceseArmAnim.transform.DOMove(new Vector3(-1.5f, 0.7f, 1), 1).SetDelay(1);
			SuccesePanel.gameObject.SetActive(true);
			SucceseTip.text = "LEVEL-" + LevelID + "\nCOMPLETE";
			// The title starts at scale 0 and bounces to full size. The buttons rise from y -1200
			// to -600 over one second.
			SuccesePanel.transform.GetChild(0).transform.localScale = Vector2.zero;
			SuccesePanel.transform.GetChild(1).transform.localPosition = new Vector2(0, -1200);
			SuccesePanel.transform.GetChild(0).transform.DOScale(Vector3.one, 1).SetEase(Ease.OutBounce);
			SuccesePanel.transform.GetChild(1).transform.DOLocalMoveY(-600, 1).SetEase(Ease.OutBack);
			StartPanel.SetActive(true);
			SucceseEffect.gameObject.SetActive(true);
			SucceseEffect.GetComponent<AudioSource>().Play();
            //播放插屏广告
            ShowChaPingGuangGao();
        }
        IsBoss = !IsBoss;
    }
    //失败显示等待复活界面
    public void WaitRevive()
    {
        PlaySound(6);
        DiePanel.SetActive(true);
        // Revive is offered once per level. After a rewarded ad sets IsWatchGuangGao, the next
        // death goes straight to the restart screen; RestartButton and NextLevelButton clear the
        // flag.
        if (!IsWatchGuangGao)
        {
            RevivePanel.SetActive(true);
            ReviveTime = 5f;
            ReviveTip.fillAmount = 1;
            IsWaitRevive = true;
            // The percentage divides the money collected by 60 + (level/5)*5 and truncates the
            // result. At level 7 the divisor is 65, so 13 pieces give 20%.
            float Percent = (float)_HandCtrl.GetedMoney.Count / (60+(LevelID / 5) * 5) * 100;
            LevelCompleteTip.text = "LEVEL-" + LevelID + "\n" + ((int)Percent).ToString() + "% Complete";
            RestartPanel.SetActive(false);
        }
        else
        {
            SkipButton();
        }
    }
    //复活倒计时
    private void ReviveTimeGoBack()
    {
        if (IsWaitRevive)
        {
            // Called from Update on every frame. The bar drains from 1 to 0 over five seconds, and
            // reaching zero falls through to SkipButton as if the player had declined.
            ReviveTime -= Time.deltaTime;
            ReviveTip.fillAmount = ReviveTime / 5f;
            if (ReviveTime <= 0)
            {
                IsWaitRevive = false;
                SkipButton();
            }
        }
    }
    //放弃复活选项
    public void SkipButton()
    {
        RevivePanel.SetActive(false);
        // BEST here shows BestMoney, the money from the current round, not the saved record.
        DieTip.text = "LEVEL-" + LevelID + "\nBEST:" + BestMoney;
        RestartPanel.SetActive(true);
    }
    //重玩按钮
    public void RestartButton()
    {
        PlaySound(0);
        IsBoss = false;
        IsWatchGuangGao = false;
        StartPanel.SetActive(false);
        DiePanel.gameObject.SetActive(false);
        //小关卡标记刷新
        for (int i = 0; i < LittleLevelCount; i++)
        {
            // The markers are destroyed and rebuilt, which resets their colours to the prefab's.
            Destroy(LittleLevelSigns[i].gameObject);
        }
        BornLittleLevelSign();
        //金钱刷新
        for (int i = 0; i < _HandCtrl.GetedMoney.Count; i++)
        {
            Destroy(_HandCtrl.GetedMoney[i].gameObject);
        }
        _HandCtrl.GetedMoney.Clear();
        // Both weapons are destroyed before BornNewCuillotine makes fresh ones. The title appears
        // after 1.3 s and play starts after 1.5 s.
        Destroy(NewGuillotineBoss.gameObject);
        if(NewGuillotine != null) Destroy(NewGuillotine.gameObject);
        BornNewCuillotine();
		BestMoney = 0;
		BestText.text = "$" + BestMoney.ToString();
		_HandCtrl.Restart(false);
		_HandCtrl.MoneyInHand.SetActive(false);
		Invoke("LevelTipAnim", 1.3f);
		Invoke("StartGame", 1.5f);
    }
    //下一关按钮
    public void NextLevelButton()
    {
        LevelID += 1;
        IsBoss = false;
        IsWatchGuangGao = false;
        if (PlayerPrefs.HasKey("Level"))
        {
            // The saved level is only raised, never lowered, so replaying below the saved level
            // keeps the higher save.
            if (LevelID>PlayerPrefs.GetInt("Level"))
            {
                PlayerPrefs.SetInt("Level", LevelID);
            }
        }
        else
        {
            PlayerPrefs.SetInt("Level", LevelID);
        }
        PlaySound(0);
        StartPanel.SetActive(false);
		SuccesePanel.gameObject.SetActive(false);
		SucceseEffect.gameObject.SetActive(false);
        // This is the same speed formula as in Awake, so the knife speeds up every five levels
        // with a floor of 0.8.
        KnifeDownTime = 2 - (LevelID / 5) * 0.1f;
        if (KnifeDownTime < 0.8f)
        {
            KnifeDownTime = 0.8f;
        }
        BornNewCuillotine();
		for (int i = 0; i < LittleLevelCount; i++)
		{
			// An alpha of 100 returns the markers to their faint look; finished markers are greyed
			// with an alpha of 255.
			LittleLevelSigns[i].color = new Color32(73, 73, 73, 100);
		}
		BestMoney = 0;
		BestText.text = "$" + BestMoney.ToString();
		//金钱刷新
		for (int i = 0; i < _HandCtrl.GetedMoney.Count; i++)
		{
			Destroy(_HandCtrl.GetedMoney[i].gameObject);
		}
		_HandCtrl.GetedMoney.Clear();
        _HandCtrl.MoneyInHand.SetActive(false);
        _HandCtrl.gameObject.SetActive(true);
        _HandCtrl.Initialization();
        _HandCtrl.Restart(false);
		SucceseArmAnim.SetActive(false);
		// The victory arm is hidden and returned to its off-screen start so that the next win can
		// slide it in again.
		SucceseArmAnim.transform.position = new Vector3(-10.89f, 0.83f, -3.14f);
		Invoke("LevelTipAnim", 1.3f);
		Invoke("StartGame", 1.5f);
	}
    //看广告复活
    public void FuHuo()
    {
        PlaySound(0);
        StartPanel.SetActive(false);
        DiePanel.gameObject.SetActive(false);
        // Passing true lets HandCtrl resume rather than fully reset. The per-round money count is
        // cleared for the new attempt.
        _HandCtrl.Restart(true);
        _HandCtrl.MoneyInHand.SetActive(false);
        _HandCtrl.GetMoneyCountInOneRound = 0;
        // In a normal round the knife is restarted here, while StartGame restarts it in a boss
        // round.
        if (!IsBoss)
        {
            _GuillotineCtrl.KnifeMove();
        }
        Invoke("StartGame", 0.5f);
    }
    //插屏广告计时器
    private void ChaPingTimeCount()
    {
        // The value climbs by one each second and is capped at 30. It starts at 30, so the first
        // win can show an interstitial straight away, and OnAdClose resets it to 0 to impose a 30
        // second gap.
        ChaPingTime++;
        if (ChaPingTime > 30)
        {
            ChaPingTime = 30;
        }
    }
    //播放插屏广告
    private void ShowChaPingGuangGao()
    {
        // Any value stored under NoAds blocks interstitials, because only the presence of the key
        // is checked.
        if (!PlayerPrefs.HasKey("NoAds")&&ChaPingTime==30)
        {
            print("插屏广告");
            if (TGSDK.CouldShowAd("YOUR_INTERSTITIAL_AD_SCENE_ID"))
            {
                print("播广告");
                TGSDK.ShowAd("YOUR_INTERSTITIAL_AD_SCENE_ID");
            }
            TGSDK.AdCloseCallback = this.OnAdClose;
            
        }
        
    }
    ///插屏广告被关闭
    
    public void OnAdClose(string ret)
    {
        print("关闭插屏广告");
        ChaPingTime = 0;
    }
    //主动播放广告按钮
    public void ShowGuangGao()
    {
        print("按下播广告按钮");
        if (TGSDK.CouldShowAd("YOUR_REWARD_AD_SCENE_ID"))
        {
            print("播广告");
            TGSDK.ShowAd("YOUR_REWARD_AD_SCENE_ID");
        }
        // The reward callback is assigned after ShowAd is requested. OnAdRewardSuccess then marks
        // the revive as used and calls FuHuo.
        TGSDK.AdRewardSuccessCallback = this.OnAdRewardSuccess;
    }

    //广告播放成功（观看完全部广告）
    public void OnAdRewardSuccess(string ret)
    {
        print("播放完成");
        IsWatchGuangGao = true;
        FuHuo();
    }
    //购买成功显示已经消除广告提示
    public void ShowNoAdSucceseTip()
    {
        NoAdSucceseTip.gameObject.SetActive(true);
    }
}
