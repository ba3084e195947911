/*
 * Drives the stage editor screen. On load it sends a create-stage action record and restores the
 * last exported stage text from PlayerPrefs into StageData. It then has CreateBlockManager build a
 * 14 by 17 grid, and each frame it shows the current block count. ExportStage and End turn the
 * grid back into stage text, one character per cell, and store it in PlayerPrefs, StageData and
 * the static createStageData. The remaining methods handle retries, star saving, the result
 * sequence and advertising, coordinated through the static gameMode and firstClearFlag.
 */
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using System.Collections.Generic;     // リストを使ってみる　
using LitJson;
using Cross.Android.Ad;

public class CreateStageModeManager : MonoBehaviour
{
    public enum GameMode
    {
        Init,
        Game,
        Clear,
        Result,
        GameOver,
        Miss,
        Stop,
        End,
    }

    public List<CallMethod> clearCallMethodList = new List<CallMethod>();
    public List<GameObject> resultEndButtonList = new List<GameObject>();
    /// <summary>
    /// PlayerPrefs key under which the exported stage text is kept between sessions; Start reads it
    /// back.
    /// </summary>
    public const string ReadCreateStageKey = "read_create_stage_key";

    /// <summary>
    /// SaveStarData sets this when the cleared stage is the next unplayed one and not the last
    /// stage. Retry and StageBack consume it to play the map's advance motion.
    /// </summary>
    private static bool firstClearFlag;

    #region Public field

    [SerializeField]
    public UILabel resultLabel;
    private float curve;
    bool gameresult = false;
    bool gameOverFlg = false;
    public GameObject backGround;
    public UISprite filter;
    public LevelUpManager levelUpManager;
    public LevelMeter levelMeter;


    public bool colerEraizer = false;
    public bool deleteOne = false;   // 1マスを消すアイテム

    public MessageWindow messageWindow;
    #endregion

    #region Static field

    [System.NonSerializedAttribute]
    public static GameMode gameMode = GameMode.Init;

    #endregion

    #region Private field

    private GameMode initMode;

    private ORMAccess refORMAccess;
    private List<Tbl_Stage> listStage;
    #endregion

    #region Public method

    [SerializeField]
    public ResultWindow resultWindow;

    private int stageNo; //つぎのボールの所（左下ステージ）につかう

    public UILabel blockNumLabel;
    private float playTime = 0.0f;

    public int restTouchTotal;
    private float restTouchValue;
    public float gametimer;
    public bool clearCondition = false;
    public MessageWindow diamondWindow;

    #endregion
    public CreateBlockManager blockManager;
    public Score score;

    [HideInInspector]
    public bool resultFlag = false;

    public int prevStarTotal;       // プリスターの数
    private int starTotal = 0;           // 今のスター数
    private bool retryFlag = false;

    public BuyDiamondButton lifeBuyButton;

    bool animationflag = false;

    public MessageWindow continueWindow;
    //駒
    public StarManager starManager;
    private bool newCat = false;
    private bool endFlag;

    public MessageWindow lastStageClearWindow;

    [SerializeField]
    AdController adResultInterstitial; // リザルト画面でのインタースティシャル広告

    bool gameOver = false;            // ゲームオーバーの時のフラグ trueの時はコンティニューがない
    private float speed = 10;         

	public GameObject obj;			// メニュー

    public List<GameObject> adIconRewardTopList;
    public List<GameObject> adIconRewardDownList;
    private int adDispStage;
    public UILabel errorLabel;
    public MessageWindow errorWindow;

    public MessageWindow tryMessageWindow;
    public MessageWindow stageDataWindow;
    public UIInput stageDataExport;

    int objBlock;
    public static string createStageData;

    public string colerEraizerKey = "colerEraizerNum";
    public string deleteOneKey = "DeleteOneNum";

    public int bet = 50; //必要とする花火の数

    void Awake()
    {
        // The counter is lowered together with each close, so it never drops below zero here.
        if (BannerObject.bannerviewCount > 0)
        {
            BannerObject.bannerviewCount--;
            BannerObject.controller.Close();
        }
        gameMode = GameMode.Init;

        SendAction(true);
    }

