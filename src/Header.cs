using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ヘッダー
/// </summary>
public class Header : MonoBehaviour
{
    /// <summary>
	/// 星の数のラベル
	/// </summary>
	public UILabel starLabel;
	
	/// <summary>
	/// 時間のラベル
	/// </summary>
	public UILabel timerLabel;

	/// <summary>
	/// ハートのラベル
	/// </summary>
	public UILabel heartLabel;
	
	/// <summary>
	/// 命購入ボタン
	/// </summary>
	public BuyDiamondButton lifePointBuyButton;
	
	/// <summary>
	/// ショップウィンドウ
	/// </summary>
	public MessageWindow shopWindow;
	
	/// <summary>
	/// ダイアモンドショップウィンドウ
	/// </summary>
	public MessageWindow diamondShopWindow;
	
	/// <summary>
	/// コインショップウィンドウ
	/// </summary>
	public MessageWindow coinShopWindow;

	/// <summary>
	/// 家具ショップのウィンドウ
	/// </summary>
	public MessageWindow furnitureShopWindow;

	/// <summary>
	/// 家具ショップの説明のオブジェクト
	/// </summary>
	public GameObject furnitureHelpObject;

	/// <summary>
	/// 家具ショップのTapJoyのオブジェクト
	/// </summary>
	public GameObject furnitureShopTapJoyObject;

	/// <summary>
	/// 通常ショップのTapJoyのオブジェクト
	/// </summary>
	public GameObject normalShopTapJoyObject;

	/// <summary>
	/// ダイアの数
	/// </summary>
	public UILabel diamondNum;
	
	/// <summary>
	/// ダイアの数（ダミー）
	/// </summary>
	public UILabel diamondNumDummy;

	/// <summary>
	/// Target offset for the rolling dummy diamond count; a non-zero value keeps the dummy label
	/// shown.
	/// </summary>
	public int diamondDummy;

	/// <summary>
	/// Current rolling offset, stepped one unit per frame toward diamondDummy.
	/// </summary>
	public int diamondDummyNow;
	
	/// <summary>
	/// セール中用画像
	/// </summary>
	public UISprite saleSprite;
	
	/// <summary>
	/// コインの数
	/// </summary>
	public UILabel coinNum;

	/// <summary>
	/// コイン用セール中画像
	/// </summary>
	public UISprite coinSaleSprite;

	/// <summary>
	/// ネコの数
	/// </summary>
	public UILabel catNum;
	
	/// <summary>
	/// ネコ小屋のパネル
	/// </summary>
	public GameObject catHousePanel;

	/// <summary>
	/// 指用スプライト
	/// </summary>
	public UISprite fingerSprite;

	/// <summary>
	/// ステージ移動ボタン
	/// </summary>
	public GameObject sceneMoveButton;

	/// <summary>
	/// ステージ移動ボタンのスプライト
	/// </summary>
	public UISprite sceneMoveButtonSprite;

	/// <summary>
	/// 解析イベント用ボタン
	/// </summary>
	public Cross.Android.Analytics.AnalyticsButton sceneMoveAnalyticsButton;

	/// <summary>
	/// ステージ移動ボタンの
	/// </summary>
	public TouchMessage SceneMoveButtonMessage;

	/// <summary>
	/// ショップボタン
	/// </summary>
	public GameObject shopButton;

	/// <summary>
	/// 家具ショップボタン
	/// </summary>
	public GameObject furnitureShopButton;
	
	/// <summary>
	/// ヘルプマネージャー
	/// </summary>
	public HelpManager helpManager;

	/// <summary>
	/// ネコ用ヘルプボタン
	/// </summary>
	public GameObject catHelpButton;
	
	/// <summary>
	/// ネコ用のヘルプマネージャー
	/// </summary>
	public HelpManager catHelpManager;
	
	/// <summary>
	/// 命足りないウィンドウ
	/// </summary>
	public NoLifeWindow noLifeWindow;
	
