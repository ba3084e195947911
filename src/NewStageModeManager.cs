/*
 * Runs one stage scene for a ball-and-paddle game through a per-frame state machine on the static
 * gameMode. A failed End state goes to Miss while zanki is above 1, then to a paid continue or a
 * result. A clear goes to Result, where the remaining life sprites are turned into score bonuses
 * before Clear. Clear and GameOver open a result window, send a history record and save stars;
 * CloseLevelUpAnime or the window's openFinish then calls ShowAd, which ends in AllEnd to show the
 * follow-up windows. The static TryFlag and CreateFlag switch labels, windows, endpoints and
 * saving between test play, created stages and normal stages. Before play, item selection reserves
 * diamonds in diamondDummy until BuyItem spends them.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;
using Cross.Android.Ad;

public class NewStageModeManager : MonoBehaviour
{
    #region contstant
    /// <summary>
    /// Static, so it outlives this scene. SaveStarData sets it on the first clear of any stage but
    /// the last, and Retry, StageBack and ChallengeButton consume it by playing the next-stage map
    /// motion and resetting it.
    /// </summary>
    private static bool firstClearFlag = false;
    public UILabel resultLabel;
    public UILabel resultLabel2;
    float curve = 0;
    bool gameresult = false;
    private bool gameOverFlg = false;
    public GameObject backGround;
    public UISprite filter;
    public LevelUpManager levelUpManager;
    public LevelMeter levelMeter;
    public bool colerEraizer = false;
    public bool deleteOne = false;
    public MessageWindow messageWindow;
    public int addNum = 0;
    public int point = 0;
    private float speed = 10;
    public int maxball = 1;
    /// <summary>
    /// Awake overwrites this with 3. Update shows both life sprites at 3, one at 2 and none below,
    /// and Miss takes one away each time.
    /// </summary>
    public int zanki = 1;
    public int clearMath = 0;
    public int addball = 0;
    public int drawball = 0;
    public string colerEraizerKey = "colerEraizerNum";
    public string deleteOneKey = "DeleteOneNum";
    /// <summary>
    /// Static, so it keeps its value across scene loads; Awake puts it back to Init for each new
    /// scene.
    /// </summary>
    public static GameMode gameMode = GameMode.Init;
    private GameMode initMode;
    public int bet = 50;
    public int getpoint = 0;
    public UILabel stageLabel;
    public UILabel stageLabel2;
    public UILabel stageNoLabel; 
    private ORMAccess refORMAccess;
    private List<Tbl_Stage> listStage;
    public ResultWindow resultWindow;
    public ResultWindow createResultWindow;
    public MessageWindow stagedataWindow;
    public MessageWindow likeWindow;
    public MessageWindow starGiftWindow;
    public UILabel starGiftMessageLabel;
    private int stageNo = 0;
    public UILabel miss;
    public UISprite life1;
    public UISprite life2;
    public ParticleSystem lifeParticle;
    public UISprite metar1;
    public UISprite metar2;
    public UISprite star2;
    public UISprite star3;

    public enum GameMode
    {
        Init,
        Game,
        Clear,
        Result,
        GameOver,
        Miss,
        Stop,
        End,                    // クリア演出待ち
        Ready,
        Set,
    }

    /// <summary>
    /// TryFlag is tested before CreateFlag in Start, GameClear and AllEnd, so it wins if both are
    /// set.
    /// </summary>
    public static bool TryFlag = false;
    public static bool CreateFlag = false;
    public static string Psid;
    public static string ProducerName;

    public GameObject giftStarObj;
    /// <summary>
    /// Static and carried into the next scene: ChallengeButton sets it, and Start keeps it only on
    /// stage StarGiftStageNumber + 1 in normal mode.
    /// </summary>
    public static bool StarGiftFlag = false;
    public bool StarGiftOpenFlag = false;
    public static int StarGiftStageNumber = 0;
    /// <summary>
    /// Score thresholds for two and three stars, parsed from StageData in Start and used by
    /// StarCheck and the meters.
    /// </summary>
    private int star2Score = 0;
    private int star3Score = 0;
    private float playTime = 0.0f;
    public int restTouchTotal = 0;
    private float restTouchValue = 0.0f;
    public float gametimer = 0.0f;
    public bool clearCondition = false;
    public List<CallMethod> clearCallMethodList = new List<CallMethod>();
    public MessageWindow diamondWindow;
    public PaddleManager paddleManager;
    private int continueCount = 0;
    public Score score;
    [HideInInspector]
    public bool resultFlag = false;
    /// <summary>
    /// Stars already saved for this stage before the clear; EndLevelUpAnime adds starTotal minus
    /// this to the level meter.
    /// </summary>
    public int prevStarTotal = 0;
    private int starTotal = 0;
    public UILabel getCoinLabel;
    /// <summary>
    /// Once set, Retry and RetrySameStage return at once, so a second tap cannot start a second
    /// scene load.
    /// </summary>
    private bool retryFlag;
    public BuyDiamondButton lifeBuyButton;
    public TouchMessage createResultWindowBackButton;
    /// <summary>
    /// GameChaeck runs every frame in Result mode; this makes ScorePlusAnimation start only once.
    /// </summary>
    private bool animationflag = false;
    public GameObject AnimationObject1;
    public GameObject AnimationObject2;
    public MessageWindow continueWindow;
    public StarManager starManager;
    public StarManager createStarManager;
    private bool newCat = false;
    /// <summary>
    /// Set by CloseLevelUpAnime; until then LastStageCheck does nothing.
    /// </summary>
    private bool endFlag =false;
    public MessageWindow lastStageClearWindow;
    public GameObject obj;
    public List<GameObject> resultEndButtonList = new List<GameObject>();
    #endregion

    #region serialize
    [SerializeField]
    private Cross.Android.Ad.AdController adResultInterstitial;
    #endregion
    /// <summary>
    /// Stage numbers are 1-based and stageStarsCount is the number of stages with saved stars. With
    /// stageNumber 5 and a count of 7 it returns the entry at index 4; with stageNumber 8 and the
    /// same count it returns 0, since that stage has no saved stars.
    /// </summary>
    private int GetPrevStarTotal(int stageNumber, int stageStarsCount)
    {
        return stageNumber <= stageStarsCount ? WorldManager.GetStageStars()[stageNumber - 1] : 0;
    }

    private void UpdateTimer()
    {
        playTime += Time.deltaTime;
    }

    public float restTouch
    {
        get
        {
            return restTouchValue;
        }

        set
        {
            restTouchValue = value;
        }
    }

    private void UpdateRestTouch()
    {
    }

    private void RestTouchDecrement()
    {
        --restTouch;
    }

    /// <summary>
    /// Closes one open banner, resets the mode, and takes one chancePoint unless in test play.
    /// GameClear gives that point back on a first clear.
    /// </summary>
    private void Awake()
    {
        zanki = 3;

        // The banner counter is decremented before Close, so one Awake closes at most one banner.
        if (0 < BannerObject.bannerviewCount)
        {
            BannerObject.bannerviewCount--;
            BannerObject.controller.Close();
        }
        gameMode = GameMode.Init;

		MainManager.instance.AllSpriteTranslationInit ();

        if (!TryFlag)
        {
            --SaveData.instance.data.chancePoint;
        }
        // TryFlagを確認してライフ消費量を変更

        
        InitAnalytics();
        InitSocial();
        InitAd();
    }

    /// <summary>
    /// Captures stageNo before GameClear can advance WorldManager's stage number; RetrySameStage
    /// and LastStageCheck rely on this earlier value.
    /// </summary>
    private void Start ()
    {
        stageNo = WorldManager.GetStageNumber();
        if (TryFlag)
        {
            stageNoLabel.text = "Test";
            stageLabel2.text = "Test";
        }
        else if (CreateFlag)
        {
            stageNoLabel.text = ProducerName;
            stageLabel2.text = ProducerName;
        }
        else
        {
            stageNoLabel.text = "STAGE" + stageNo;
            stageLabel.text = "STAGE" + stageNo;
        }
        Ball.combo = 0;

		// BGM
		MainManager.instance.SetBGM (MainManager.BgmType.BgmNewGame);

        // int.Parse throws on a non-numeric entry. The row index is the 1-based stage number minus
        // 1.
        star2Score = int.Parse(StageData.Get(WorldManager.GetStageNumber() - 1, StageData.DataOffset.TwoStarScore));
        star3Score = int.Parse(StageData.Get(WorldManager.GetStageNumber() - 1, StageData.DataOffset.ThreeStarScore));

        //広告
        adResultInterstitial.Load();

        // The gift star shows only in normal mode on the stage right after StarGiftStageNumber.
        // Entering any other stage clears StarGiftFlag, so the gift offer lapses.
        if (giftStarObj != null && StarGiftFlag)
        {
            if (!TryFlag && !CreateFlag && StarGiftStageNumber + 1 == stageNo)
            {
                giftStarObj.SetActive(true);
            }
            else
            {
                StarGiftFlag = false;
            }
        }
        InitItem();
    }

    /// <summary>
    /// Order per frame: play timer, state machine, life sprites, star meters, diamond label, then
    /// the item panel.
    /// </summary>
    private void Update()
    {
        UpdateTimer();
        UpdateGame();

        // Limited to Init and Game, so in later modes the life sprites keep the state that
        // ScorePlusAnimation and the AnimationEnd handlers give them.
        if (gameMode == GameMode.Init || gameMode == GameMode.Game)
        {
            if (zanki == 3)
            {
                life1.gameObject.SetActive(true);
                life2.gameObject.SetActive(true);
            }
            else if (zanki == 2)
            {
                life1.gameObject.SetActive(true);
                life2.gameObject.SetActive(false);
            }
            else
            {
                life1.gameObject.SetActive(false);
                life2.gameObject.SetActive(false);
            }
        }

        // Float division, so a zero threshold gives infinity or NaN instead of throwing. With
        // star2Score 1000 and workValue 500 the first meter is 0.5. The meters follow workValue,
        // while the star sprites follow currentValue.
        metar1.fillAmount = (1.0f * score.workValue) / star2Score;
        if (score.currentValue >= star2Score)
        {
            star2.spriteName = "star_1";
            // With star2Score 1000, star3Score 2000 and workValue 1500, the second meter is 500 /
            // 1000 = 0.5.
            metar2.fillAmount = (1.0f * (score.workValue - star2Score)) / (star3Score - star2Score);
            if (score.currentValue >= star3Score)
            {
                star3.spriteName = "star_1";
            }
        }

        UpdateDiamond();

        // zanki starts at 3, so the item panel appears only from the first miss on, in Init mode.
        // It stays until items are bought for that life, unless the item shop window is open; Miss
        // clears buyFlag.
        itemObj.SetActive(gameMode == GameMode.Init && zanki <= 2 && (!buyFlag || itemShopWindow.window.activeSelf));
    }

    /// <summary>
    /// Called once per frame from Update. Result, Clear and GameOver redo their work on each frame
    /// while the mode holds, which is why resultFlag and animationflag guard them.
    /// </summary>
    public void UpdateGame()
    {
        switch (gameMode)
        {
            case GameMode.Init:
                {
                    break;
                }
            case GameMode.Game:
                {
                    gametimer += Time.deltaTime;
                    break;
                }
            case GameMode.End:
                {
                    // Without a clear, zanki 2 or 3 leads to Miss. At zanki 1 in normal mode the
                    // mode stays End, so continueWindow.Open runs again each frame until Continue
                    // or ModeResult changes the mode.
                    if (!clearCondition)
                    {
                        // ゲームオーバー
                        if (1 < zanki)
                        {
                            gameMode = GameMode.Miss;
                        }
                        else
                        {
                            if (!CreateFlag && !TryFlag)
                            {
                                continueWindow.Open();
                            }
                            else
                            {
                                gameMode = GameMode.Result;
                            }
                        }
                    }
                    else
                    {
                        // ゲームクリア
                        gameMode = GameMode.Result;
                    }
                    break;
                }
            case GameMode.Result:
                {
                    GameResult();

				break;
			}
            case GameMode.Clear:
                {
                    GameClear();
				break;
			}
            case GameMode.GameOver:
                {
                    GameOver();
				break;
			}
            case GameMode.Miss:
                {
                    // Waits for the mouse button or touch to be released before the life is taken
                    // away.
                    miss.gameObject.SetActive(true);
                    if (Input.GetMouseButtonUp(0))
                    {
                        Miss();
                    }
                    break;
                }
            case GameMode.Stop:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Takes a life, resets the ball count through the paddle chain, and clears buyFlag so items
    /// can be bought again. It then goes back to Init through paddleManager.Continue.
    /// </summary>
    private void Miss()
    {
        --zanki;
        paddleManager.ball.blockmanager.blockBase.itemBase.ballManager.ballNum = 1; // ここでボールの残数指定
        miss.gameObject.SetActive(false);
        buyFlag = false;

        gameMode = GameMode.Init;
        paddleManager.Continue();
    }

    /// <summary>
    /// A continue costs 10 diamonds. On success it clears resultFlag and gameresult so a later End
    /// can produce a new result, and counts the continue for the history records. zanki stays at 1,
    /// so the next failed End returns straight to the continue window.
    /// </summary>
    private void Continue()
    {
        if (SaveData.instance.data.diamondPoint >= 10)
        {
            SaveData.instance.data.diamondPoint -= 10;

            buyFlag = false;
            gameMode = GameMode.Init;
            paddleManager.Continue();
            resultWindow.InitOpenAnimation();
            ++continueCount;
            continueWindow.Close();
            resultFlag = false;
            gameresult = false;


            // In event-ticket mode the event ticket count is reported, otherwise continuePoint; it
            // is sent as user_state03 and plus one as user_state02.
            int continueCoin = StageData.EventTicketFlag ?
                    SaveData.instance.data.eventContinueTicket : SaveData.instance.data.continuePoint;

            // item_category is 33 in event-ticket, endless-event or Event1 mode, otherwise 3.
            int type =
                (StageData.EventTicketFlag || StageData.EndlessEventFlag)
                || WorldManager.worldMode == WorldManager.Mode.Event1 ? 33 : 3;

            // Both are sent as 0.
            int coinBefore = 0;
            int coinAfter = 0;

            // JsonManager.Create takes the endpoint followed by alternating key and value strings.
            JsonOperation operation = JsonManager.Create(
        "https://api.game-server.example/HittingBall_2Web/rest/history/insertUserItems",
        "device_id", Global.deviceId,
        "item_category", type.ToString(),
        "item_id", 1.ToString(),
        "coin_type", WorldManager.GetStageNumberAsServer().ToString(),
        "coin_usage", 1.ToString(),
        "coin_before", coinBefore.ToString(),
        "coin_after", coinAfter.ToString(),
        "user_state01", ((int)restTouch).ToString(),
        "user_state02", (continueCoin + 1).ToString(),
        "user_state03", continueCoin.ToString(),
        "app_ver", "1"
        );
            operation.Start();

            // Saves the diamond deduction made above.
            SaveData.instance.Save();
        }
        else
        {
            // ダイヤモンドショップ開く
            diamondWindow.Open();
        }
    }

    /// <summary>
    /// Game over for both result windows. gameOver tells AllEnd to keep the social panel hidden,
    /// and resultFlag makes the body run once per result.
    /// </summary>
    public void GameOver()
    {
        if (resultFlag == false)
        {
            gameOver = true;
            StarGiftFlag = false;
            resultWindow.rankingSendFlag = false;
            // The int overload of Random.Range excludes its upper bound, so 33 of the 100 values 0
            // to 99 set the flag.
            UnityAdsButtonItem.ButtonFlag = (Random.Range(0, 100) < 33);

            if (TryFlag || CreateFlag)
            {
                resultLabel2.text = "GAMEOVER";
                if (!createResultWindow.gameObject.activeSelf)
                {
                    createResultWindow.gameObject.SetActive(true);
                }
                createStarManager.InitStar(0, 0);
                createResultWindow.Open();
                // Test play returns to the create scene, and a created stage returns to stage
                // select.
                createResultWindowBackButton.nextSceneName = TryFlag ? "CreateStage" : "StageSelect000";

                // The ad is shown after the window's open animation, and ShowAd ends in AllEnd.
                createResultWindow.window.openFinish = () => 
                {
                    ShowAd();
                };

                if (CreateFlag)
                {
                    starTotal = 0;
                    // LikePosting sends good as 0 for any string other than "Yes".
                    LikePosting("NO");

                    var parameter = new List<string>();
                    parameter.Add("device_id");
                    parameter.Add(Global.deviceId);
                    parameter.Add("action_category");
                    // Failure category: "5", or "15" when the oldAppKey preference is 2. A clear
                    // uses "4" and "14".
                    parameter.Add((PlayerPrefs.GetInt ("oldAppKey", 0) !=2)? "5": "15");
                    parameter.Add("action_state01");
                    parameter.Add(Psid);
                    parameter.Add("action_state02");
                    parameter.Add("0");
                    parameter.Add("action_state03");
                    parameter.Add(((int)playTime).ToString());
                    parameter.Add("user_state01");
                    parameter.Add(zanki.ToString());
                    parameter.Add("user_state02");
                    parameter.Add("3");
                    parameter.Add("user_state03");
                    parameter.Add(score.currentValue.ToString());
                    parameter.Add("user_state04");
                    parameter.Add(continueCount.ToString());
                    parameter.Add("app_ver");
                    // アプリVerに変更時はここも変更
                    parameter.Add("1");
                    // BlockManager.testFlag suppresses the server record.
                    if (!BlockManager.testFlag)
                    {
                        JsonOperation opration = JsonManager.Create
                            (
                            "https://api.game-server.example/HittingBall_2Web/rest/history/insertUserAction_2",
                            parameter.ToArray()
                            );
                        opration.Start();
                    }
                }
                else
                {
                    // In test play a short record with action category 3 is sent instead.
                    SendActionTestFeiled();
                }
            }
            else
            {
                resultLabel.text = "GAMEOVER";
                if (!resultWindow.gameObject.activeSelf)
                {
                    resultWindow.gameObject.SetActive(true);
                }
                starManager.InitStar(0, 0);
                var parameter = new List<string>();
                parameter.Add("device_id");
                parameter.Add(Global.deviceId);
                parameter.Add("action_category");
                parameter.Add((PlayerPrefs.GetInt("oldAppKey", 0) != 2) ? "5" : "15");
                parameter.Add("action_state01");
                parameter.Add(WorldManager.GetStageNumberAsServer().ToString());
                parameter.Add("action_state02");
                parameter.Add("0");
                parameter.Add("action_state03");
                parameter.Add(((int)playTime).ToString());
                parameter.Add("user_state01");
                parameter.Add(zanki.ToString());
                parameter.Add("user_state02");
                parameter.Add("3");
                parameter.Add("user_state03");
                parameter.Add(score.currentValue.ToString());
                parameter.Add("user_state04");
                parameter.Add(continueCount.ToString());
                
                // アプリVerに変更時はここも変更
                parameter.Add("app_ver");
                parameter.Add("1");
                if (!BlockManager.testFlag)
                {
                    JsonOperation opration = JsonManager.Create
                    (
                    "https://api.game-server.example/HittingBall_2Web/rest/history/insertUserAction2_2",
                    parameter.ToArray()
                    );
                    opration.Start();
                }
                resultWindow.Open();

                resultWindow.window.openFinish = () => 
                {
                    ShowAd();
                };
            }

            resultFlag = true;

            gameresult = true;
        }
    }

    /// <summary>
    /// True when the current stage is the one right after the last saved stage: with 4 saved
    /// stages, stage 5 is a first clear.
    /// </summary>
    private static bool IsFirstClear(int stageStarsCount)
    {
        return WorldManager.GetStageNumber() - 1 == stageStarsCount;
    }

    private static bool CheckFirstClear(int stageStarsCount)
    {
        return WorldManager.GetStageNumber() - 1 == stageStarsCount ? true : false;
    }

    /// <summary>
    /// Rebuilds the full per-stage star list with starTotal at index stageNumber - 1. stageNumber
    /// must be at most stageStarsCount + 1: with a count of 4 and stage 5, indexes 0 to 3 are
    /// copied, 5 is appended, and i = 5 ends the loop. A larger stageNumber ends the loop before
    /// its index and leaves starTotal out of the list.
    /// </summary>
    public static void SaveStarData(int stageNumber, int starTotal)
    {
        firstClearFlag = false;

        // ステージ星チェック
        int stageStarsCount = WorldManager.GetStageStarsCount();
        var stageStars = WorldManager.GetStageStars();

        // Uses the current stage number, not the stageNumber argument. With 100 stages and 98
        // saved, clearing stage 99 sets the flag, but stage 100 does not.
        if (CheckFirstClear(stageStarsCount) && stageStarsCount + 1 < WorldManager.GetStageTotal())
        {
            //ステージクリア演出
            firstClearFlag = true;
        }

        List<int> stageStarsList = new List<int>();
        for (int i = 0; ; ++i)
        {
            // Replaces an existing entry or appends the new stage's entry.
            if (i == stageNumber - 1)
            {
                stageStarsList.Add(starTotal);
            }
            else if (i < stageStarsCount)
            {
                stageStarsList.Add(stageStars[i]);
            }

            // Stops on the first index that added nothing, which is one past the end of the list.
            if (stageStarsList.Count <= i)
                break;
        }
        WorldManager.SaveStarData(stageStarsList, stageNumber, starTotal);
    }

    /// <summary>
    /// Three paths: test play and created stages only open the small result window. Normal stages
    /// also grant or offer the gift star, save stars on improvement, update ranking and level, send
    /// the history record, advance the stage number, and open the result window with its end
    /// buttons hidden.
    /// </summary>
    private void GameClear()
    {
        if (resultFlag == false)
        {
            int stageTotal = WorldManager.GetStageTotal();
            int stageNumber = WorldManager.GetStageNumber();
            int arrayNumber = WorldManager.GetWorldNumber();
            int stageStarsCount = WorldManager.GetStageStarsCount();

            UnityAdsButtonItem.ButtonFlag = (Random.Range(0, 100) < 33);

            // Gives back the chancePoint Awake took, but only on a first clear outside test play.
            if (IsFirstClear(stageStarsCount) && !TryFlag)
            {
                ++SaveData.instance.data.chancePoint;
            }

            resultWindow.rankingSendFlag = false;
            if (TryFlag)
            {
                // Making prevStarTotal equal to starTotal leaves EndLevelUpAnime with zero new
                // stars to add.
                prevStarTotal = starTotal;
                StarGiftFlag = false;
                if (!createResultWindow.gameObject.activeSelf)
                {
                    createResultWindow.gameObject.SetActive(true);
                }
                resultLabel2.text = "CLEAR";
                createStarManager.InitStar(starTotal, prevStarTotal);

                var sendClearObject = new Window.SendGameObject();
                createResultWindow.window.sendGameObjects.Add(sendClearObject);

                createResultWindow.Open();
                createResultWindowBackButton.nextSceneName = "CreateStage";
            }
            else if (CreateFlag)
            {
                prevStarTotal = starTotal;
                if (!createResultWindow.gameObject.activeSelf)
                {
                    createResultWindow.gameObject.SetActive(true);
                }
                resultLabel2.text = "CLEAR";
                createStarManager.InitStar(starTotal, prevStarTotal);

                var sendClearObject = new Window.SendGameObject();
                createResultWindow.window.sendGameObjects.Add(sendClearObject);
                createResultWindow.Open();
                createResultWindowBackButton.nextSceneName = "StageSelect000";

                var parameter = new List<string>();
                parameter.Add("device_id");
                parameter.Add(Global.deviceId);
                parameter.Add("action_category");
                parameter.Add((PlayerPrefs.GetInt("oldAppKey", 0) != 2) ? "4" : "14");
                parameter.Add("action_state01");
                parameter.Add(Psid);
                parameter.Add("action_state02");
                parameter.Add(starTotal.ToString());
                parameter.Add("action_state03");
                parameter.Add(((int)playTime).ToString());
                parameter.Add("user_state01");
                parameter.Add(zanki.ToString());
                parameter.Add("user_state02");
                parameter.Add("3");
                parameter.Add("user_state03");
                parameter.Add(score.currentValue.ToString());
                parameter.Add("user_state04");
                parameter.Add(continueCount.ToString());
                parameter.Add("app_ver");
                // アプリVerに変更時はここも変更
                parameter.Add("1");
                if (!BlockManager.testFlag)
                {
                    JsonOperation opration = JsonManager.Create
                        (
                        "https://api.game-server.example/HittingBall_2Web/rest/history/insertUserAction_2",
                        parameter.ToArray()
                        );
                    opration.Start();
                }
            }
            else
            {
                resultLabel.text = "CLEAR";

                // もしステージクリアで星がもらえている場合は保存
                if (StarGiftFlag && StarGiftStageNumber + 1 == stageNumber)
                {
                    SaveStarData(StarGiftStageNumber, 3);
                    starGiftMessageLabel.text = (MainManager.Japanese (false) ? "ステージ" + StarGiftStageNumber + "に星が追加されました。": "Star on the stage " + StarGiftStageNumber + " has been added .");

                    StarGiftOpenFlag = true;
                }
                // Cleared either way, so a single clear uses up the challenge.
                StarGiftFlag = false;

                levelMeter.notStart = true;
                levelMeter.Init();
                levelMeter.gameObject.SetActive(true);

                // A new gift is offered only on a first clear or a result at least equal to the
                // saved stars. It also needs a stage that is not the last, exactly 2 stars, a roll
                // above StageStarsGiftPercent (at 70, only 71 to 99 pass, 29 of 100) and no gift
                // window already pending.
                if (stageNumber > stageStarsCount || starTotal >= WorldManager.GetStageStars()[stageNumber - 1])
                {
                    if (stageNumber < WorldManager.GetStageTotal() //ステージが最後でないか
                    && starTotal == 2 // 2 星か
                    && stageNumber != WorldManager.GetStageTotal() // 全ステージクリアでないか
                    && UnityEngine.Random.Range(0, 100) > DiamondShop.StageStarsGiftPercent
                    && !StarGiftOpenFlag) // 以前に開けていないか
                    {
                        StarGiftOpenFlag = true;
                        StarGiftStageNumber = stageNumber;
                        starGiftMessageLabel.text = (MainManager.Japanese (false) ? "ステージ" + (stageNumber+1) + "をクリアできればこのステージに星を追加できます。\nチャレンジしますか？" : "You can add a star to this stage if you can clear the stage" + (stageNumber+1) + "\nAre you sure you want to challenge ?") ;
                    }

                }

                // Read before saving, so that only the stars newly earned count as new.
                prevStarTotal = GetPrevStarTotal(stageNumber, stageStarsCount);
                // Stars are saved only on a strict improvement or a first clear.
                if (stageNumber > stageStarsCount || starTotal > WorldManager.GetStageStars()[stageNumber - 1])
                {
                    SaveStarData(stageNumber, starTotal);
                    RankingManager.SetScoreNewVersion();

                    levelUpManager.LevelUp();
                }

                starManager.InitStar(starTotal, prevStarTotal);

                var parameter = new List<string>();
                parameter.Add("device_id");
                parameter.Add(Global.deviceId);
                parameter.Add("action_category");
                parameter.Add((PlayerPrefs.GetInt("oldAppKey", 0) != 2) ? "4" : "14");
                parameter.Add("action_state01");
                parameter.Add(WorldManager.GetStageNumberAsServer().ToString());
                parameter.Add("action_state02");
                parameter.Add(starTotal.ToString());
                parameter.Add("action_state03");
                parameter.Add(((int)playTime).ToString());
                parameter.Add("user_state01");
                parameter.Add(zanki.ToString());
                parameter.Add("user_state02");
                parameter.Add("3");
                parameter.Add("user_state03");
                parameter.Add(score.currentValue.ToString());
                parameter.Add("user_state04");
                parameter.Add(continueCount.ToString());
                parameter.Add("app_ver");
                // アプリVerに変更時はここも変更
                parameter.Add("1");
                if (!BlockManager.testFlag)
                {
                    JsonOperation opration = JsonManager.Create
                        (
                        "https://api.game-server.example/HittingBall_2Web/rest/history/insertUserAction2_2",
                        parameter.ToArray()
                        );
                    opration.Start();
                }

                // Each registered clear callback is sent in list order.
                for (int i = 0; i < clearCallMethodList.Count; ++i)
                {
                    clearCallMethodList[i].Send();
                }

                if (!resultWindow.gameObject.activeSelf)
                {
                    resultWindow.gameObject.SetActive(true);
                }

                // On any stage but the last, the saved stage number moves one ahead so stage
                // select opens on the next stage.
                if (stageNumber != stageTotal)
                {
                    // ステージ番号を更新してセーブ
                    //以前に最後まで進んでいたらセーブしない
                    if (!StageData.NotUpdateFlag || StageData.OldMapEventFlag || WorldManager.worldMode == WorldManager.Mode.Difficult)
                    {
                        //ステージ追加中
                        if(MainManager.instance.GetLanguageIsJapanese(true)){
                            resultWindow.retryLogo.spriteName = "logo_20_jp";
                        }else{
                            resultWindow.retryLogo.spriteName = "logo_20";
                        }

                        // When the cleared stage closes a map, the world number moves too: with
                        // stageMax 20, clearing stage 20 sets the next world and stage 21.
                        if (stageNumber % StageMapManager.CurrentStageMap.stageMax == 0)
                        {
                            ++arrayNumber;
                            WorldManager.SetWorldNumber(arrayNumber);
                        }
                        ++stageNumber;
                        WorldManager.SetStageNumber(stageNumber);
                    }
                }

                if (!resultWindow.gameObject.activeSelf)
                {
                    resultWindow.gameObject.SetActive(true);
                }

                // The end buttons stay hidden until AllEnd shows them.
                SetResultEndButton(false);
                resultWindow.Open();
            }
            resultFlag = true;

            gameresult = true;
        }
    }

    /// <summary>
    /// Runs every frame while the mode is Result.
    /// </summary>
    private void GameResult()
    {
        GameChaeck();
    }

    /// <summary>
    /// Both paths return to stage select. In normal mode a pending first clear plays the next-stage
    /// motion; otherwise the ready window opens on arrival.
    /// </summary>
    private void Retry()
    {
		if (retryFlag == true) {
			return;
		}
        if (TryFlag || CreateFlag)
        {
            SceneManager2.instance.Load("StageSelect000");
        }
        else
        {
            retryFlag = true;
            if (firstClearFlag)
            {
                firstClearFlag = false;
                StageMapManager.SetNextStageMotion();
                SceneManager2.instance.Load("StageSelect000");
            }
            else
            {
                StageSelectManager.ReadyWindowStartOpen = true;
                SceneManager2.instance.Load("StageSelect000");
            }
        }
    }

    /// <summary>
    /// Clears the static paddle item flags before reloading. stageNo is restored because GameClear
    /// may have moved WorldManager to the next stage. The reload needs a chancePoint, which Awake
    /// in the new scene takes; without one the buy window opens.
    /// </summary>
    private void RetrySameStage()
    {
		if (retryFlag == true) {
			return;
		}
        PaddleManager.itemBarrier = false;
        PaddleManager.itemBig = false;
        PaddleManager.itemLazer = false;
        if (SaveData.instance.data.chancePoint > 0)
        {
            retryFlag = true;
            WorldManager.SetStageNumber(stageNo);
            SceneManager2.instance.Load("NewStage");
        }
        else
        {
            lifeBuyButton.OpenBuyWindow();
        }
    }

    /// <summary>
    /// No stars (no clear) goes to GameOver; otherwise the life bonus animation starts once and
    /// later sets the mode to Clear.
    /// </summary>
    public void GameChaeck()
    {
        //これよりしたにあるプログラムによってスコアが決まる
        starTotal = StarCheck();
        if (starTotal > 0)
        {
            if (!animationflag)
            {
                animationflag = true;
                ScorePlusAnimation();
            }
        }
        else
        {
            gameMode = GameMode.GameOver;
        }
    }

    /// <summary>
    /// Turns each remaining life sprite into a 10% score bonus, life2 first. Animation2End calls
    /// back here, and Animation1End or the no-life branch ends in Clear. With both sprites shown
    /// and score 1000, the score becomes 1100 and then 1210 before stars are counted again.
    /// </summary>
    public void ScorePlusAnimation()
    {
        if (life2.gameObject.activeSelf)
        {
            iTween.RotateTo(AnimationObject2, iTween.Hash("z", -30f, "time", 1f, "islocal", true,
                "oncompletetarget", gameObject, "oncomplete", "Animation2End"));
        }
        else if (life1.gameObject.activeSelf)
        {
            iTween.RotateTo(AnimationObject1, iTween.Hash("z", -35f, "time", 1f, "islocal", true,
                "oncompletetarget", gameObject, "oncomplete", "Animation1End"));
        }
        else
        {
            // No life sprites left, so stars are counted on the score as it is.
            starTotal = StarCheck();
            gameMode = GameMode.Clear;
        }
    }

    public void Animation1End()
    {
        life1.transform.position = lifeParticle.transform.position;
        lifeParticle.Play();
        life1.gameObject.SetActive(false);

        // The int cast truncates: 1000 becomes 1100, and 1005 becomes 1105.
        score.currentValue = (int)(score.currentValue * 1.1f);
        starTotal = StarCheck();
        gameMode = GameMode.Clear;
    }


    public void Animation2End()
    {
        life2.transform.position = lifeParticle.transform.position;
        lifeParticle.Play();
        life2.gameObject.SetActive(false);
        score.currentValue = (int)(score.currentValue * 1.1f);
        ScorePlusAnimation();
    }

    /// <summary>
    /// Checked from the highest threshold down. With star2Score 1000 and star3Score 2000, a score
    /// of 1500 gives 2. An uncleared stage gives 0 whatever the score.
    /// </summary>
    public int StarCheck()
    {
        //ステージクリア状況
        if (clearCondition)
        {
            if (star3Score <= score.currentValue)
            {
                //3つ星クリア
                return 3;
            }

            if (star2Score <= score.currentValue)
            {
                //2つ星クリア
                return 2;
            }

            //1つ星クリア
            return 1;
        }else{
            //星なしクリア
            return 0;
        }
    }

    /// <summary>
    /// Declines the continue, so the next frame's Result leads to GameOver.
    /// </summary>
    public void ModeResult()
    {
        continueWindow.Close();
        gameMode = GameMode.Result;
    }

    /// <summary>
    /// Returns to stage select without opening the ready window, but still plays a pending
    /// first-clear motion.
    /// </summary>
    private void StageBack()
    {
        if (firstClearFlag)
        {
            firstClearFlag = false;
            StageMapManager.SetNextStageMotion();
        }
        StageSelectManager.ReadyWindowStartOpen = false;
        SceneManager2.instance.Load("StageSelect000");
    }

	/// <summary>
	/// Points the level meter's finish callback at the level-up window when a level was gained, or
	/// at CloseLevelUpAnime otherwise. It then runs the new-star tween, or closes at once when
	/// there are no new stars.
	/// </summary>
	private void StartLevelUpAnime()
	{
        if (levelUpManager.levelUp)
        {
            levelMeter.callMethod.target = levelUpManager.gameObject;
            levelMeter.callMethod.methodName = "Open";
        }
        else
        {
            levelMeter.callMethod.target = gameObject;
            levelMeter.callMethod.methodName = "CloseLevelUpAnime";
        }
        if (starManager.newStarFlag)
        {
            starManager.StartNewStarTween();
        }
        else
        {
            CloseLevelUpAnime();
        }
	}
    /// <summary>
    /// Adds only the newly earned stars: 3 now over 1 before adds 2.
    /// </summary>
    private void EndLevelUpAnime()
    {
        levelMeter.AddHaveStar(starTotal - prevStarTotal);
    }

    /// <summary>
    /// Setting endFlag first lets LastStageCheck, reached through ShowAd and AllEnd, take effect.
    /// </summary>
    private void CloseLevelUpAnime()
    {
        endFlag = true;
        levelUpManager.Finish();
        ShowAd();
    }

    /// <summary>
    /// stageNo holds the number from before GameClear advanced it, so equality with the stage total
    /// means the last stage was just played.
    /// </summary>
    private void LastStageCheck()
    {
        if (!endFlag)
        {
            return;
        }
        if (stageNo == WorldManager.GetStageTotal())
        {
            if (WorldManager.worldMode == WorldManager.Mode.World
                || WorldManager.worldMode == WorldManager.Mode.Difficult)
            {
                lastStageClearWindow.text =
                    MainManager.instance.GetLanguageIsJapanese(false)
                    ? "最終ステージをクリアしました。\nステージ追加のアップデートまで\nもうしばらくお待ちください。"
                    : "Last stage is cleared!\nPlease wait until \naddition of more stages.";
                lastStageClearWindow.openFlag = true;
            }
        }
    }

    #region social
    public NormalTweetButton snsButton;
    public GameObject social;
    public GameObject animationFilter;

    private bool gameOver = false;

    /// <summary>
    /// The social panel stays hidden until AllEnd. Its message differs by language and gets a
    /// prefix in Difficult mode, and each non-null icon is set for LINE or Twitter by a server-side
    /// flag.
    /// </summary>
    private void InitSocial()
    {
        social.SetActive(false);

        DiamondShop.ResultSocialLineFlagRnadomShuffle();
        snsButton.gameObject.SetActive(DiamondShop.ResultSocialFlag);
        snsButton.text = !MainManager.instance.GetLanguageIsJapanese(false) ?
                        (WorldManager.worldMode == WorldManager.Mode.Difficult ? "Difficult " : "") +
                         "Stage " + WorldManager.GetStageNumber() + " I was clear.\nLet's play together." +
                         "\n\nAndroid\n" + DiamondShop.ResultSocialURL + "\n\n" +
                         "#hittingball"
                         : (WorldManager.worldMode == WorldManager.Mode.Difficult ? "裏" : "") +
                         "ステージ" + WorldManager.GetStageNumber() + "をクリアしたよ！！" +
                         "\n\nいっしょにあそぼう！！" +
                         "\n\nAndroid\n" + DiamondShop.ResultSocialURL + "\n\n" +
                         "#hittingball";

        for (int i = 0, length = snsButton.socialIconList.Count; i < length; ++i)
        {
            if (snsButton.socialIconList[i] == null)
            {
                continue;
            }
            if (DiamondShop.ResultSocialLineFlag)
            {
                // LINE
                snsButton.socialIconList[i].spriteName = "LINE_icon02";
            }
            else
            {
                // ツイッター
                snsButton.socialIconList[i].spriteName = "twitter_logo";
            }
        }
    }

    #endregion

    #region ad
    public List<GameObject> adIconRewardTopList;
    public List<GameObject> adIconRewardDownList;

    /// <summary>
    /// Number of stages needed before result ads appear; read in InitAd and reused by ShowAd.
    /// </summary>
    private int adDispStage;

	private void SetResultEndButton(bool dispFlag){
		if (resultEndButtonList != null) {
			for (int i = 0, l = resultEndButtonList.Count; i < l;++i){
				resultEndButtonList [i].SetActive (dispFlag);
			}
		}
	}

    /// <summary>
    /// Result ads need at least adDispStage - 1 stages with saved stars: with 5, four are needed.
    /// The footer rate and count depend on AdUserCheck.
    /// </summary>
    private void InitAd()
    {
        adDispStage = DiamondShop.AdDispStage;
        if (SaveData.instance.data.stageStars.Count >= adDispStage - 1)
        {
            // 確率や個数はサーバーから取得
            SetResultFooterIconAd(adIconRewardTopList, DiamondShop.ResultHeaderPercentage, DiamondShop.ResultHeaderNum);
            if (DiamondShop.AdUserCheck)
            {
                SetResultFooterIconAd(adIconRewardDownList, DiamondShop.ResultFooterAdPercentage, DiamondShop.ResultFooterAdNum);
            }
            else
            {
                SetResultFooterIconAd(adIconRewardDownList, DiamondShop.ResultFooterNormalPercentage, DiamondShop.ResultFooterNormalNum);
            }
        }
    }

    /// <summary>
    /// One roll decides the whole list, then the first dispNum indexes are turned on. Null entries
    /// are skipped but still count, so dispNum 2 over [null, a, b] shows only a.
    /// </summary>
    private void SetResultFooterIconAd(List<GameObject> list,int percentage ,int dispNum)
    {
        if (UnityEngine.Random.Range(0, 100) < percentage)
        {
            for (int i = 0, length = list.Count; i < length;++i )
            {
                if (list[i] == null)
                {
                    continue;
                }
                if(i < dispNum)
                {
                    list[i].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Uses the same stage threshold as InitAd. Below it, AllEnd runs at once with false.
    /// </summary>
    private void ShowAd()
    {
        if (SaveData.instance.data.stageStars.Count >= adDispStage - 1)
        {
            adResultInterstitial.Show(AllEnd);
        }
        else
        {
            AllEnd(false);
        }
    }
    #endregion

    /// <summary>
    /// The bool from the ad callback is ignored. A created stage opens the like window when
    /// UpdateStageCreate returns true, or posts a no-like. Test play opens the stage data window on
    /// a clear, and normal play checks for the last stage. The social panel appears only after a
    /// non-game-over result in World or Difficult mode.
    /// </summary>
    private void AllEnd(bool dummy)
    {
        Debug.Log("AllEnd");
        animationFilter.SetActive(false);
        // ソーシャル
        // ゲームオーバーならソーシャル非表示
        if (CreateFlag)
        {
            if (starTotal > 0)
            {
                // 作成ステージ
                if (SaveData.instance.oRMAccess.UpdateStageCreate(int.Parse(Psid), starTotal))
                {//いいね
                 //その場いいね実行
                    likeWindow.Open();
                }
                else
                {//いいねしない(既にいいねしている)
                    LikePosting("NO");
                }
            }
        }
        else if (TryFlag)
        {
            // 試しに遊ぶ
            if (starTotal > 0)
            {
                stagedataWindow.Open();
            }
        }
        else
        {
            LastStageCheck();
        }
        if (StarGiftOpenFlag)
        {
            starGiftWindow.Open();
        }
        SetResultEndButton(true);
        MainManager.instance.OpenInformationDialog(2);

        //ソーシャル表示
        social.SetActive(!gameOver && (
            WorldManager.worldMode == WorldManager.Mode.World
            || WorldManager.worldMode == WorldManager.Mode.Difficult));
    }

    /// <summary>
    /// Accepts the gift challenge: StarGiftFlag makes the next Start show the gift object on stage
    /// StarGiftStageNumber + 1.
    /// </summary>
    private void ChallengeButton()
    {
        StarGiftFlag = true;
        if (firstClearFlag)
        {
            firstClearFlag = false;
            StageMapManager.SetNextStageMotion();
            SceneManager2.instance.Load("StageSelect000");
        }
        else
        {
            StageSelectManager.ReadyWindowStartOpen = true;
            SceneManager2.instance.Load("StageSelect000");
        }
    }

    /// <summary>
    /// In Stop mode UpdateGame does nothing, so gametimer stops, while playTime keeps running in
    /// UpdateTimer.
    /// </summary>
    private void Stop()
    {
        gameMode = NewStageModeManager.GameMode.Stop;
        obj.SetActive(false);
    }
    private void CloseMenu()
    {
        gameMode = NewStageModeManager.GameMode.Game;
        obj.SetActive(true);
    }

    private void InitAnalytics()
    {
    }

    /// <summary>
    /// Only the exact string "Yes" counts as a like (1); "NO" and anything else send 0.
    /// </summary>
    private void LikePosting(string str)
    {
        var good = (str == "Yes") ? 1 : 0;
        var parameter = new List<string>();
        parameter.Add("device_id");
        parameter.Add(Global.deviceId);
        parameter.Add("psId");
        parameter.Add(Psid);
        parameter.Add("star");
        parameter.Add(starTotal.ToString());
        parameter.Add("play_time");
        parameter.Add(((int)playTime).ToString());
        parameter.Add("score");
        parameter.Add(score.currentValue.ToString());
        parameter.Add("good");
        parameter.Add(good.ToString());

        if (!BlockManager.testFlag)
        {
            JsonOperation opration = JsonManager.Create
                (
                "https://api.game-server.example/HittingBall_2Web/rest/user/updatePostingStage",
                parameter.ToArray()
                );
            opration.Start();
        }
    }

    /// <summary>
    /// Posts the created stage data and, below the daily cap, raises stageCreateDaily and gives
    /// back one chancePoint. It then clears the stored try data and the saved create key.
    /// </summary>
    private void PostingStage()
    {
        var parameter = new List<string>();
        parameter.Add("device_id");
        parameter.Add(Global.deviceId);
        parameter.Add("stage_data");
        parameter.Add(CreateStageModeManager.createStageData);

        if (!BlockManager.testFlag)
        {
            JsonOperation opration = JsonManager.Create
                (
                "https://api.game-server.example/HittingBall_2Web/rest/user/insertPostingStage",
                parameter.ToArray()
                );

            opration.Start();
        }

        // ステージ作成回数が限度値まで達していなければ、回数と体力を1回復
        if (DiamondShop.CreatesStageAddHaertNum > SaveData.instance.data.stageCreateDaily)
        {
            ++SaveData.instance.data.stageCreateDaily;
            ++SaveData.instance.data.chancePoint;
        }

        StageData.ClearTryStageData();

        PlayerPrefs.SetString("read_create_stage_key", string.Empty);
    }

    public void SendActionTestFeiled()
    {
        var parameter = new List<string>();
        parameter.Add("device_id");
        parameter.Add(Global.deviceId);
        parameter.Add("action_category");
        parameter.Add("3");
        parameter.Add("app_ver");
        parameter.Add("1");
        JsonOperation opration = JsonManager.Create
            (
            "https://api.game-server.example/HittingBall_2Web/rest/history/insertUserAction_2",
            parameter.ToArray()
            );
        opration.Start();
    }

    /// <summary>
    /// Stages needed to unlock each item in World mode: big 3, barrier 6, lazer 9. UseItem repeats
    /// the same values.
    /// </summary>
    public void InitItem()
    {
        checkItemLock(lazerItem, 9, SaveData.instance.data.lazerItem, PaddleManager.Type.Lazer);
        checkItemLock(barrierItem, 6, SaveData.instance.data.barrierItem, PaddleManager.Type.Barrier);
        checkItemLock(bigItem, 3, SaveData.instance.data.bigItem, PaddleManager.Type.Big);
    }

    /// <summary>
    /// Locked when the next unplayed stage is below unlockStageNum in World mode: with 2 saved
    /// stages the player is on stage 3, so big (3) is unlocked and barrier (6) is not.
    /// </summary>
    private void checkItemLock(StageItem stageItem, int unlockStageNum, int itemNum, PaddleManager.Type itemNo)
    {
        if (SaveData.instance.data.stageStars.Count + 1 < unlockStageNum && WorldManager.worldMode == WorldManager.Mode.World)
        {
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
        else
        {
            stageItem.numLabel.text = "x" + itemNum;
            stageItem.itemSprite.alpha = 256f;

            if (stageItem.lockSprite.gameObject.activeSelf)
            {
                stageItem.lockSprite.gameObject.SetActive(false);
            }

            // With none in stock, any check mark left on is cleared.
            if (0 < itemNum)
            {
            }
            else if (stageItem.checkSprite.gameObject.activeSelf)
            {
                // アイテムが無い初期状態だけオープン
                stageItem.checkSprite.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Toggles an item's selection. The name is matched to the PaddleManager.Type names of values 0
    /// to 2, and a name that matches none falls back to value 0. Locked items return without a
    /// change.
    /// </summary>
    private void UseItem(string itemName)
    {
        int itemBoxType = 0;
        int itemNum = 0;
        StageItem stageItem = null;
        for (int i = 0; i < 3; i++)
        {
            if (((PaddleManager.Type)i).ToString() == itemName)
            {
                itemBoxType = i;
                break;
            }
        }
        switch ((PaddleManager.Type)itemBoxType)
        {
            case PaddleManager.Type.Barrier:
                {
                    if (SaveData.instance.data.stageStars.Count + 1 < 6 && WorldManager.worldMode == WorldManager.Mode.World)
                    {
                        return;
                    }
                    itemNum = SaveData.instance.data.barrierItem;
                    stageItem = barrierItem;
                    break;
                }
            case PaddleManager.Type.Lazer:
                {
                    if (SaveData.instance.data.stageStars.Count + 1 < 9 && WorldManager.worldMode == WorldManager.Mode.World)
                    {
                        return;
                    }
                    itemNum = SaveData.instance.data.lazerItem;
                    stageItem = lazerItem;
                    break;
                }
            case PaddleManager.Type.Big:
                {
                    if (SaveData.instance.data.stageStars.Count + 1 < 3 && WorldManager.worldMode == WorldManager.Mode.World)
                    {
                        return;
                    }
                    itemNum = SaveData.instance.data.bigItem;
                    stageItem = bigItem;
                    break;
                }
        }

        if (stageItem == null)
        {
            return;
        }

        int price = BuyDiamondButton.GetPriceButton(stageItem.buyButton.itemType);
        itemHelpLabel.text = BuyDiamondButton.GetDescriptionTextNonNewLine(stageItem.buyButton.itemType);

        // Allowed when the item is owned, when the diamonds left after reservations cover the
        // price, or when the item is already checked so it can be unchecked. With 100 diamonds and
        // 30 reserved, a second item costing 30 passes since 70 ≥ 30.
        if (0 < itemNum || SaveData.instance.data.diamondPoint - diamondDummy >= price || stageItem.checkSprite.gameObject.activeSelf)
        {
            // The check mark follows what SetItemInGame returns.
            stageItem.checkSprite.gameObject.SetActive(paddleManager.SetItemInGame((PaddleManager.Type)itemBoxType));
            // Items not in stock reserve their price while checked and release it when unchecked;
            // diamonds are only spent in BuyItem.
            if (itemNum <= 0)
            {
                if (stageItem.checkSprite.gameObject.activeSelf)
                {
                    diamondDummy += price;
                }
                else
                {
                    diamondDummy -= price;
                }
            }
        }
        else
        {
            // Not enough diamonds: the diamond shop opens.
            diamondShopWindow.openFlag = true;
        }
    }

    public bool buyFlag = false;

    /// <summary>
    /// For each checked item with no stock, its price is charged and BuySccessItem is called; then
    /// one is taken from that item's stock.
    /// </summary>
    private void BuyItem()
    {
        if (lazerItem.checkSprite.gameObject.activeSelf)
        {
            if (SaveData.instance.data.lazerItem <= 0)
            {
                SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(lazerItem.buyButton.itemType);
                lazerItem.buyButton.BuySccessItem();
            }
            --SaveData.instance.data.lazerItem;
        }

        if (barrierItem.checkSprite.gameObject.activeSelf)
        {
            if (SaveData.instance.data.barrierItem <= 0)
            {
                SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(barrierItem.buyButton.itemType);
                barrierItem.buyButton.BuySccessItem();
            }
            --SaveData.instance.data.barrierItem;
        }
        if (bigItem.checkSprite.gameObject.activeSelf)
        {
            if (SaveData.instance.data.bigItem <= 0)
            {
                SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(bigItem.buyButton.itemType);
                bigItem.buyButton.BuySccessItem();
            }
            --SaveData.instance.data.bigItem;
        }
        // The reserved diamonds are spent now, so the reservation is cleared.
        diamondDummy = 0;
        diamondDummyNow = 0;
        buyFlag = true;
    }

    /// <summary>
    /// Clears every check mark; diamondDummy is not touched here.
    /// </summary>
    private void BuyEnd()
    {
        lazerItem.checkSprite.gameObject.SetActive(false);
        barrierItem.checkSprite.gameObject.SetActive(false);
        bigItem.checkSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Calls UseItem on each checked item, which unchecks it and releases any reserved diamonds.
    /// </summary>
    private void CancelItem()
    {
        if (lazerItem.checkSprite.gameObject.activeSelf)
        {
            UseItem("Lazer");
        }

        if (barrierItem.checkSprite.gameObject.activeSelf)
        {
            UseItem("Barrier");
        }

        if (bigItem.checkSprite.gameObject.activeSelf)
        {
            UseItem("Big");
        }
    }

    public GameObject itemObj;
    public StageItem lazerItem;
    public StageItem barrierItem;
    public StageItem bigItem;
    public UILabel itemHelpLabel;
    public MessageWindow diamondShopWindow;
    public MessageWindow itemShopWindow;

    //ダイヤモンド

    public UILabel diamondNum;
    public UILabel diamondNumDummy;
    /// <summary>
    /// diamondDummy is the total reserved by checked items; diamondDummyNow moves one step per
    /// frame toward it for the animated label.
    /// </summary>
    public int diamondDummy = 0;
    public int diamondDummyNow = 0;
    public UISprite saleSprite;

    /// <summary>
    /// The dummy label shows while a reservation exists or the count is still moving, and shows
    /// diamondPoint minus diamondDummyNow. Reserving 30 counts down by 1 per frame over 30 frames.
    /// </summary>
    private void UpdateDiamond()
    {
        diamondNumDummy.gameObject.SetActive(diamondDummyNow != diamondDummy || diamondDummy != 0);

        if (diamondNumDummy.gameObject.activeSelf)
        {
            diamondNum.gameObject.SetActive(false);

            if (diamondDummyNow > diamondDummy)
            {
                --diamondDummyNow;
            }
            else if (diamondDummyNow < diamondDummy)
            {
                ++diamondDummyNow;
            }

            diamondNumDummy.text = (SaveData.instance.data.diamondPoint - diamondDummyNow).ToString();
        }
        else
        {
            diamondNum.gameObject.SetActive(true);
            diamondNum.text = SaveData.instance.data.diamondPoint.ToString();
        }
        if (saleSprite != null)
        {
            saleSprite.gameObject.SetActive(DiamondShop.SaleFlag);
        }
    }
}