    // Use this for initialization
    void Start()
    {
        // An empty stored string means nothing was exported yet; StageData is then left as it was
        // before StartCreate reads it.
        string tryStageData = PlayerPrefs.GetString(ReadCreateStageKey, string.Empty);
        if(tryStageData != string.Empty)
        {
            StageData.SetTryStageData(tryStageData);
        }
        BlocksInstantiate();
    }
    void BlocksInstantiate()
    {
        blockManager.numX = 14;
        blockManager.numY = 17;
        blockManager.StartCreate();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateTimer();
        // blockNum counts every non-empty cell, object blocks included.
        blockNumLabel.text = CreateBlock.blockNum.ToString();
    }

    void UpdateTimer()
    {
        playTime += Time.deltaTime;
    }
    //ライフ減らす処理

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

    void UpdateRestTouch()
    {
    }

    void RestTouchDecrement()
    {
        restTouch -= 1; ;
    }
    void InitAnalytics()
    {

    }
    // ステージクリアをチェック
    static bool CheckFirstClear(int stageStarsCount)
    {
        // True when the current stage is the next one without stars. For example, three recorded
        // entries and stage 4 give 4 - 1 == 3.
        return WorldManager.GetStageNumber() - 1 == stageStarsCount;
    }

    //もっかいが押された時コールバック
    void Retry()
    {
        // retryFlag stops a second press from starting another scene load.
        if (retryFlag)
        {
            return;
        }
        retryFlag = true;
        if (firstClearFlag)
        {
            firstClearFlag = false;
            StageMapManager.SetNextStageMotion();
            SceneManager2.instance.Load("StageSelect000");
        }
        else
        {
            StageSelectManager.ReadyWindowStartOpen = true;// リトライ押した場合はアイテム通知をスルーする
            SceneManager2.instance.Load("StageSelect000");
        }
    }