	/// <summary>
	/// 来客モード用のボタン
	/// </summary>
	public GameObject visitButton;

	/// <summary>
	/// げんじょうきどボタン
	/// </summary>
	public GameObject visitReturnButton;

	/// <summary>
	/// 記録用のボタン
	/// </summary>
	public GameObject strokeRankingButton;
	
	/// <summary>
	/// イベント切り替え
	/// </summary>
	public GameObject eventSwitchButton;

	/// <summary>
	/// コインを使うボタン
	/// </summary>
	public GameObject coinButton;
	
	/// <summary>
	/// ネコ小屋に移動させたときのコインボタンの位置
	/// </summary>
	public Vector3 coinButtonPos;

	/// <summary>
	/// イベントウィンドウを開くボタン
	/// </summary>
	public GameObject eventButton;

	/// <summary>
	/// イベントの地図に戻るボタン
	/// </summary>
	public GameObject eventMapBackButton;
	
	/// <summary>
	/// イベントの地図に戻るボタンのラベル
	/// </summary>
	public UILabel eventMapBackButtonLabel;

	/// <summary>
	/// 実績ボタン
	/// </summary>
	public GameObject achieveButton;

	/// <summary>
	/// ヘルプボタン
	/// </summary>
	public GameObject helpButton;

	/// <summary>
	/// 次のシーンでイベントウィンドウを開けるかどうかのフラグ
	/// </summary>
	public static bool EventWindowStartOpen;

	/// <summary>
	/// ウィークリーイベントボタン
	/// </summary>
	public GameObject weeklyEventButton;

	/// <summary>
	/// 次のシーンでイベントウィンドウを開けるかどうかのフラグ
	/// </summary>
	public static bool WeeklyEventWindowStartOpen;

	/// <summary>
	/// レベルが足りないウィンドウ
	/// </summary>
	[SerializeField]
	private MessageWindow levelShortageWindow;
	
	/// <summary>
	/// むずかしいボタン
	/// </summary>
	[SerializeField]
	private GameObject difficultButton;

	/// <summary>
	/// ボタンのレベルが足りない為のスプライト
	/// </summary>
	[SerializeField]
	private GameObject difficultButtonLevelLockSprite;

	/// <summary>
	/// むずかしいボタンのスプライト
	/// </summary>
	[SerializeField]
	private UISprite difficultButtonSprite;

	/// <summary>
	/// むずかしいバルーン
	/// </summary>
	[SerializeField]
	private GameObject difficultBaloon;

	/// <summary>
	/// むずかしいバルーンにあるどれでもFree!
	/// </summary>
	[SerializeField]
	private GameObject difficultFree;

	/// <summary>
	/// むずかしいバルーンにあるどれでもFree!の文字
	/// </summary>
	[SerializeField]
	private UILabel difficultBaloonLabel;

	/// <summary>
	/// 開放アイテムでヘッダーを隠すようにするオブジェクト
	/// </summary>
	public List<GameObject> hideHeaderObjectList = new List<GameObject>();

	/// <summary>
	/// ハイド用フラグキー
	/// </summary>
	private const string HideHeaderFlagKey = "HideHeaderFlagKey";
	/// <summary>
	/// Flips on each furniture shop opening while the reward entry at index 3 is shown, so help and
	/// reward panels alternate.
	/// </summary>
	private bool helpDispFlag = true;

	/// <summary>
	/// 前のワールドのモード
	/// </summary>
	private static WorldManager.Mode prevWorldMode = new WorldManager.Mode();

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		//シーンにあるオブジェクトの初期化でアクティブフラグをセットする
		InitSceneObject();
		//ダイアモンドのショップの情報をロードする
		DiamondShop.LoadProductInfo();
		//ゲーム内の星の数を初期化する
		InitStar();
		
