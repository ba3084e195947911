/*
 * Runs the stage-select scene. Awake clears the per-stage item flags and starts the map music.
 * Start chooses the world page, loads the matching stage map scene additively, prepares the
 * play-lock panel and may show a one-time unlock notice. Each frame, Update refreshes the lock
 * panel, acts on the static request flags ReadyWindowStartOpen and BattleWindowOpen, and
 * recomputes ReadyActive. The ready window is filled by one of three OpenReadyWindow overloads.
 * Item toggles in UseItem keep a pending diamond cost in header.diamondDummy, and Play later
 * charges that cost to the save data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Cross.Android.Analytics;

public class StageSelectManager : MonoBehaviour
{
    public const int difficultUnlockStage = 999998;
    public const int eventUnlockStage = 999997;
    /// <summary>
    /// The thresholds 9, 6 and 3 are passed to checkItemLock and compared in UseItem as literals.
    /// Changing UNLOCK_LAZER, UNLOCK_BARRIER or UNLOCK_BIGITEM does not change those checks.
    /// </summary>
    public const int UNLOCK_BATTLE = 2;
    public const int UNLOCK_BARRIER = 6;
    public const int UNLOCK_LAZER = 9;
    public const int UNLOCK_BIGITEM = 3;

    // ベクトル用の凡庸変数
    private Vector3 vecTemp;

    /// <summary>
    /// Start tints this star green in Event1 mode and magenta in Difficult mode. In every other
    /// mode it keeps its scene color.
    /// </summary>
    public UISprite rankingStarSprite;

    public UnlockManager unlockManager;

    /// <summary>
    /// This PlayerPrefs key is set to 1 before the star count is checked. If the player has no
    /// stars on that first Start, the create-stage notice is skipped and is not offered again.
    /// </summary>
    const string StageCreateFirstKey = "StageCreateFirst";

    /// <summary>
    /// This is a one-shot request that Update consumes only while targetStageIcon is set. The flag
    /// is cleared even when the no-life or ready window blocks the open, so a blocked request is
    /// dropped rather than retried.
    /// </summary>
    public static bool ReadyWindowStartOpen = false;
    public static bool StageEventFlag;
    /// <summary>
    /// Update rebuilds this every frame from readyWindowList. It is true when any listed object is
    /// active. Awake resets it, so no state is left over from an earlier scene.
    /// </summary>
    public static bool ReadyActive = false;

    /// <summary>
    /// This is a request flag that Update clears on the frame it sees it. The battle window opens
    /// only if the no-life window is hidden and ReadyActive is false.
    /// </summary>
    public static bool BattleWindowOpen = false;

    public MessageWindow battleWindow;
    public NoLifeWindow noLifeWindow;
    public GameObject tapJoyObject;
    [SerializeField]
    private GameObject rouletteButton;
    public AnalyticsButton playAnalyticsButton;

    // 現在フォーカスが当たっているステージアイコン
    public StageIcon targetStageIcon;

    private Vector3 pos;

    public BuyDiamondButton lifePointBuyButton;

    // コピーオブジェクトを作成する飛びの値
    public float copyOffsetY;

    // 次のワールドに進むボタン
    public GameObject nextWorldButton;

    // 前のワールドに戻るボタン
    public GameObject prevWorldButton;

    public MessageWindow readyWindow;

    public Heart heart;

    public GameObject treasureWindow;
    public UISprite treasureSprite;
    public UISprite treasureItem;
    public UILabel treasureNum;
    public UISprite treasureCheck;

    [SerializeField]
    private List<GameObject> readyWindowList = new List<GameObject>();

    public GameObject descriptionWindow;
    public UILabel descriptionLabel;
    public UISprite catSprite;

    public GameObject draggablePanel;

    public StageItem jokerDeck;
    public StageItem jokerItem;
    public StageItem timerItem;

    /// <summary>
    /// Total means no item is requested. When checkItemLock runs for the matching type, it toggles
    /// that item once through UseItem and then resets this field to Total.
    /// </summary>
    public static PaddleManager.Type ItemDefaultUseNo = PaddleManager.Type.Total;


	[SerializeField]
    private List<UISprite> readyStars;
    [SerializeField]
    private UILabel stageNumLabel;

    [SerializeField]
    private UILabel itemSelectLabel;
    public UISprite rollSprite;
    public UILabel targetTitle;
    public UILabel targetLabel;

    public GameObject playButton;
    public GameObject playEventButton;
    [SerializeField]
    private Header header;
    public UILabel itemHelpLabel;

    /// <summary>
    /// These static flags outlive the scene. StartDragCamera consumes the flag for the current mode
    /// once, moving the stage number to the first stage without stars. The world-switch methods set
    /// firstFlag back to true.
    /// </summary>
    public static bool firstFlag = true;
    public static bool eventFirstFlag = true;
    public static bool difficultFirstFlag = true;

    public GameObject animeFilter;
    public StageIcon stageIcon;

    public UILabel stageStarNum;

    public GameObject playLock;
    public BoxCollider playLockCollider;
    public UISprite playLockSprite;
    public GameObject playLockAnimeFilter;
    public ParticleSystem playLockParticle;
    /// <summary>
    /// This flag makes sure the unlock tween in UpdatePlayLock starts only once. OpenReadyWindow
    /// clears it whenever it shows the lock again.
    /// </summary>
    private bool playLockAnimeFlag = false;

    public MessageWindow playLockWindow;
    public MessageWindow playLockTextWindow;
    public BuyDiamondWindow diamondItemInfoWindow;

    public UILabel unlockTitleLabel;
    public UISprite unlockBackground;
    public GameObject unlockButtonObject;
    public GameObject unlockBuyObject;
    public GameObject unlockDiamondObject;
    public GameObject unlockStarObject;
    public GameObject unlockTimeObject;
    public GameObject unlockStrokeObject;
    public GameObject unlockFacebookObject;
    public UILabel unlockTimeTitleLabel;
    public UILabel unlockTimeLabel;
    public UILabel unlockDiamondTitleLabel;
    public UILabel unlockDiamondLabel;
    public UILabel unlockStarTitleLabel;
    public UILabel unlockStarLabel;
    public UILabel unlockTicketTitleLabel;
    public UILabel unlockTicketLabel;
    public UILabel unlockFacebookTitleLabel;
    public UILabel unlockFacebookLabel;
    public UILabel unlockStrokeTitleLabel;
    public UILabel unlockStrokeLabel;

    public MessageWindow diamondShopWindow;
    public BoxCollider buyLockStageButton;
    public BoxCollider playButtonCollider;

    /// <summary>
    /// This flag lets the save-data lock timer start at most once for this manager instance. The
    /// timer starts only while the saved timer is still -1 or lower.
    /// </summary>
    private bool playLockTimerflg = false;

    /// <summary>
    /// OpenReadyWindow fills stageMin through needStarNum only when a play lock applies.
    /// UpdatePlayLock and StageUnlockStarButton read whatever values were stored last, which is 0
    /// before any lock has been shown.
    /// </summary>
    private int stageMin = 0;
    private int stageMax = 0;
    private int totalStarNum = 0;
    private int needStarNum = 0;
    /// <summary>
    /// InitPlayLock sets this from unlockstrokeNum and the saved unlockBattle count.
    /// StageUnlockStrokeButton compares it with SaveData battleNum.
    /// </summary>
    private int unlockStrokeTarget = 0;

    /// <summary>
    /// Both flags start false. unlockTimeFlag controls whether UpdatePlayLock formats the countdown
    /// text. unlockFacebookFlag, together with DiamondShop.FacebookFlag, controls whether
    /// InitPlayLock shows the invitation row.
    /// </summary>
    private bool unlockTimeFlag = false;
    private bool unlockFacebookFlag = false;

    /// <summary>
    /// This table is indexed by the saved unlockBattle count. For counts past the end, InitPlayLock
    /// extends it from the last entry.
    /// </summary>
    private int[] unlockstrokeNum = new int[]{
        15,
        50,
        150,
        300,
        450,
        600,
        750,
        900,
        1050,
        1200,
        1350,
        1500,
        1650,
        1800,
        1950,
        2100,
        2250,
        2400,
        2550,
        2700,
        2850,
        3000,
        3150,
        3300,
        3450,
        3600,
        3750,
        3900,
        4150,
        4300,
        4450
    };

    public UILabel bingocard1Label;
    public UILabel bingocard2Label;
    public UILabel bingocard3Label;
    public UILabel bingocard4Label;

	public MessageWindow connectWindow;

	/// <summary>
	/// Awake runs before Start, so the item flags and ReadyActive are already reset when Start
	/// builds the map.
	/// </summary>
	void Awake()
	{
		// 初期化
        if (BannerObject.bannerviewCount <= 0)
        {
            BannerObject.bannerviewCount++;
            BannerObject.controller.Play();
        }
		MainManager.instance.AllSpriteTranslationInit();

        // BGMの再生
        MainManager.instance.SetBGM(MainManager.BgmType.BgmMap);

        // ほんとに初期化
        ReadyActive = false;
        PaddleManager.itemBarrier = false;
        PaddleManager.itemBig = false;
        PaddleManager.itemLazer = false;
	}
	
	// Use this for initialization
	void Start ()
    {
        // Both user-stage flags are cleared here. OpenReadyWindow(UserStage) sets CreateFlag again
        // only when a user stage is chosen.
        NewStageModeManager.CreateFlag = false;
        NewStageModeManager.TryFlag = false;

        // ステージアイコンの初期化
        InitStageIcon();

		// ドラッグパネル初期化
		StartDragCamera();

		InitLife();

        InitNextStageMotion();

        InitStageStarNum();

        // The endless-event flag survives only while the old-map event flag is on. Otherwise every
        // visit to this scene starts with it off.
        if (!StageData.OldMapEventFlag)
        {
            StageData.EndlessEventFlag = false;
        }

        // Entry 2 of the shared reward list decides whether this offer object is shown.
        tapJoyObject.SetActive(DiamondShop.TapjoyAndCARewardList[2].show);

        if (WorldManager.worldMode == WorldManager.Mode.Event1)
        {
            rankingStarSprite.color = Color.green;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            rankingStarSprite.color = Color.magenta;
        }

        // When Difficult stages are free, the heart display is switched to its free state. Play
        // applies the same condition to skip the life requirement.
        if (WorldManager.worldMode == WorldManager.Mode.Difficult && DiamondShop.DifficultStageFree)
        {
            heart.Free();
        }

        InitPlayLock();

		// バトル機能解放
		InitBattle();

        // Only the first Start reads the key as 0. The key is written before the star check, so
        // this block never runs twice.
        if (PlayerPrefs.GetInt(StageCreateFirstKey, 0) == 0)
        {
            PlayerPrefs.SetInt(StageCreateFirstKey, 1);
            if (SaveData.instance.data.stageStars.Count >= 1)
            {
                string title = "";
                string text = "";
                if (MainManager.instance.GetLanguageIsJapanese())
                {
                    title = "ステージ作成とユーザーステージの\nプレイが開放されました！";
                    text = "作成したステージが良い評価を\nもらえるとご褒美がもらえるかも";
                }
                else
                {
                    title = "Create stage and Play User stage mode are unlocked.";
                    text = "If you got good evalustion from created stage, could get reward perhaps.";
                }
                unlockManager.OpenUnlockWindow("bt_create", title, text, 0);
                unlockManager.createArrow.SetActive(true);
            }
        }
	}

    private void SetScoreSuccess(bool result)
    {
        Debug.Log("AAAAAAA5_" + result);
    }

	/// <summary>
	/// UpdatePlayLock runs first. The request branches then read ReadyActive as computed on the
	/// previous frame, because it is recomputed only at the end of this method.
	/// </summary>
	void Update ()
	{
        UpdatePlayLock();

        if (ReadyWindowStartOpen && targetStageIcon != null)
        {
            ReadyWindowStartOpen = false;
            if (!noLifeWindow.noLifeWindow.gameObject.activeSelf && !ReadyActive && !readyWindow.openFlag)
            {
                OpenReadyWindow(targetStageIcon);
            }
        }

        if (BattleWindowOpen)
        {
            BattleWindowOpen = false;
            if (!noLifeWindow.noLifeWindow.gameObject.activeSelf && !ReadyActive)
            {
                battleWindow.Open();
            }
        }

        // A null entry counts as inactive. An empty list leaves ReadyActive false.
        bool flag = false;
        for (int i = 0, max = readyWindowList.Count; i < max; i++)
        {
            if (readyWindowList[i] == null)
            {
                continue;
            }
            if (readyWindowList[i].activeSelf)
            {
                flag = true;
            }
        }
        ReadyActive = flag;
	}

    /// <summary>
    // ステージマップ初期化関数
    /// </summary>
    void InitStageMap()
    {
        StageMapManager.stageSelectManager = this;
        // The new maps are used when catFlag is set or OldMapFlag is off. In that case, Normal
        // mode loads StageMap1 and Difficult mode picks a scene by world number. Other modes load
        // no map in this branch.
        if (MainManager.instance.catFlag || !StageData.OldMapFlag)
        {
            if (WorldManager.worldMode == WorldManager.Mode.Normal)
            {
                // ステージマップ
                Application.LoadLevelAdditive("StageMap1");
            }
            else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
            {
                // The scene number cycles through mapMax scenes. For example, with mapMax 3 and
                // world 4, it computes 4 % 3 + 1 = 2, so StageMapDifficult2 is loaded.
                Application.LoadLevelAdditive("StageMapDifficult" + ((WorldManager.GetWorldNumber() % StageMapManager.CurrentStageMap.mapMax) + 1));
            }
        }
        else
        {
            // ステージマップ
            Application.LoadLevelAdditive("StageMapOld");
        }
    }

    void SetEventMap()
    {
        WorldManager.SetWorld(WorldManager.Mode.Event1);
    }

    void SetNormalMap()
    {
        WorldManager.SetPrevWorld();
    }

    /// <summary>
    // 操作パネルの初期化関数
    /// </summary>
    void StartDragCamera()
    {
        if (WorldManager.worldMode == WorldManager.Mode.Normal)
        {
            if (firstFlag)
            {
                // ワールド毎のステージの最初に持っていく
                WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
                firstFlag = false;
            }
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Event1)
        {
            if (eventFirstFlag)
            {
                // ワールド毎のステージの最初に持っていく
                WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
                eventFirstFlag = false;
            }
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            if (difficultFirstFlag)
            {
                // ワールド毎のステージの最初に持っていく
                WorldManager.SetStageNumber(WorldManager.GetStageStarsCount() + 1);
                difficultFirstFlag = false;
            }
        }
    }

    // カメラが止まった時にWorldManager.stageNumberを
    // 表示しているアイコンの値に設定する関数
    void SetCameraTargetIcon(string index)
    {
        WorldManager.SetStageNumber(int.Parse(index));
    }

    void InitLife()
    {

    }

    public void OpenLifePointBuyWindow()
    {
        lifePointBuyButton.OpenBuyWindow();
    }

    // 1画面分のステージを生成するための初期化
    void InitStageIcon()
    {
        // 通常モードかイベントかはディフィカルトか
        // 現在進行中のモードを判定しステージマップの
        // 作成に必要なPrefabを取得する
        if (WorldManager.worldMode == WorldManager.Mode.Normal)
        {
            StageMapManager.CurrentMode = StageMapManager.Mode.Normal;
        }
        else if (WorldManager.worldMode == WorldManager.Mode.Difficult)
        {
            StageMapManager.CurrentMode = StageMapManager.Mode.Difficult;
        }
        
		// ワールドナンバーが-1だったら現在のステージの位置に自動でもっていく
		// 再生するステージとワールドのナンバー
		// 自動調整した次のステージへ進むボタンとワールドナンバーを再設定
		// ワールドナンバーが0より下に行ってしまった時は強制で-ボタンが消えるようにする
		// 最終ステージに届いたら[→]ボタンが消えるようにする
		// defaultの値をステージマップの値で見立てている
		if (WorldManager.GetWorldNumber() < 0)
		{
			// ワールドは現在のステージのクリアしているワールドにする
			WorldManager.SetWorldNumber(WorldManager.GetStageStarsCount() / StageMapManager.CurrentStageMap.stageMax);
            // When every stage has stars and the count fills pages exactly, the division points
            // one page past the end. For example, 60 of 60 with pages of 20 gives 3, so the number
            // is stepped back to the last page, 2.
            if (WorldManager.GetStageStarsCount() >= WorldManager.GetStageTotal() &&
                WorldManager.GetStageStarsCount() % StageMapManager.CurrentStageMap.stageMax == 0)
            {
                WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() - 1);
            }

		}

		// Values below 0 are clamped to 0, and the previous-world button is hidden on the first
		// page. Nothing in this method turns either button back on.
		if (WorldManager.GetWorldNumber() <= 0)
		{
			WorldManager.SetWorldNumber(0);
			// 前のボタンのゲームオブジェクトが有効だったら無効にする
			if (prevWorldButton.activeSelf == true)
			{
				prevWorldButton.SetActive(false);
			}
		}

		// ステージクリアの呼出し数かワールドのナンバーが増えていったら
		// 次のボタンのゲームオブジェクトが有効だったら無効にする
		if (WorldManager.GetStageStarsCount() < (WorldManager.GetWorldNumber() + 1) * StageMapManager.CurrentStageMap.stageMax ||
		    WorldManager.GetWorldNumber() + 1> (WorldManager.GetStageTotal() - 1) / StageMapManager.CurrentStageMap.stageMax)
		{
			if (nextWorldButton.activeSelf == true)
			{
				nextWorldButton.SetActive(false);
			}
		}

        // This is the number of stages on the current page. For example, a total of 50 with pages
        // of 20 on world 2 leaves 50 % 20 = 10. The value is only used in the log lines below.
        int worldMax = StageMapManager.CurrentStageMap.stageMax;
        if (WorldManager.GetStageTotal() < StageMapManager.CurrentStageMap.stageMax * (WorldManager.GetWorldNumber() + 1))
        {
            worldMax = WorldManager.GetStageTotal() % StageMapManager.CurrentStageMap.stageMax;
			
        }
        UnityEngine.Debug.Log("ステージトータル" + WorldManager.GetStageTotal());
        UnityEngine.Debug.Log("ワールドトータル" + WorldManager.GetStageTotal() / StageMapManager.CurrentStageMap.stageMax);
        UnityEngine.Debug.Log("ワールドナンバー" + WorldManager.GetWorldNumber());
        UnityEngine.Debug.Log("スタートータル" + WorldManager.GetStageStarsCount());
        UnityEngine.Debug.Log("ワールドステージトータル" + worldMax);

		// ステージマップ読み込み
		InitStageMap();
    }

	// 次の世界に行くボタン用関数
	void SetNextWorld()
	{
		if (animeFilter.activeSelf == false)
		{
			animeFilter.SetActive(true);
		}
		// カメラが止まった時にボタンを押せなくする
		Destroy(nextWorldButton.GetComponent<BoxCollider>() as BoxCollider);
		Destroy(prevWorldButton.GetComponent<BoxCollider>() as BoxCollider);
		
		// ワールドに行く
		WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() + 1);
        MainManager.instance.PlaySound(MainManager.SoundType.BookFlip);
	}

	// 前の世界に行くボタン用関数
	void SetPrevWorld()
	{
		if (animeFilter.activeSelf == false)
		{
			animeFilter.SetActive(true);
		}
		// カメラが止まった時にボタンを押せなくする
		Destroy(nextWorldButton.GetComponent<BoxCollider>() as BoxCollider);
		Destroy(prevWorldButton.GetComponent<BoxCollider>() as BoxCollider);
		
		// ワールドに行く
		WorldManager.SetWorldNumber(WorldManager.GetWorldNumber() - 1);

        MainManager.instance.PlaySound(MainManager.SoundType.BookFlip);
	}

    // ディフィカルド
    void SetDifficultWorld()
    {
        if (animeFilter.activeSelf == false)
        {
            animeFilter.SetActive(true);
        }
        // カメラが止まった時にボタンを押せなくする
        Destroy(nextWorldButton.GetComponent<BoxCollider>() as BoxCollider);
        Destroy(prevWorldButton.GetComponent<BoxCollider>() as BoxCollider);

        // ワールドに行く
        if (WorldManager.worldMode == WorldManager.Mode.Normal)
        {
            WorldManager.worldMode = WorldManager.Mode.Difficult;
        }
        else
        {
            WorldManager.worldMode = WorldManager.Mode.Normal;
        }
        firstFlag = true;
    }

    // 週替わり土曜/日曜
    void SetSundayWorld()
    {
        // Unlike SetNextWorld, these mode setters leave the arrow colliders in place and do not
        // change the world number. They only set the mode and firstFlag.
        if (animeFilter.activeSelf == false)
        {
            animeFilter.SetActive(true);
        }
        WorldManager.worldMode = WorldManager.Mode.Saturday_Sunday;
        firstFlag = true;
    }

    // 週替わり月曜
    void SetMondayWorld()
    {
        if (animeFilter.activeSelf == false)
        {
            animeFilter.SetActive(true);
        }
        WorldManager.worldMode = WorldManager.Mode.Monday;
        firstFlag = true;
    }

    // 週替わり火曜
    void SetTuesdayWorld()
    {
        if (animeFilter.activeSelf == false)
        {
            animeFilter.SetActive(true);
        }
        WorldManager.worldMode = WorldManager.Mode.Tuesday;
        firstFlag = true;
    }

    // 週替わり水曜
    void SetWednesdayWorld()
    {
        if (animeFilter.activeSelf == false)
        {
            animeFilter.SetActive(true);
        }
        WorldManager.worldMode = WorldManager.Mode.Wednesday;
        firstFlag = true;
    }

    // 週替わり木曜
    void SetThursdayWorld()
    {
        if (animeFilter.activeSelf == false)
        {
            animeFilter.SetActive(true);
        }
        WorldManager.worldMode = WorldManager.Mode.Thursday;
        firstFlag = true;
    }

    // 週替わり金曜
    void SetFridayWorld()
    {
        if (animeFilter.activeSelf == false)
        {
            animeFilter.SetActive(true);
        }
        WorldManager.worldMode = WorldManager.Mode.Friday;
        firstFlag = true;
    }

    // イベントステージ1
    void SetEvent1World()
    {
        if (animeFilter.activeSelf == false)
        {
            animeFilter.SetActive(true);
        }
        WorldManager.worldMode = WorldManager.Mode.Event1;
        firstFlag = true;
    }

    /// <summary>
    ///レディウィンドを開く関数
    /// </summary>
    public void OpenReadyWindow(StageIcon stageIcon)
    {
        stageIcon.SetStageData();
        readyWindow.openFlag = true;
        int starNum = 0;
        // Stage numbers start at 1, while the star list starts at 0. Stage 5 reads stageStar[4]. A
        // stage beyond the list, or a null list, shows 0 stars.
        int stageNum = WorldManager.GetStageNumber();

        if (stageIcon != null)
        {
            // ★の数が０以下に設定されたら★の表示数を０にする
            List<int> stageStar = WorldManager.GetStageStars();
            if (stageStar != null && stageStar.Count > stageNum - 1)
            {
                starNum = stageStar[stageNum - 1];
            }
            stageNumLabel.text = "STAGE:" + stageNum;
        }
		for (int i = 0, max = readyStars.Count; i < max; i++)
		{
            if (readyStars[i] == null)
            {
                continue;
            }
			if (starNum > i)
			{
				readyStars[i].spriteName = "result_star_1";
                readyStars[i].SetDimensions(100, 100);
			}
            else
            {
                readyStars[i].spriteName = "result_star_2";
                readyStars[i].SetDimensions(100, 100);
            }
		}

		itemSelectLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "アイテムを選ぶ" :  "Choose items";

        // Each item is checked against its unlock stage. Lazer needs 9, Barrier needs 6 and Big
        // needs 3, all in Normal mode only.
        checkItemLock(jokerDeck , 9 ,SaveData.instance.data.lazerItem,  PaddleManager.Type.Lazer);
        checkItemLock(jokerItem , 6, SaveData.instance.data.barrierItem,PaddleManager.Type.Barrier);
        checkItemLock(timerItem , 3, SaveData.instance.data.bigItem,    PaddleManager.Type.Big);

        // The play lock applies only in Normal mode, to stages at or past the saved playLockStage.
        bool playLockFlag = (stageNum >= SaveData.instance.data.playLockStage) && (WorldManager.worldMode == WorldManager.Mode.Normal);
        if (playLockFlag)
        {
            stageMin = SaveData.instance.CheckPlayLockStageMinNum();
            // stageMax is the last stage of the locked range. For example, a minimum of 41 and a
            // count of 20 give stages 41 to 60.
            stageMax = stageMin + SaveData.instance.CheckPlayLockStageMaxNum() - 1;
            totalStarNum = SaveData.instance.CalcPlayLockStageStarNum();
            needStarNum = SaveData.instance.CalcNeedPlayLockStageStarNum();
            // A saved timer of -1 or lower means no countdown has started yet. The timer is set
            // from GetPlayLockTime and saved right away, so the countdown persists.
            if ((SaveData.instance.data.playLockTimer <= -1f) && !playLockTimerflg)
            {
                SaveData.instance.data.playLockTimer = SaveData.instance.GetPlayLockTime();
                playLockTimerflg = true;
                SaveData.instance.Save();
            }
        }
        playLock.gameObject.SetActive(playLockFlag);
        // UpdatePlayLock reads this save-data flag every frame to choose between the buy-lock
        // collider and the play collider.
        SaveData.instance.playLockFlag = playLockFlag;

        if (playLockFlag)
        {
            // The unlock tween shrinks this sprite to zero and spins it. Restoring its scale and
            // rotation here makes the lock visible again on a later open.
            playLockSprite.gameObject.transform.localScale = Vector3.one;
            playLockSprite.gameObject.transform.localEulerAngles = Vector3.zero;
            playLockAnimeFlag = false;
        }

        // The treasure panel is shown only for treasure stages that are not cat stages. The check
        // mark appears once the stage has at least one star.
        if (stageIcon && stageIcon.treasureFlag)
        {
            if (!stageIcon.catFlag)
            {
                treasureWindow.SetActive(true);

                BuyDiamondWindow.SetSpriteName(treasureItem, stageIcon.treasureCategory, 1);

                treasureNum.text = "x" + stageIcon.treasureNum;

            }
            else
            {
                treasureWindow.SetActive(false);
            }

            if (starNum > 0)
            {
                treasureCheck.gameObject.SetActive(true);
            }
            else
            {
                treasureCheck.gameObject.SetActive(false);
            }
        }
        else
        {
            treasureWindow.SetActive(false);
        }
		
    }

    /// <summary>
    ///パーティクルが終わった後に起動するレディウィンドを開く関数
    /// </summary>
    public void OpenReadyWindow()
	{
		
		readyWindow.openFlag = true;
        int starNum = 0;
        int stageNum = WorldManager.GetStageNumber();

        stageNumLabel.text = "STAGE";

        for (int i = 0, max = readyStars.Count; i < max; i++)
        {
            if (readyStars[i] == null)
            {
                continue;
            }
            if (starNum > i)
            {
                readyStars[i].spriteName = "result_star_1";
                readyStars[i].SetDimensions(100, 100);
            }
            else
            {
                readyStars[i].spriteName = "result_star_2";
                readyStars[i].SetDimensions(100, 100);
            }
        }
        
        itemSelectLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "アイテムを選ぶ" : "Choose items";

        checkItemLock(jokerDeck, 9, SaveData.instance.data.lazerItem, PaddleManager.Type.Lazer);
        checkItemLock(jokerItem, 6, SaveData.instance.data.barrierItem, PaddleManager.Type.Barrier);
        checkItemLock(timerItem, 3, SaveData.instance.data.bigItem, PaddleManager.Type.Big);

        // The stage number comes from WorldManager, so the same play-lock rule applies as in the
        // icon overload.
        bool playLockFlag = (stageNum >= SaveData.instance.data.playLockStage) && (WorldManager.worldMode == WorldManager.Mode.Normal);
        if (playLockFlag)
        {
            stageMin = SaveData.instance.CheckPlayLockStageMinNum();
            stageMax = stageMin + SaveData.instance.CheckPlayLockStageMaxNum() - 1;
            totalStarNum = SaveData.instance.CalcPlayLockStageStarNum();
            needStarNum = SaveData.instance.CalcNeedPlayLockStageStarNum();
            if ((SaveData.instance.data.playLockTimer <= -1f) && !playLockTimerflg)
            {
                SaveData.instance.data.playLockTimer = SaveData.instance.GetPlayLockTime();
                playLockTimerflg = true;
                SaveData.instance.Save();
            }
        }
        playLock.gameObject.SetActive(playLockFlag);
        SaveData.instance.playLockFlag = playLockFlag;

        if (playLockFlag)
        {
            playLockSprite.gameObject.transform.localScale = Vector3.one;
            playLockSprite.gameObject.transform.localEulerAngles = Vector3.zero;
            playLockAnimeFlag = false;
        }

        if (stageIcon && stageIcon.treasureFlag)
        {
            if (!stageIcon.catFlag)
            {
                treasureWindow.SetActive(true);

                BuyDiamondWindow.SetSpriteName(treasureItem, stageIcon.treasureCategory, 1);

                treasureNum.text = "x" + stageIcon.treasureNum;

            }
            else
            {
                treasureWindow.SetActive(false);
            }

            if (starNum > 0)
            {
                treasureCheck.gameObject.SetActive(true);
            }
            else
            {
                treasureCheck.gameObject.SetActive(false);
            }
        }
        else
        {
            treasureWindow.SetActive(false);
        }
	}

    /// <summary>
    /// This overload prepares a user-created stage. A null stage returns before any window state
    /// changes. The play lock is not checked, and the treasure panel is always hidden.
    /// </summary>
    public void OpenReadyWindow(UserStage userStage)
    {
        if (userStage == null)
        {
            return;
        }
        readyWindow.openFlag = true;
        int starNum = 0;
        int stageNum = userStage.id;
        if (userStage != null)
        {
            // Setting CreateFlag marks the next play as a user stage. CloseReadyWindow and Start
            // clear it again.
            NewStageModeManager.CreateFlag = true;
            NewStageModeManager.ProducerName = userStage.userName;
            NewStageModeManager.Psid = userStage.id.ToString();
            // The earned stars come from the stored Tbl_Stage record for this id. Without a
            // record, 0 stars are shown.
            Tbl_Stage tbl = SaveData.instance.oRMAccess.LoadStageCreate(stageNum);
            StageData.SetCreateStageData(userStage.data);
            if (tbl != null)
            {
                starNum = tbl.Stage_Data;
            }
            else
            {
                starNum = 0;
            }
            stageNumLabel.text = "CREATE:" + userStage.userName;
        }
        for (int i = 0, max = readyStars.Count; i < max; i++)
        {
            if (readyStars[i] == null)
            {
                continue;
            }
            if (starNum > i)
            {
                readyStars[i].spriteName = "result_star_1";
                readyStars[i].SetDimensions(100, 100);
            }
            else
            {
                readyStars[i].spriteName = "result_star_2";
                readyStars[i].SetDimensions(100, 100);
            }
        }

        itemSelectLabel.text = MainManager.instance.GetLanguageIsJapanese() ? "アイテムを選ぶ" : "Choose items";

        checkItemLock(jokerDeck, 9, SaveData.instance.data.lazerItem, PaddleManager.Type.Lazer);
        checkItemLock(jokerItem, 6, SaveData.instance.data.barrierItem, PaddleManager.Type.Barrier);
        checkItemLock(timerItem, 3, SaveData.instance.data.bigItem, PaddleManager.Type.Big);

        treasureWindow.SetActive(false);
    }

    /// <summary>
    /// Only the user-stage flag is cleared here. The map-stage fields set by the other overloads
    /// stay as they are.
    /// </summary>
    public void CloseReadyWindow()
    {
        NewStageModeManager.CreateFlag = false;
    }

    /// <summary>
    /// A stage starts when the player has a life (chancePoint above 0) or Difficult stages are
    /// free. Otherwise the life purchase window may open instead.
    /// </summary>
    void Play()
    {
        bool getFreeHeartFlag = false;
        if ((WorldManager.worldMode == WorldManager.Mode.Difficult ||
            WorldManager.worldMode == WorldManager.Mode.Difficult)
            && DiamondShop.DifficultStageFree)
        {
            getFreeHeartFlag = true;
        }

        if (SaveData.instance.data.chancePoint > 0 || getFreeHeartFlag)
        {
            if (StageData.EndlessEventFlag)
            {
                // The heart animation receives this object and the method name PlayStage, the
                // handler that loads the NewStage scene.
                heart.PlayAnimation(gameObject, "PlayStage", playButton, getFreeHeartFlag);
            }
            else
            {
                heart.PlayAnimation(gameObject, "PlayStage", playButton, getFreeHeartFlag);
            }
            readyWindow.endMyFillter.SetActive(true);
            animeFilter.SetActive(true);

            // An item that is checked but has no stock was only reserved in diamondDummy by
            // UseItem. Its price is now taken from diamondPoint, and the purchase is recorded
            // through BuySccessItem.
            if (jokerDeck.checkSprite.gameObject.activeSelf && SaveData.instance.data.lazerItem <= 0)
            {
                SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(jokerDeck.buyButton.itemType);
                jokerDeck.buyButton.BuySccessItem();
            }
            if (jokerItem.checkSprite.gameObject.activeSelf && SaveData.instance.data.barrierItem <= 0)
            {
                SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(jokerItem.buyButton.itemType);
                jokerItem.buyButton.BuySccessItem();
            }
            if (timerItem.checkSprite.gameObject.activeSelf && SaveData.instance.data.bigItem <= 0)
            {
                SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(timerItem.buyButton.itemType);
                timerItem.buyButton.BuySccessItem();
            }
            // The reserved cost has now been charged, so the header's pending diamond values are
            // reset to 0.
            header.diamondDummy = 0;
            header.diamondDummyNow = 0;

            jokerDeck.update = false;
            jokerItem.update = false;
            timerItem.update = false;
        }
        else // 無料ハート(エンドレスイベント)ポイントがないかつ、ライフが足りなかったら、ライフ購入ボタンを生かす
            if (lifePointBuyButton.gameObject.activeInHierarchy)
            {
                lifePointBuyButton.OpenBuyWindow();
            }
    }

    /// <summary>
    /// When StageEventFlag is set, the event is logged and the event world is selected. Otherwise
    /// the time-attack path sets EndlessEventFlag and opens the numberless ready window.
    /// </summary>
    void PlayEndlessEvent()
    {
        if (StageEventFlag)
        {
            playAnalyticsButton.label = "StageSelect_EventMap";
            AnalyticsManager.SendEvent(playAnalyticsButton.category, playAnalyticsButton.action, playAnalyticsButton.label);
            SetEventMap();
        }
        else
        {
            playAnalyticsButton.label = "StageSelect_TimeAttackEvent";
            StageData.EndlessEventFlag = true;
            OpenReadyWindow();
        }
    }

    void PlayStage()
    {
        SceneManager2.instance.Load("NewStage");
    }

    /// <summary>
    /// itemName is matched against the names of enum values 0 to 2. A name that matches none of
    /// them keeps itemNo at 0.
    /// </summary>
    void UseItem(string itemName)
    {
        int itemNo = 0;
        int itemNum = 0;
        StageItem stageItem = null;
        for (int i = 0; i < 3; i++)
        {
            if (((PaddleManager.Type)i).ToString() == itemName)
            {
                itemNo = i;
                break;
            }
        }

        // ステージによってアイテムを欲しい数持っている分だけ使う機能
        switch ((PaddleManager.Type)itemNo)
        {
        case PaddleManager.Type.Barrier:
                // In Normal mode, each item is refused until the starred-stage count plus one
                // reaches its unlock stage. For example, Barrier with 4 starred stages gives 5 <
                // 6, so the method returns.
                if ((SaveData.instance.data.stageStars.Count + 1 < 6) && WorldManager.worldMode == WorldManager.Mode.Normal)
                {
                    return;
                }
            itemNum = SaveData.instance.data.barrierItem;
            stageItem = jokerItem;
            break;
        case PaddleManager.Type.Lazer:
                if ((SaveData.instance.data.stageStars.Count + 1 < 9) && WorldManager.worldMode == WorldManager.Mode.Normal)
                {
                    return;
                }
            itemNum = SaveData.instance.data.lazerItem;
            stageItem = jokerDeck;
            break;
        case PaddleManager.Type.Big:
                if ((SaveData.instance.data.stageStars.Count + 1 < 3) && WorldManager.worldMode == WorldManager.Mode.Normal)
                {
                    return;
                }
            itemNum = SaveData.instance.data.bigItem;
            stageItem = timerItem;
            break;

        }

        // Only enum values with a case above set stageItem. Any other value returns here without
        // changes.
        if (stageItem == null)
        {
            return;
        }

        int cost = BuyDiamondButton.GetPriceButton(stageItem.buyButton.itemType);

        itemHelpLabel.text = BuyDiamondButton.GetDescriptionTextNonNewLine(stageItem.buyButton.itemType);

        // A toggle is allowed when the item is in stock, when the unreserved diamonds cover the
        // cost, or when the item is already checked. The last case means unchecking is always
        // possible.
        if (itemNum > 0 ||
			(SaveData.instance.data.diamondPoint - header.diamondDummy) >= cost ||
			stageItem.checkSprite.gameObject.activeSelf)
        {
        	stageItem.checkSprite.gameObject.SetActive(PaddleManager.SetItem((PaddleManager.Type)itemNo));
            // Without stock, the toggle reserves or releases the cost in diamondDummy. For
            // example, with 30 diamonds, 10 reserved and a cost of 15: 20 ≥ 15, so checking raises
            // the reserve to 25.
            if (itemNum <= 0)
            {
                if (stageItem.checkSprite.gameObject.activeSelf)
                {
                    header.diamondDummy += cost;
                }
                else
                {
                    header.diamondDummy -= cost;
                }
            }
		}
        else
        {
            diamondShopWindow.openFlag = true;
        }
	}

	/// <summary>
	/// This only turns on the filter when the next stage is opened automatically.
	/// SetNextStageReadyWindow turns the filter off again before opening the window.
	/// </summary>
	void InitNextStageMotion()
	{
		// 次のステージ自動でクリアした時
		if (StageMapManager.autoNextStageOpen == false)
		{
            return;
		}
		// オンにしたフィルターをアレする
		// オンになっているか確認
		if (animeFilter.activeSelf == false)
		{
			animeFilter.SetActive(true);
		}
	}

    /// <summary>
    /// The order matters. Unlock notices are checked before the ready window is filled, and the
    /// window uses the stageIcon field.
    /// </summary>
    void SetNextStageReadyWindow()
    {
        // フィルターを消す
        if (animeFilter.activeSelf == true)
        {
            animeFilter.SetActive(false);
        }

        // アンロック機能チェック
        unlockManager.CheckUnlockItem();

        // レディーウィンドウを開く
        OpenReadyWindow(stageIcon);
    }

    void InitStageStarNum()
    {
        stageStarNum.text = WorldManager.getStageStarsNum().ToString();
    }

    /// <summary>
    /// This sets the battle-count target for the stroke unlock and lays out the unlock panel.
    /// </summary>
    void InitPlayLock()
    {
        if (SaveData.instance.data.unlockBattle < unlockstrokeNum.Length)
        {
            unlockStrokeTarget = unlockstrokeNum[SaveData.instance.data.unlockBattle];
        }
        else
        {
            // Past the end of the table, each extra unlock adds 50000 to the last entry. For
            // example, with 31 entries and unlockBattle 31, the target is 4450 + 50000 × 1 =
            // 54450.
            unlockStrokeTarget = unlockstrokeNum[unlockstrokeNum.Length - 1] + 50000 * (SaveData.instance.data.unlockBattle - unlockstrokeNum.Length + 1);
        }

        if (unlockFacebookFlag && DiamondShop.FacebookFlag)
        {
            unlockFacebookObject.SetActive(true);
        }
        else
        {
            // Without the invitation row, the diamond, star and battle rows are placed at fixed
            // heights of 125, -15 and -155.
            unlockDiamondObject.transform.localPosition = new Vector3(0f, 125f, 0f);
            unlockStarObject.transform.localPosition = new Vector3(0f, -15f, 0f);
            unlockStrokeObject.transform.localPosition = new Vector3(0f, -155f, 0f);
            unlockFacebookObject.SetActive(false);
        }
    }

    /// <summary>
    /// While the lock window is open, all unlock labels are rewritten every frame, so the countdown
    /// and counts stay current.
    /// </summary>
    void UpdatePlayLock()
    {
        if (playLockWindow.openFlag)
        {
            float second = 0f;
            string timeStr = string.Empty;
            if (unlockTimeFlag)
            {
                second = SaveData.instance.data.playLockTimer;
                if (second < 0f)
                {
                    second = 0f;
                }
                // The countdown is formatted as hh:mm:ss, and negative values are shown as zero.
                // For example, 3725 seconds become 01:02:05.
                timeStr = ((int)(second / 60/ 60) % 60).ToString("00") + ":" + ((int)(second / 60) % 60).ToString("00") + ":" + ((int)second % 60).ToString("00");
            }
            if (MainManager.instance.GetLanguageIsJapanese())
            {
                unlockTitleLabel.text = "ステージをアンロック！";
                unlockTimeTitleLabel.text = "時間でアンロック";
                unlockTimeLabel.text = timeStr;
                unlockDiamondTitleLabel.text = "宝石でアンロック";
                unlockDiamondLabel.text = "x" + 10;
                unlockStarTitleLabel.text = "ステージ" + stageMin + "～" + stageMax + "の★の数";
                unlockStarLabel.text = totalStarNum + "/" + needStarNum;
                unlockTicketTitleLabel.text = "チケットでアンロック";
                unlockTicketLabel.text = "￥99";
                unlockFacebookTitleLabel.text = "友達招待でアンロック";
                unlockFacebookLabel.text = "友達招待";
                unlockStrokeTitleLabel.text = "ポーカーで遊んでアンロック";
                unlockStrokeLabel.text = SaveData.instance.data.battleNum + "/\n" + unlockStrokeTarget;
            }
            else
            {
                unlockTitleLabel.text = "Stage unlock！";
                unlockTimeTitleLabel.text = "Unlock time";
                unlockTimeLabel.text = timeStr;
                unlockDiamondTitleLabel.text = "Unlock Jewel";
                unlockDiamondLabel.text = "x" + 10;
                unlockStarTitleLabel.text = "Unlock stars";
                unlockStarTitleLabel.text ="Stage" + stageMin + "～" + stageMax + " total star";
                unlockStarLabel.text = totalStarNum + "/" + needStarNum;
                unlockTicketTitleLabel.text = "Unlock ticket";
                unlockTicketLabel.text = "＄0.99";
                unlockFacebookTitleLabel.text = "Unlock invitation";
                unlockFacebookLabel.text = "Invitation";
                unlockStrokeTitleLabel.text = "Unlock total times Poker";
                unlockStrokeLabel.text = SaveData.instance.data.battleNum + "/\n" + unlockStrokeTarget;
            }
        }
        // The lock opens once playUnlockFlag is set and the timer is at 0 or below. If the lock
        // window is still showing, it and the shop windows are closed first, and the animation
        // waits for a later frame.
        if (SaveData.instance.playUnlockFlag && SaveData.instance.data.playLockTimer <= 0f)
        {
            // プレイロックを解除する
            playLockCollider.enabled = false;
            playLockAnimeFilter.gameObject.SetActive(true);
            if (playLockWindow.window.activeSelf)
            {
                if (playLockWindow.openFlag)
                {
                    playLockWindow.openFlag = false;
                }
                diamondItemInfoWindow.Close();
                diamondShopWindow.Close();
            }
            else if (!playLockAnimeFlag)
            {
                playLockAnimeFlag = true;
                MainManager.instance.PlaySound(MainManager.SoundType.StageLockOpen);
                // The lock shrinks to zero over 1 s with a bounce and turns 720° in 0.9 s. On
                // completion, iTween calls PlayLockTweenEnd by name on this object.
                iTween.ScaleTo(playLockSprite.gameObject, iTween.Hash("scale", Vector3.zero, "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInBounce, "oncompletetarget", gameObject, "oncomplete", "PlayLockTweenEnd"));
                iTween.RotateTo(playLockSprite.gameObject, iTween.Hash("z", 720, "time", 0.9f));
            }
        }
        else
        {
            playLockCollider.enabled = true;
            playLockAnimeFilter.gameObject.SetActive(false);
        }
        // These two colliders are always opposite, so the stage can be either bought out of the
        // lock or played, never both.
        buyLockStageButton.enabled = SaveData.instance.playLockFlag;
        playButtonCollider.enabled = !SaveData.instance.playLockFlag;
    }

    /// <summary>
    /// Both save-data flags are cleared here, so the unlock branch in UpdatePlayLock stops running
    /// on later frames.
    /// </summary>
    void PlayLockTweenEnd()
    {
        playLock.gameObject.SetActive(false);
        SaveData.instance.playLockFlag = false;
        SaveData.instance.playUnlockFlag = false;
        playLockParticle.Play();
    }

    void StageUnlockStarButton()
    {

        // This compares the values stored by the last OpenReadyWindow. If too few stars are
        // earned, a message is shown instead.
        if (totalStarNum >= needStarNum)
        {
            SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Star);
        }
        else
        {
            playLockTextWindow.text = MainManager.instance.GetLanguageIsJapanese() ? "★が足りないよ！" : "Short of star";
            playLockTextWindow.Open();
        }
    }

    void StageUnlockStrokeButton()
    {
        // The battle count in save data must reach the target computed in InitPlayLock.
        if (SaveData.instance.data.battleNum >= unlockStrokeTarget)
        {
            SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Stroke);
        }
        else
        {
            playLockTextWindow.text = MainManager.instance.GetLanguageIsJapanese() ? "ポーカー回数が足りないよ！" : "Short of Battle";
            playLockTextWindow.Open();
        }
    }

    void StageUnlockTimeButton()
    {
        // The unlock is allowed once the countdown has reached 0 or below. Until then, a wait
        // message is shown.
        if (SaveData.instance.data.playLockTimer <= 0f)
        {
            SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Time);
        }
        else
        {
            playLockTextWindow.text = MainManager.instance.GetLanguageIsJapanese() ? "もう少し待ってね！" : "Please wait";
            playLockTextWindow.Open();
        }
    }

    void StageUnlockDiamondButton()
    {
        // The price is a fixed 10 diamonds, the same as the "x10" label. It is taken before
        // AddPlayLockStage, and a shortfall opens the shop instead.
        if (SaveData.instance.data.diamondPoint >= 10)
        {
            SaveData.instance.data.diamondPoint -= 10;
            SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Diamond);
        }
        else
        {
            diamondShopWindow.openFlag = true;
        }
    }

    void StageUnlockFacebookButton()
    {
   	 
    }

    #region ポーカー機能

    /// <summary>
    // ポーカー機能初期化関数
    /// </summary>
    public void InitBattle()
    {
    }

    /// <summary>
    // ポーカー起動の関数
    /// </summary>
    public void PlayBattle(string no)
    {
        // The button passes its number as text. A non-numeric value makes int.Parse throw a
        // FormatException.
        int bNo = int.Parse(no);

        // Values 1 to 4 set the lowest price to 1, 10, 100 or 1000. Any other number keeps the
        // previous lowestprice, and the VideoPoker scene is still loaded.
        switch (bNo)
        {
        case 1:
            VideoPokerManager.lowestprice = 1;
            break;
        case 2:
            VideoPokerManager.lowestprice = 10;
            break;
        case 3:
            VideoPokerManager.lowestprice = 100;
            break;
        case 4:
            VideoPokerManager.lowestprice = 1000;
            break;
        }
        SceneManager2.instance.Load("VideoPoker");
    }

    public void SceneBattle()
    {
        SceneManager2.instance.Load("Battle");
    }

    public void OpenBattle()
    {
        battleWindow.Open();
    }

    #endregion

    #region その他便利関数

    private string GetClearCondition(int clearId)
    {
        // Clear ids 1 to 10 map to poker hands in the current language. Any other id returns
        // "no_pair", which is the same in both languages.
        switch (clearId)
        {
        // ファイブカード
        case 10:
            return MainManager.instance.GetLanguageIsJapanese() ? "ファイブカードを揃える" : "Align the Five of a kind";
        // ロイヤルストレートフラッシュ
        case 9:
            return MainManager.instance.GetLanguageIsJapanese() ? "ロイヤルストレートフラッシュを揃える" : "Align the Royal Flush";
        // ストレートフラッシュ
        case 8:
            return MainManager.instance.GetLanguageIsJapanese() ? "ストレートフラッシュを揃える" : "Align the Straight Flush";
        // フォーカード
        case 7:
            return MainManager.instance.GetLanguageIsJapanese() ? "フォーカードを揃える" : "Align the Four of a kind";
        // フルハウス
        case 6:
            return MainManager.instance.GetLanguageIsJapanese() ? "フルハウスを揃える" : "Align the Full House";
        // フラッシュ
        case 5:
            return MainManager.instance.GetLanguageIsJapanese() ? "フラッシュを揃える" : "Align the Flush";
        // ストレート
        case 4:
            return MainManager.instance.GetLanguageIsJapanese() ? "ストレートを揃える" : "Align the Straight";
        // スリーカード
        case 3:
            return MainManager.instance.GetLanguageIsJapanese() ? "スリーカードを揃える" : "Align the Three of a kind";
        // ツーペア
        case 2:
            return MainManager.instance.GetLanguageIsJapanese() ? "ツーペアを揃える" : "Align the Two pair";
        // ワンペア
        case 1:
            return MainManager.instance.GetLanguageIsJapanese() ? "ワンペアを揃える" : "Align the One pair";
        default:
            return "no_pair";
        }

    }

    #endregion

    /// <summary>
    /// This shows an item as usable or locked on the ready window and then applies any pending
    /// ItemDefaultUseNo request.
    /// </summary>
    void checkItemLock(StageItem stageItem,int unlockStageNum, int itemNum , PaddleManager.Type itemNo)
    {
        // ステージの星の獲得数が指定の開放数に達している || 通常ワールド以外の場合
        if (SaveData.instance.data.stageStars.Count + 1 >= unlockStageNum || WorldManager.worldMode != WorldManager.Mode.Normal)
        {
            stageItem.numLabel.text = "x" + itemNum;
            stageItem.itemSprite.alpha = 256f;
            if (stageItem.lockSprite.gameObject.activeSelf)
            {
                stageItem.lockSprite.gameObject.SetActive(false);
            }

            // With stock on hand, the check mark is left as it is. Without stock, the mark is
            // removed, so the item must be chosen again.
            if (itemNum > 0)
            {
            }
            else if (stageItem.checkSprite.gameObject.activeSelf)
            {
                stageItem.checkSprite.gameObject.SetActive(false);
            }         
        }
        else
        {
            // A locked item shows a blank count, a faded sprite at 0.3 alpha and the lock icon,
            // and its check mark is cleared.
            stageItem.numLabel.text = " ";
            stageItem.itemSprite.alpha = 0.3f;
            if (!stageItem.lockSprite.gameObject.activeSelf)
            {
                stageItem.lockSprite.gameObject.SetActive(true);
            }
            if (stageItem.checkSprite.gameObject.activeSelf)
            {
                stageItem.checkSprite.gameObject.SetActive(false);
            }
        }

        // This runs after the lock state is set, so UseItem sees the current check mark. Resetting
        // the request to Total keeps it from toggling again on the next open.
        if (ItemDefaultUseNo == itemNo)
        {
            UseItem(ItemDefaultUseNo.ToString());
            ItemDefaultUseNo = PaddleManager.Type.Total;
        }
    }
}