    void RetrySameStage()
    {
        if (retryFlag)
        {
            return;
        }
        // Item effects are switched off before the chance check, so they stay off even when the
        // buy window opens instead. retryFlag is set only when a reload starts, so the button
        // works again after buying.
        PaddleManager.itemBarrier = false;  //泡消しゴム使用中にやられたら気泡が残ってる不具合修正
                                            //アイテムの効果切る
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
    public static void SaveStarData(int stageNumber, int starTotal)
    {
        firstClearFlag = false;
        int nowStageStarsCount = WorldManager.GetStageStarsCount();
        List<int> nowStageStars = WorldManager.GetStageStars();

        // 初クリアか判定
        if (CheckFirstClear(nowStageStarsCount))
        {
            // Example: three entries with ten stages gives 4 < 10, so the flag is set.
            if (nowStageStarsCount + 1 < WorldManager.GetStageTotal())
            {
                firstClearFlag = true;
                //最終ステージの場合は初クリアでもマップ進めない。
            }
        }

        List<int> newStageStars = new List<int>();
        // Copies the saved entries, puts starTotal at index stageNumber - 1, and stops once i
        // passes the end of the new list. Example: saved [3, 2, 1] with stageNumber 2 yields [3,
        // starTotal, 1]; with stageNumber 4 it yields [3, 2, 1, starTotal].
        for (int i = 0; ; i++)
        {
            if (i == stageNumber - 1)
            {
                //今回クリアを記録
                newStageStars.Add(starTotal);
            }
            else if (i < nowStageStarsCount)
            {
                newStageStars.Add(nowStageStars[i]);
            }
            if (i >= newStageStars.Count)
            {
                break;
            }
        }

        WorldManager.SaveStarData(newStageStars, stageNumber, starTotal);
    }

    public void ModeResult()
    {
        continueWindow.Close();
        gameMode = GameMode.Result;
    }

    private void Stop()
    {
        // Pausing hides obj; CloseMenu returns to Game mode and shows it again.
        gameMode = GameMode.Stop;
        obj.SetActive(false);
    }

    private void CloseMenu()
    {
        gameMode = GameMode.Game;
        obj.SetActive(true);
    }

    void StageBack()
    {
        if (firstClearFlag)
        {
            firstClearFlag = false;
            StageMapManager.SetNextStageMotion();
        }
        // Unlike Retry, this clears ReadyWindowStartOpen before returning to stage select.
        StageSelectManager.ReadyWindowStartOpen = false;
        SceneManager2.instance.Load("StageSelect000");
    }
    void StartLevelUpAnime()
    {
        //パッドレベルアップがあったらキャラが吹っ飛ぶ、なければ星表示へ
        if (levelUpManager.levelUp == false)
        {
            // Points the level meter's callback either at this object's CloseLevelUpAnime or at
            // levelUpManager.Open. It then starts the new-star tween or goes straight to
            // CloseLevelUpAnime. That method sets endFlag, finishes the level-up and leads through
            // ShowAd to AllEnd.
            levelMeter.callMethod.target = this.gameObject;
            levelMeter.callMethod.methodName = "CloseLevelUpAnime";
        }
        else
        {
            levelMeter.callMethod.target = levelUpManager.gameObject;
            levelMeter.callMethod.methodName = "Open";
        }
        if(starManager.newStarFlag)
        {
            //新しい星が出るなら星から光
            starManager.StartNewStarTween();
        }
        else
        {
            CloseLevelUpAnime();
        }
    }

    void EndLevelUpAnime()
    {
        // Adds only the stars gained this time, starTotal minus prevStarTotal, to the meter.
        levelMeter.AddHaveStar(starTotal - prevStarTotal);
     
    }

    void CloseLevelUpAnime()
    {
        endFlag = true;
        levelUpManager.Finish();

        ShowAd();   // 全部終わったので広告を出す
    }

    void LastStageCheck()
    {
        // Does nothing until CloseLevelUpAnime sets endFlag. The message appears only for the last
        // stage in Normal or Difficult world mode, in English unless the language check reports
        // Japanese.
        if (!endFlag)
        {
            return;
        }
        if (stageNo == WorldManager.GetStageTotal())
        {
            if (WorldManager.worldMode == WorldManager.Mode.Normal || WorldManager.worldMode == WorldManager.Mode.Difficult)
            {
                lastStageClearWindow.text = !MainManager.instance.GetLanguageIsJapanese(false) ? 
                    "Last stage is cleared!\nPlease wait until \naddition of more stages." : 
                    "最終ステージをクリアしました。\nステージ追加のアップデートまで\nもうしばらくお待ちください。";
                lastStageClearWindow.openFlag = true;
            }
        }
    }

    //前回のプレイできるステージスター数
    int GetPrevStarTotal(int stageNumber, int stageStarsCount)
    {
        // Example: stage 5 with four recorded entries returns 0; stage 2 returns the stars saved
        // at index 1.
        if (stageNumber > stageStarsCount)
        {
            // お初のステージはスターが獲れないように
            return 0;
        }
        return WorldManager.GetStageStars()[stageNumber - 1];
    }

    /// <summary>
    /// ゲーム自体も終了しているか、リザルトで一時的に非表示にするかの判定もあるかと、、、
    /// </summary>
    /// <param name="dispFlag">If set to <c>true</c> disp flag.</param>
    void SetResultEndButton(bool dispFlag)
    {
        if (resultEndButtonList != null )
        {
            for (int i = 0, length = resultEndButtonList.Count; i < length; ++i)
            {
                resultEndButtonList[i].SetActive(dispFlag);
            }
        }
    }

    private void ShowAd()
    {
        // InitAd fills adDispStage; while it is 0, this check passes for any count. When the
        // interstitial is shown, it calls AllEnd once it finishes; otherwise AllEnd runs at once.
        if(SaveData.instance.data.stageStars.Count >= adDispStage-1)
        {
            // インタースティシャル広告表示
            adResultInterstitial.Show(AllEnd);
        }
        else
        {
            AllEnd(false);
        }
    }

    // リザルト広告の後片付け
    private void AllEnd(bool dummy)
    {
        // Ends the result sequence in order: the last-stage check, the end buttons shown, then the
        // information dialog with argument 2.
        Debug.Log("AllEnd");

        LastStageCheck();   // ラストステージだったらクリアしたよのメッセージを出す

        SetResultEndButton(true);

        MainManager.instance.OpenInformationDialog(2);
    }

    //広告
    void InitAd()
    {
        adDispStage = DiamondShop.AdDispStage;
        if (SaveData.instance.data.stageStars.Count >= adDispStage - 1)
        { 
            SetResultFooterIconAd(adIconRewardTopList, DiamondShop.ResultHeaderPercentage, DiamondShop.ResultHeaderNum);
            // AdUserCheck chooses which percentage and count apply to the footer icons.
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

    void SetResultFooterIconAd(List<GameObject> list, int percentage, int dispNum)
    {
        // One roll decides for the whole list. Range(0, 100) yields 0 to 99, so percentage 30
        // shows the icons 30 times in 100. The first dispNum slots are then activated; a null slot
        // is skipped but still uses up its index.
        if(Random.Range(0, 100) < percentage)
        {
            for(int i = 0, length = list.Count; i < length; ++i)
            {
                if(list[i]==null)
                {
                    continue;
                }
                if(i<dispNum)
                {
                    list[i].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 本出力
    /// </summary>
    void ExportStage()
    {
        // GetStageDataChara increments objBlock as it writes object cells, so objBlock is zeroed
        // before each serialization.
        objBlock = 0;

        int warpNum = 0;                  //ワープカウント
        // Warps are counted first: zero or exactly two pass, while one or more than two lead to
        // the error window.
        for (int i = 0; i < blockManager.numY; i++)
        {
            for (int h = 0; h < blockManager.numX; h++)
            {
                if (blockManager.blocks[i, h].blockmode == CreateBlock.Mode.Warp)
                {
                    warpNum++;
                }
            }
        }


        string stageBlocks = string.Empty;
       
        for (int i = 0; i < blockManager.numY; i++)
        {
            // Each row becomes a quoted run of numX characters. Rows are joined with "+" and a
            // newline, and the last row ends with a comma.
            stageBlocks += "\"";
            for (int h = 0; h < blockManager.numX; h++)
            {
                stageBlocks += GetStageDataChara(blockManager.blocks[i, h].blockmode, blockManager.blocks[i, h]);
            }

            if (i + 1 < blockManager.numY)
            {
                stageBlocks += "\"+\n";
            }
            else
            {
                stageBlocks += "\",\n";
            }
        }
        string resultStageData = "\"" + blockManager.numX + "\",\n";
        resultStageData += "\"" + blockManager.numY + "\",\n";
        // The score lines use the blocks that are not object cells, blockNum minus objBlock. They
        // sit where UserStage expects the two-star and three-star scores; for example, 10 such
        // blocks give "1200" and "1500".
        resultStageData += "\"" + (CreateBlock.blockNum - objBlock)*100*1.2 + "\",\n";
        resultStageData += "\"" + (CreateBlock.blockNum - objBlock) * 100 *1.5 + "\",\n";
        resultStageData += stageBlocks;
        if (warpNum == 1)        //ワープがたりない場合
        {
            errorLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ?
                    "Please arragng two warps." :
                    "ワープは必ず2つ配置してください。";
            errorWindow.Open();
        }
        else if (warpNum > 2)         //ワープが複数の場合
        {
            errorLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ?
                    "You cannot arrang two more warps." :
                    "ワープが2つ以上配置されています。";
            errorWindow.Open();
        }
        else if (CreateBlock.blockNum - objBlock <= 0)
        {
            errorLabel.text = !MainManager.instance.GetLanguageIsJapanese(false) ?
                    "Please arrage more than one block." :
                    "ブロックを１つ以上配置してください。";
            errorWindow.Open();
        }
        else
        {
            // On success the text goes to the export field, the static copy, StageData and
            // PlayerPrefs, and NewStageModeManager.TryFlag is set before the try window opens.
            stageDataExport.value = resultStageData;
            createStageData = resultStageData;
            StageData.SetTryStageData(resultStageData);
            PlayerPrefs.SetString(ReadCreateStageKey, resultStageData);
            NewStageModeManager.TryFlag = true;
            tryMessageWindow.Open();
        }
    }

    /// <summary>
    /// Maps one cell to its stage character, the inverse of how CreateBlockManager.StartCreate
    /// reads it. Normal writes its life, so life must stay within 1 to 9 to keep one character per
    /// cell. Hard, Bumper, Bomb, Direction and Warp add to objBlock. A Direction value outside 1 to
    /// 4 still counts and is written as "0".
    /// </summary>
    string GetStageDataChara(CreateBlock.Mode mode, CreateBlock block)
    {
        CreateBlock.Mode blockMode = mode;
        switch (blockMode)
        {
            case CreateBlock.Mode.None:
                {
                    return "0";
                }
            case CreateBlock.Mode.Normal:
                {
                    return block.life.ToString();
                }
            case CreateBlock.Mode.Hard:
                {
                    objBlock++;
                    return "h";
                }
            case CreateBlock.Mode.Bumper:
                {
                    objBlock++;
                    return "b";
                }
            case CreateBlock.Mode.Bomb:
                {
                    objBlock++;
                    return "B";
                }
            case CreateBlock.Mode.BottomHard:
                {
                    return "u";
                }
            case CreateBlock.Mode.Direction:
                {
                    objBlock++;
                    switch (block.directionNum)
                    {
                        case 1:
                            {
                                return "↑";
                            }
                        case 2:
                            {
                                return "↓";
                            }
                        case 3:
                            {
                                return "←";
                            }
                        case 4:
                            {
                                return "→";
                            }
                    }
                    break;
                }
            case CreateBlock.Mode.Warp:
                {
                    objBlock++;
                    return "w";
                }
        }
        return "0";

    }

    /// <summary>
    /// Serializes the grid the same way ExportStage does, but without the warp and block checks,
    /// then stores the text and returns to stage select.
    /// </summary>
    void End()
    {
        objBlock = 0;
        string stageBlocks = string.Empty;
        for (int i = 0; i < blockManager.numY; i++)
        {
            stageBlocks += "\"";
            for (int h = 0; h < blockManager.numX; h++)
            {
                stageBlocks += GetStageDataChara(blockManager.blocks[i, h].blockmode, blockManager.blocks[i, h]);
            }

            if (i + 1 < blockManager.numY)
            {
                stageBlocks += "\"+\n";
            }
            else
            {
                stageBlocks += "\",\n";
            }
        }
        string resultStageData = "\"" + blockManager.numX + "\",\n";
        resultStageData += "\"" + blockManager.numY + "\",\n";
        resultStageData += "\"" + (CreateBlock.blockNum  - objBlock) * 100 * 1.2 + "\",\n";
        resultStageData += "\"" + (CreateBlock.blockNum - objBlock) * 100 * 1.5 + "\",\n";
        resultStageData += stageBlocks;

        stageDataExport.value = resultStageData;
        createStageData = resultStageData;
        StageData.SetTryStageData(resultStageData);
        PlayerPrefs.SetString(ReadCreateStageKey, resultStageData);
        SceneManager2.instance.Load("StageSelect000");
    }

    public void SendActionTestStage()
    {
        SendAction(false);
    }
    
    //アクションを送信する
    public void SendAction(bool createStage)
    {
        // Parameters go as alternating name and value entries. action_category is "1" for opening
        // the editor and "2" for a test play. The request is created and started only while
        // BlockManager.testFlag is false.
        List<string> paramList = new List<string>();
        paramList.Add("device_id");
        paramList.Add(Global.deviceId);

        paramList.Add("action_category");
        string actionStr = createStage ? "1" : "2";
        paramList.Add(actionStr);

        paramList.Add("app_ver");
        paramList.Add("1");

        if (!BlockManager.testFlag)
        {
            JsonOperation ates = JsonManager.Create("https://stage-api.example/HittingBall_2Web/rest/history/insertUserAction_2", paramList.ToArray());
            ates.Start();
        }
    }
}