		// 来客モードだったら消す
		if (VisitManager.VisitMode) {
			// Disabling here stops Update from running, so nothing in the header refreshes while
			// visiting.
			gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		//寿命の表示を更新する
		UpdateLife(timerLabel);
		//ショップの表示を更新する
		UpdateShop();
		//ダイアの数の表示を更新する
		UpdateDiamond();
		//ネコの数の表示を更新する
		UpdateCatNum();
		//イベントウィンドウの表示を更新する
		UpdateEventWindow();
		
		// Consumes the weekly start-open flag once per frame, the same way as the regular event
		// flag.
		UpdateWeeklyEventWindow();

		//難しい・簡単ボタンの更新
		UpdateDifficultButton();
	}

	/// <summary>
	/// ゲーム内の星の数を初期化する
	/// </summary>
	private void InitStar()
	{
		// Set only once at start; the star label does not follow stars earned later in the scene.
		starLabel.text = WorldManager.getStageStarsNumAll().ToString();
	}

	/// <summary>
	/// Life display is handled entirely by UpdateLife each frame.
	/// </summary>
	private void InitLife()
    {
    }
	
	/// <summary>
	/// 寿命を更新する
	/// </summary>
	/// <param name='label'>
	/// Label.
	/// </param>
	public void UpdateLife(UILabel label)
	{
		//セーブデータが０じゃなかったら通る
		if(SaveData.instance.data.chancePoint > 0)
        {
            //ハートのラベルをセーブデータのチャンスポイントを渡してテキストを変更する
			heartLabel.text = ( SaveData.instance.data.chancePoint - Heart.HeartAnimeNum ).ToString () ;
		}
		//通らない場合
		else
        {
            //チャンスポイントを０にする
			heartLabel.text = "0";
		}
		
		//寿命の情報を記録する用の文字列を生成する
		string timeLabel;
		
		//チャンスポイントが５以上の場合に文字列フルにして、それ以下の場合に時間をいれて表示させる
		if( SaveData.instance.data.chancePoint >= 5 )
		{
			// At five or more lives the timer is hidden, so the text is never seen.
			label.text = "FULL";
			// Hidden rather than cleared, so the next refill countdown reappears in the same
			// label.
			label.gameObject.SetActive( false );
		}
		else
		{
			// Remaining refill time in seconds, shown as mm:ss; e.g. 125.7 truncates to 125,
			// giving "02:05".
			timeLabel = string.Empty;
			// Minutes over 99 still print with all digits, since "00" is only a minimum width.
			timeLabel +=  ( ( int )SaveData.instance.data.addChanceTimer / 60 ).ToString ( "00" ) + ":"
						+ ( ( int )SaveData.instance.data.addChanceTimer % 60 ).ToString ( "00" );
			// The label passed in is written, not always timerLabel, so other screens can reuse
			// this.
			label.text = timeLabel;
			// Re-shown every frame while below five lives.
			label.gameObject.SetActive ( true ) ;
		}

	}
	
	/// <summary>
	/// 寿命購入ウィンドウを開く
	/// </summary>
	public void OpenLifePointBuyWindow()
	{
		// Purchase flow lives in the button; the header only forwards the tap.
		lifePointBuyButton.OpenBuyWindow();
	}

	/// <summary>
	/// ショップを開く
	/// </summary>
	private void OpenShopWindow()
	{
		// Windows open by flag, so the actual opening happens on their own update.
		shopWindow.openFlag = true;
	}
	
	/// <summary>
	/// ダイアモンドショップを開くかどうかのフラグを設定する
	/// </summary>
	private void OpenDiamondShopWindow()
	{
		// Same flag pattern as the general shop.
		diamondShopWindow.openFlag = true;
	}
	
	/// <summary>
	/// コインショップを開くかどうかのフラグを設定する
	/// </summary>
	public void OpenCoinShopWindow()
	{
		// Public so the coin button or other screens can open the coin shop directly.
		coinShopWindow.openFlag = true;
	}

	/// <summary>
	/// 家具ショップを開くかどうかのフラグを設定する
	/// </summary>
	private void OpenFurnitureShopWindow()
	{
		// Index 3 of the reward list is the furniture shop entry, matching the visibility set in
		// InitSceneObject.
		if( DiamondShop.TapjoyAndCARewardList[ 3 ].show )
		{
			// The help panel shows on one opening and the reward panel on the next.
			this.furnitureHelpObject.SetActive( helpDispFlag );
			// Always the opposite of the help panel, so only one is visible.
			this.furnitureShopTapJoyObject.SetActive( !helpDispFlag );
			// Toggled after use, so the first opening shows help because the flag starts true.
			helpDispFlag = !helpDispFlag;
		}
		else
		{
			// Without the reward entry the help panel is always shown and the toggle state is left
			// untouched.
			this.furnitureHelpObject.SetActive( true );
			this.furnitureShopTapJoyObject.SetActive( false );
		}

		// Set last so the window opens with the chosen panel already in place.
		furnitureShopWindow.openFlag = true;
	}

	/// <summary>
	/// ショップを更新する
	/// </summary>
	void UpdateShop()
	{
	}

	/// <summary>
	/// ダイヤモンドのラベルを更新する
	/// </summary>
	void UpdateDiamond()
	{
		//もし、ダイアモンドのダミーとダイヤモンドのラベルの値が違うか、ダイヤモンドが０じゃなかったら通る
		if( diamondDummyNow != diamondDummy || diamondDummy != 0 )
		{
			// Shown while an offset is rolling or pending, so the real count does not jump at
			// once.
			diamondNumDummy.gameObject.SetActive( true ) ;
		}
		else
		{
			// Only hidden when both offsets are zero, i.e. no pending change.
			diamondNumDummy.gameObject.SetActive( false ) ;
		}
		
		//ダイヤのダミーのオブジェクトがアクティブなら通る
		if( diamondNumDummy.gameObject.activeSelf )
		{
			// Real label and dummy are never shown together.
			diamondNum.gameObject.SetActive ( false ) ;
			
			//ダイアの現在の値がダミーの値より大きかったら値を１減らす
			if( diamondDummyNow > diamondDummy )
			{
				// One step per frame, so an offset of 30 takes 30 frames to settle.
				diamondDummyNow--;
			}
			//ダイアの現在の値がダミーの値より小さかったら値を１増やす
			else if( diamondDummyNow < diamondDummy )
			{
				// Moves upward the same way when the target offset is larger.
				diamondDummyNow++;
			}
			//ダイアのダミーの現在の値にセーブデータのダイアの数から現在のダミーの値を引いた数を代入する
			diamondNumDummy.text = ( SaveData.instance.data.diamondPoint - diamondDummyNow ).ToString();
		}
		//ダイアのダミーのオブジェクトがアクティブじゃない場合通る
		else
		{
			// Shown again once rolling is finished.
			diamondNum.gameObject.SetActive ( true ) ;
			//ダイアのテキストにセーブデータのダイアの数を代入する
			diamondNum.text = SaveData.instance.data.diamondPoint.ToString();
		}
		
		// Sale sprites are optional in some scenes, so null is skipped.
		if( saleSprite != null )
		{
			//ダイアのセールがあるか
			saleSprite.gameObject.SetActive( DiamondShop.SaleFlag ) ;
		}

		// Optional per scene like the diamond sale sprite.
		if( coinSaleSprite != null )
		{
			//コインのセールがあるか
			coinSaleSprite.gameObject.SetActive( DiamondShop.CoinSaleFlag ) ;
		}

		// Not every header layout has a coin label.
		if( coinNum != null )
		{
			//コインの所持数を更新
			coinNum.text = SaveData.instance.data.coinNum.ToString();
		}
	}
	
	/// <summary>
	/// ネコの数を更新する
	/// </summary>
	void UpdateCatNum()
	{
		// Shows current and capacity, e.g. "3/10"; refreshed every frame.
		catNum.text = CageManager.catNum + "/" + SaveData.instance.data.catCapacityCurrent;
	}

	/// <summary>
	/// シーンオブジェクトの初期化する
	/// </summary>
	void InitSceneObject() 
	{
		//シーンの名前がケージシーンだったらtrue
		bool cageSceneFlag = Application.loadedLevelName == "Cage";

		// Suffix appended to sprite names to choose the Japanese art.
		string endKanzi;
		// Passing true here, unlike the false used for labels.
		if ( MainManager.instance.GetLanguageIsJapanese( true ) )
		{
			// Sprite names such as "go_out_jp" and "go_home_jp" must exist in the atlas.
			endKanzi = "_jp";
		}
		else
		{
			// Empty suffix selects the default-language sprite.
			endKanzi = string.Empty;
		}


		//ネコ小屋パネルを非アクティブにする
		catHousePanel.SetActive( false );
		//イベントボタンを非アクティブにする
		eventButton.SetActive( false );
		//ウィークリーイベントボタンを非アクティブにする
		weeklyEventButton.SetActive( false );
		//イベントスイッチボタンを非アクティブにする
		eventSwitchButton.SetActive( false );
		//イベントの地図に戻るボタンを非アクティブにする
		eventMapBackButton.SetActive( false );
		//ネコ用ヘルプボタンを非アクティブにする
		catHelpButton.SetActive( false );

		//カゴシーンにいて、ネコのチュートリアル段階が進んでいればtrue
		achieveButton.SetActive( cageSceneFlag && CageManager.CatTutorialFlag ) ;
		
		//ヘルプボタンはヘルプフラグが起動していいなかったら表示させる
		helpButton.SetActive( !helpManager.HelpFlag && MainManager.instance.catFlag );
		//ログイン回数が５回以上なら、ヘルプボタンを消す
		if ( SaveData.instance.data.loginTotal >= 5 )
		{
			// After five logins the help button stays hidden even if help was never finished.
			helpButton.SetActive ( false );
		}
		
		//難しいか簡単か切り替えるボタンの表示設定
		InitDifficultButton( cageSceneFlag );
		
		//家具ショップボタンはカゴシーンにいれば表示する
		furnitureShopButton.SetActive ( cageSceneFlag );
		//家具ショップのTapjoyのオブジェクトのアクティブフラグをTapjoyの家具ショップのフラグに
		furnitureShopTapJoyObject.SetActive ( DiamondShop.TapjoyAndCARewardList[ 3 ].show ) ;
		//通常ショップのTapjoyのオブジェクトのアクティブフラグをTapjoyの通常ショップのフラグに
		normalShopTapJoyObject.SetActive ( DiamondShop.TapjoyAndCARewardList[ 4 ].show ) ;
		
		// コインボタンをケージシーンのとき
		if (cageSceneFlag)
		{
			//隠すリストにあるオブジェクトを探し出し、隠し出す
			InitHideHeaderObject();
			// コインボタンを家具ショップウィンドウの子にする
			coinButton.transform.parent = furnitureShopWindow.transform;
			// ネコ小屋の位置にセットする
			coinButton.transform.localPosition = coinButtonPos;
		}

		//もし、星の数が０だったら通る
		if ( SaveData.instance.data.stageStars.Count <= 0 )
		{
			//ステージ移動ボタンを非アクティブにする
			sceneMoveButton.SetActive( false );
			//家具ショップボタンを非アクティブにする
			furnitureShopButton.SetActive( false );
			//イベントボタンを非アクティブにする
			eventButton.SetActive ( false );
			//ウィークリーイベントボタンを非アクティブにする
			weeklyEventButton.SetActive( false );
			//実績ボタンを非アクティブにする
			achieveButton.SetActive ( false );
			//むずかしいボタンを非アクティブにする
			difficultButton.gameObject.SetActive( false );
			//イベントスイッチボタンを非アクティブにする
			eventSwitchButton.gameObject.SetActive( false );
		}
		else
		{
			//カゴシーンにいるかで、ステージセレクトMAPに移動するかケージシーンに移動するか分けるためにスプライトを変える
			if ( cageSceneFlag )
			{
				//カゴシーンならステージセレクトに移動だから、文字を変える
				sceneMoveButtonSprite.spriteName = "go_out" + endKanzi;
				//次のシーン名をステージセレクトにする
				SceneMoveButtonMessage.nextSceneName = "StageSelect000";
				//解析用のイベント名をカゴタブからステージセレクトタブに移動するに
				sceneMoveAnalyticsButton.label = "Cage_StageSelect";
			}
			else
			{
				//カゴシーンにいなかったらケージシーンに移動するので、
				sceneMoveButtonSprite.spriteName = "go_home" + endKanzi;
				//次のシーン名をケージシーンにする
				SceneMoveButtonMessage.nextSceneName = "Cage";
				//解析用のイベント名をステージセレクトタブからカゴタブに移動するに
				sceneMoveAnalyticsButton.label = "StageSelect_Cage";
			}
			
			//ステージ移動ボタンのアクティブフラグをネコがジェスチャしているかどうかでつける
			sceneMoveButton.SetActive( MainManager.instance.catFlag );
			
			//ステージ移動
			fingerSprite.gameObject.SetActive( !NameInputWindow.AlreadyNameInputFlag && !cageSceneFlag );
			
			//来客ボタン
			if( visitButton != null )
			{
				// 来客ボタンは、ケージにアクティブで、ヘルプが表示しておらず、来客じゃない状態でかつボタンが使用できるときに表示する
				visitButton.SetActive( cageSceneFlag && !helpButton.activeSelf && !VisitManager.VisitMode && DiamondShop.VisitButtonActive );
			}
			
			//げんじょうきど
			if( visitReturnButton != null )
			{
				// Return from a visit is only offered in the cage while visiting.
				visitReturnButton.SetActive( cageSceneFlag && !helpButton.activeSelf && VisitManager.VisitMode);
			}
			
			//記録用ボタン
			if( strokeRankingButton != null )
			{
				// Ranking is hidden while visiting and while the help button occupies the header.
				strokeRankingButton.SetActive( cageSceneFlag && !helpButton.activeSelf && !VisitManager.VisitMode);
			}
		}
	}

	/// <summary>
	/// Stored in PlayerPrefs so the hidden state survives restarts; defaults to shown.
	/// </summary>
	public static bool HideHeaderFlag
	{
		// Any stored value other than 1 counts as not hidden.
		get
		{
			// Missing key reads as 0, so a new install shows the header objects.
			return PlayerPrefs.GetInt( HideHeaderFlagKey, 0 ) == 1;
		}

		// Saved as 1 or 0 only.
		set
		{
			// PlayerPrefs is not saved explicitly here, so writing depends on Unity's own save on
			// quit.
			PlayerPrefs.SetInt( HideHeaderFlagKey, ( value )? 1:0 );
		}
	}

	/// <summary>
	/// ヘッダーを隠すフラグを逆にする
	/// </summary>
	public void SetHideHeaderObject()
	{
		// Flip first so the list refresh below reads the new value.
		HideHeaderFlag = !HideHeaderFlag;
		// Applies the flag immediately to every listed object.
		InitHideHeaderObject();
	}
	
	/// <summary>
	/// 隠すリストにあるオブジェクトを探し出し、隠し出す
	/// </summary>
	public void InitHideHeaderObject()
	{
		// Count is read once; the list must not change size during this loop.
		for( int i = 0, j = hideHeaderObjectList.Count; i < j; ++i )
		{
			// Destroyed or unassigned entries are skipped.
			if( hideHeaderObjectList[ i ] == null )
			{
				// Skipping keeps one missing entry from stopping the rest.
				continue;
			}
			// Every listed object gets the same state, the opposite of the flag.
			hideHeaderObjectList[ i ].SetActive( !HideHeaderFlag );
		}
	}

	/// <summary>
	/// ランキングボタンから、イベント地図に戻るボタンでレスポンスなしにするためのフラグ
	/// </summary>
	private void SetRankingToStage()
	{
		// Static flag read by the ranking screen; set just before the switch happens.
		RankingManager.stageSelectToRankingFlag = true;
	}

	/// <summary>
	/// イベントウィンドウを開く準備フラグ
	/// </summary>
	public void OpenEventWindow()
	{
		//次のシーンでのイベントウィンドウを開くフラグをたてる
		if ( StageSelectManager.ReadyActive ) 
		{
			// Already requested, so a second request does nothing.
			return;
		}
		// Static, so the request survives the scene change and is read by the stage select.
		StageSelectManager.ReadyActive = true;
	}

	/// <summary>
	/// イベントウィンドウを開く
	/// </summary>
	public void UpdateEventWindow()
	{
		// The label is only localized while the button is visible.
		if ( eventMapBackButton.activeSelf ) 
		{
			// Rewritten every frame, so a language change shows on the next frame.
			eventMapBackButtonLabel.text = ( MainManager.instance.GetLanguageIsJapanese ( true ) )
				? "もどる"
				: "Return";
		}
		
		// Reset every frame; the back-button handler only sees true when set later in the same
		// frame.
		AndroidBackButtonCustom.EventRankingFlag = false;
		
		// Static flag, set before loading this scene, consumed on the first frame.
		if ( EventWindowStartOpen )
		{
			// Cleared before opening so it runs only once even if the open is skipped.
			EventWindowStartOpen = false;
			// With no life window in the scene the event window opens without a check.
			if ( noLifeWindow != null )
			{
				// If the no-life window is showing, the request is dropped, not delayed.
				if ( !noLifeWindow.noLifeWindow.gameObject.activeSelf )
				{
					// Opening is skipped so the two windows do not overlap.
					OpenEventWindow();
				}
			}
			else
			{
				// Scenes without a life window always open the event window.
				OpenEventWindow();
			}
		}
	}

	/// <summary>
	/// Uses the same ReadyActive flag as the regular event window, so only one request can be
	/// pending.
	/// </summary>
	public void OpenWeeklyEventWindow()
	{
		//次のシーンでのイベントウィンドウを開くフラグをたてる
		if ( StageSelectManager.ReadyActive ) 
		{
			// A pending request of either kind blocks this one.
			return;
		}
		// Picked up by the stage select on the next scene.
		StageSelectManager.ReadyActive = true;
	}

	
	/// <summary>
	/// Mirrors UpdateEventWindow for the weekly event.
	/// </summary>
	public void UpdateWeeklyEventWindow()
	{
		// Cleared every frame like the regular event flag.
		AndroidBackButtonCustom.WeeklyEventRankingFlag = false;
		
		// Consumed once on the first frame after the scene loads.
		if ( WeeklyEventWindowStartOpen )
		{
			// Cleared first so the request never repeats.
			WeeklyEventWindowStartOpen = false;
			// A visible no-life window drops the request.
			if ( noLifeWindow != null )
			{
				// Request discarded while the life window is open.
				if ( !noLifeWindow.noLifeWindow.gameObject.activeSelf )
				{
					// Only runs when the life window is hidden.
					OpenWeeklyEventWindow();
				}
			}
			else
			{
				// Scenes without the window open directly.
				OpenWeeklyEventWindow();
			}
		}
	}
	
	/// <summary>
	/// レベルが足りないウィンドウを開くフラグをたてる
	/// </summary>
	/// <param name='level'></param>
	private void CheckLevel( string level )
	{
		// Entry point for button messages that pass the level as text; non-numeric text throws.
		CheckLevel( int.Parse ( level ), true );
	}

	/// <summary>
	/// ヘッダーのレベルが足りない用ウィンドウを開くフラグをたてる
	/// </summary>
	/// <param name='level'></param>
	public bool CheckLevel( int level, bool window )
	{
		//レベルが足りているかわからない場合に、取り敢えずスルーさせ　→　Level
		if ( SaveData.instance.data.newUser != 1 )
		{
			// Users not marked with newUser 1 always pass the level check.
			return true;
		}
		
		// Equal level passes; only a lower level blocks.
		if( SaveData.instance.data.level < level )
		{
			//レベルが足りなかったらウィンドウを開く
			if( levelShortageWindow != null )
			{
				if ( window ) 
				{
					// Opens by flag; the text below is set in the same frame.
					levelShortageWindow.openFlag = true;
					// Uses false for language, unlike the sprite checks which pass true.
					levelShortageWindow.text = ( MainManager.instance.GetLanguageIsJapanese( false ) )
						? "レベル" + level + "で解放されるよ！"
							: "Please level " + level + " to unlock.";

				}
			}
			//ボタンの起動を止める　→　Level
			return false;
		}
		// Reached when the level is enough.
		return true;
	}

	/// <summary>
	/// Button message entry; the index comes as text and is parsed.
	/// </summary>
	public void PlaySpecialAd( string indexString )
	{
		// Non-numeric text throws here before any ad is played.
		int no = int.Parse ( indexString );
		// The parsed number is passed on unchanged.
		MainManager.instance.PlaySpecialAd( no );
	}
 	
 	/// <summary>
	/// 難しいか簡単なワールドを初期化して、表示できるかどうかの初期化
	/// </summary>
	private void InitDifficultButton( bool cageSceneFlag )
	{
		// The button stands on the map and not in the cage; with no stars InitSceneObject hides it.
		difficultButton.SetActive( !cageSceneFlag );
		// The button shows the mode it would switch to, so normal mode displays the difficult art.
		if ( WorldManager.worldMode == WorldManager.Mode.Normal )
		{
			// Sprite chosen with the atlas language check, unlike the balloon text.
			difficultButtonSprite.spriteName = ( MainManager.instance.GetLanguageIsJapanese ( true ) )
				? "difficult_jp"
				: "difficult";
			// The free balloon appears only during the free period and while the level lock is
			// hidden.
			difficultBaloon.SetActive( DiamondShop.DifficultStageFree && !difficultButtonLevelLockSprite.activeSelf );
			// Same rule as the balloon so they always appear together.
			difficultFree.SetActive( DiamondShop.DifficultStageFree && !difficultButtonLevelLockSprite.activeSelf );
		}
		else
		{
			// In difficult mode the button offers a return to normal.
			difficultButtonSprite.spriteName = ( MainManager.instance.GetLanguageIsJapanese ( true ) )
				? "normal_jp"
				: "normal";
			// No free balloon while already in difficult mode.
			difficultBaloon.SetActive( false );
			// Hidden together with the balloon.
			difficultFree.SetActive( false );
		}
	}
	
	/// <summary>
	/// 難しいか簡単なワールドを更新
	/// </summary>
	private void UpdateDifficultButton()
	{
		// Rewritten every frame so the balloon follows the current language.
		difficultBaloonLabel.text = ( MainManager.instance.GetLanguageIsJapanese ( false ) )
			? "期間限定"
				: "Limited time";
	}

	/// <summary>
	/// 難しいか簡単なワールドを切り替えるフラグを逆にする
	/// </summary>
	private void SetDifficultWorld()
	{
		// Toggles between the two modes; any mode other than difficult switches to difficult.
		if ( WorldManager.worldMode == WorldManager.Mode.Difficult )
		{
			// Switching back from difficult.
			WorldManager.SetWorld( WorldManager.Mode.Normal );
		}
		else
		{
			// Normal or any other mode goes to difficult.
			WorldManager.SetWorld( WorldManager.Mode.Difficult );
		}
	}
}
