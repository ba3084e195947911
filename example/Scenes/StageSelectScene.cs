/*
 * Builds the stage-select scene in code. Build creates a root object, two cameras and the
 * managers, then hands the root and the StageSelectManager to helpers that hang their widgets
 * under the root and store them in the manager's fields. Header and Help make the header bar and
 * its help pages. ReadyWindow, PlayLockWindow and UserStage make the map's windows, and Ads adds
 * the ad, share, sign-in and touch objects. Several steps read fields that an earlier step set, so
 * the call order inside Build matters. Header is public so another scene can build the same header
 * and pass null for windows it lacks.
 */
using System.Collections.Generic;
using Cross;
using Cross.Android;
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// The StageSelect000 scene: the stage map with its header, the ready window, the play lock, the
	/// user stage and the shop.
	/// </summary>
	public static class StageSelectScene
	{
		/// <summary>
		/// The order of steps is one later steps depend on. The life buy button must exist before
		/// Header receives it, and the header must exist before the heart takes its heart label as
		/// start point. ReadyWindow must run before PlayLockWindow and before readyWindowList,
		/// which both read manager.readyWindow.window. Kit.Fill(manager) comes last, after every
		/// field set by hand.
		/// </summary>
		public static void Build()
		{
			Transform root = Kit.Obj("StageSelect", null).transform;
			Camera camera = Kit.Add<Camera>("UICamera", root);
			// The map camera gets a UIViewportCustom that uses the UI camera as its source camera;
			// the corner objects at (-240, 300) and (240, -300) bound a 480 by 600 area.
			var mapCamera = Kit.Add<Camera>("MapCamera", root);
			var viewport = mapCamera.gameObject.AddComponent<UIViewportCustom>();
			viewport.sourceCamera = camera;
			viewport.topLeft = Kit.Obj("MapTopLeft", root, -240, 300).transform;
			viewport.bottomRight = Kit.Obj("MapBottomRight", root, 240, -300).transform;
			Kit.Add<StageMapManager>("StageMapManager", root);

			var manager = Kit.Add<StageSelectManager>("StageSelectManager", root);
			// The diamond shop is built first because the buy window keeps it as the window
			// BuyDiamondWindow.Buy opens when the saved diamonds are below the price.
			MessageWindow diamondShop = ShopWindows.DiamondShop(root);
			BuyDiamondWindow buyWindow = ShopWindows.BuyWindow(root, diamondShop);
			manager.diamondShopWindow = diamondShop;
			manager.diamondItemInfoWindow = buyWindow;
			// This button offers LifeUp with itemNum 5, so one purchase adds 5 to chancePoint
			// through BuyDiamondWindow.GetItem, at the 10 diamonds GetPriceButton gives for
			// LifeUp. The same button object is handed to the header below.
			manager.lifePointBuyButton = ShopWindows.BuyButton("LifeBuyButton", root, BuyDiamondWindow.Category.LifeUp, 5, buyWindow);
			var noLife = Kit.Add<NoLifeWindow>("NoLife", root);
			// The NoLifeWindow component and the window it holds are separate objects, the window
			// created under the component's transform; the manager and the header both get the
			// component.
			noLife.noLifeWindow = Kit.Window("NoLifeWindow", noLife.transform, 0, 0, false);
			manager.noLifeWindow = noLife;
			Header header = Header(root, manager.lifePointBuyButton, diamondShop, noLife);
			Kit.Field(manager, "header", header);

			// The map: the icon of the stage in view, the page buttons and the user stage.
			manager.stageIcon = Kit.Add<StageIcon>("StageIcon", root, 0, 0);
			// The icon gets its manager back and a collider; targetStageIcon points at this same
			// icon.
			manager.stageIcon.stageSelectManager = manager;
			manager.stageIcon.numLabel = Kit.Label("NumLabel", manager.stageIcon.transform);
			manager.stageIcon.gameObject.AddComponent<BoxCollider>();
			manager.targetStageIcon = manager.stageIcon;
			manager.stageStarNum = Kit.Label("StageStarNum", root, string.Empty, 0, 280);
			manager.nextWorldButton = Kit.Button("NextWorldButton", root, manager, "SetNextWorld", 200, 0);
			manager.prevWorldButton = Kit.Button("PrevWorldButton", root, manager, "SetPrevWorld", -200, 0);
			manager.animeFilter = Kit.Obj("AnimeFilter", root, 0, 0, false);
			UserStage(root, manager);
			var createButton = Kit.Add<CreateButton>("CreateButton", root, -150, -300);
			createButton.gameObject.AddComponent<BoxCollider>();
			Kit.Fill(createButton);

			ReadyWindow(root, manager, buyWindow);
			PlayLockWindow(root, manager);

			// Poker, unlocks, the heart that flies when a stage starts.
			manager.battleWindow = Kit.Window("BattleWindow", root);
			Kit.Button("PokerButton", root, manager, "OpenBattle", 150, -300);
			// Bet buttons 1 to 4 stack down the battle window at y = 180 - bet * 70, giving 110,
			// 40, -30 and -100, above its close button at -250; each sends PlayBattle with its bet
			// as text, such as "3".
			for (int bet = 1; bet <= 4; bet++)
			{
				Kit.Button("BetButton" + bet, manager.battleWindow.window.transform, manager, "PlayBattle", 0, 180 - bet * 70, bet.ToString());
			}
			Kit.Button("CloseButton", manager.battleWindow.window.transform, manager.battleWindow, "Close", 0, -250);
			// The list holds only the bodies of the ready and battle windows, so ReadyWindow must
			// already have run.
			Kit.Field(manager, "readyWindowList", new List<GameObject>() { manager.readyWindow.window, manager.battleWindow.window });
			manager.unlockManager = Kit.Add<UnlockManager>("UnlockManager", root);
			// The create arrow sits at x -150, above the CreateButton at (-150, -300), and starts
			// hidden.
			manager.unlockManager.createArrow = Kit.Sprite("CreateArrow", root, "arrow", -150, -220).gameObject;
			manager.unlockManager.createArrow.SetActive(false);
			Kit.Fill(manager.unlockManager);
			// No line here sets unlockWindow; it is read only after
			// Kit.Fill(manager.unlockManager) has run.
			Kit.Button("CloseButton", manager.unlockManager.unlockWindow.window.transform, manager.unlockManager.unlockWindow, "Close", 0, -100);
			manager.heart = Kit.Add<Heart>("Heart", root);
			manager.heart.heartSprite = Kit.Sprite("HeartSprite", manager.heart.transform, "heart");
			manager.heart.heartSprite.gameObject.SetActive(false);
			// Heart.PlayAnimation starts each flight at startPoint's position, so the heart leaves
			// from the header's heart label.
			manager.heart.startPoint = header.heartLabel.transform;

			Ads(root);
			Kit.Fill(manager);
		}

		/// <summary>The header, as the map and the cage hold it; a scene without a life window passes
		/// none.</summary>
		public static Header Header(Transform root, BuyDiamondButton lifePointBuyButton, MessageWindow diamondShop, NoLifeWindow noLife)
		{
			// The header sits at y 370, and every label and button placed through t is positioned
			// relative to it.
			var header = Kit.Add<Header>("Header", root, 0, 370);
			Transform t = header.transform;
			header.lifePointBuyButton = lifePointBuyButton;
			header.diamondShopWindow = diamondShop;
			// Each call builds its own shop and coin shop windows under root, so calling Header
			// twice makes two of each.
			header.shopWindow = ShopWindows.Shop(root);
			header.coinShopWindow = ShopWindows.CoinShop(root);
			header.noLifeWindow = noLife;
			header.heartLabel = Kit.Label("HeartLabel", t, string.Empty, -200, 0);
			header.timerLabel = Kit.Label("TimerLabel", t, string.Empty, -200, -25);
			header.starLabel = Kit.Label("StarLabel", t, string.Empty, -120, 0);
			header.diamondNum = Kit.Label("DiamondNum", t, string.Empty, 40, 0);
			// DiamondNumDummy is placed at the same spot as DiamondNum, (40, 0), so the two
			// overlap.
			header.diamondNumDummy = Kit.Label("DiamondNumDummy", t, string.Empty, 40, 0);
			header.coinNum = Kit.Label("CoinNum", t, string.Empty, 140, 0);
			Kit.Button("LifeButton", t, header, "OpenLifePointBuyWindow", -170, 0);
			Kit.Button("DiamondButton", t, header, "OpenDiamondShopWindow", 70, 0);
			header.shopButton = Kit.Button("ShopButton", t, header, "OpenShopWindow", 200, -40);
			header.coinButton = Kit.Button("CoinButton", t, header, "OpenCoinShopWindow", 170, 0);
			// The hide list holds just the shop and coin buttons.
			header.hideHeaderObjectList = new List<GameObject>() { header.shopButton, header.coinButton };
			Kit.Button("HideHeaderButton", t, header, "SetHideHeaderObject", 220, 0);
			// The difficult button is stored into the header's difficultButton field through
			// Kit.Field rather than a direct assignment.
			Kit.Field(header, "difficultButton", Kit.Button("DifficultButton", t, header, "SetDifficultWorld", -200, -60));
			header.helpManager = Help("Help", root);
			header.helpButton = Kit.Button("HelpButton", t, header.helpManager, "OpenHelp", -120, -60);
			// CatHelp gets its own paper, pages and tabs like Help, but no button built here opens
			// it.
			header.catHelpManager = Help("CatHelp", root);
			// The scene-move button is a go_home sprite; its UISprite is read back from the
			// object, and a collider, an AnalyticsButton and a TouchMessage are added to that same
			// object.
			header.sceneMoveButton = Kit.Sprite("SceneMoveButton", t, "go_home", -40, -60).gameObject;
			header.sceneMoveButton.AddComponent<BoxCollider>();
			header.sceneMoveButtonSprite = header.sceneMoveButton.GetComponent<UISprite>();
			header.sceneMoveAnalyticsButton = header.sceneMoveButton.AddComponent<Cross.Android.Analytics.AnalyticsButton>();
			header.SceneMoveButtonMessage = header.sceneMoveButton.AddComponent<TouchMessage>();
			header.furnitureShopWindow = Kit.Window("FurnitureShopWindow", root);
			Transform furnitureShop = header.furnitureShopWindow.window.transform;
			// The help object and the TapJoy object share the spot (0, 100) on the furniture shop
			// body.
			header.furnitureHelpObject = Kit.Obj("FurnitureHelp", furnitureShop, 0, 100);
			header.furnitureShopTapJoyObject = Kit.Obj("FurnitureShopTapJoy", furnitureShop, 0, 100);
			Kit.Button("CloseButton", furnitureShop, header.furnitureShopWindow, "Close", 0, -250);
			header.furnitureShopButton = Kit.Button("FurnitureShopButton", t, header, "OpenFurnitureShopWindow", 40, -60);
			Kit.Fill(header, "noLifeWindow");
			((GameObject)Kit.Field(header, "difficultButtonLevelLockSprite")).SetActive(false);
			return header;
		}

		/// <summary>The help pages: two tabs, each with its pages and its own page kept.</summary>
		static HelpManager Help(string name, Transform root)
		{
			// Each call builds a separate HelpManager whose loader, page and buttons all sit under
			// its Paper object, which also gets the UIPanel kept as endPanel.
			var help = Kit.Add<HelpManager>(name, root);
			help.helpPaper = Kit.Obj("Paper", help.transform, 0, 0, false);
			Transform paper = help.helpPaper.transform;
			help.resourcesBytesLoader = Kit.Add<ResourcesBytesLoader>("Loader", paper);
			// The page sprite is 480 by 600 at the paper's centre, with its sprite name left empty
			// here.
			help.resourcesBytesLoader.page = Kit.Sprite("Page", paper, string.Empty, 0, 0, 480, 600);
			help.prevPaperButton = Kit.Button("PrevButton", paper, help, "PrevPaper", -180, -320).GetComponent<UISprite>();
			help.nextPaperButton = Kit.Button("NextButton", paper, help, "NextPaper", 180, -320).GetComponent<UISprite>();
			help.pageIndexLabel = Kit.Label("PageIndexLabel", paper, string.Empty, 0, -320);
			help.endLabel = Kit.Label("EndLabel", paper, string.Empty, 0, -360);
			// The end button and the close button at (200, 320) both send EndPaper.
			help.endObject = Kit.Button("EndButton", paper, help, "EndPaper", 0, -360);
			help.flagEndObject = Kit.Button("CloseButton", paper, help, "EndPaper", 200, 320);
			help.endPanel = paper.gameObject.AddComponent<UIPanel>();
			string[] tabsEn = { "How to play", "Items" };
			string[] tabsJp = { "あそびかた", "アイテム" };
			// pages[i] becomes paperMax of tab i: 8 pages for How to play and 3 for Items. The
			// three arrays must stay in step with the loop count of 2.
			int[] pages = { 8, 3 };
			// Tab i sits at x = -100 + i * 200, so tab 0 at -100 and tab 1 at 100, both at y 330,
			// and sends ChangeHelp with "0" or "1"; tab 0 takes the help_jp_ and help_en_ sprite
			// prefixes, tab 1 the help_item_ ones.
			for (int i = 0; i < 2; i++)
			{
				var status = new HelpManager.HelpStatus
				{
					tabSpriteList = new List<UISprite>() { Kit.Button("Tab" + i, paper, help, "ChangeHelp", -100 + i * 200, 330, i.ToString()).GetComponent<UISprite>() },
					tabLabelList = new List<UILabel>() { Kit.Label("TabLabel" + i, paper, string.Empty, -100 + i * 200, 330) },
					tabTextEn = tabsEn[i],
					tabTextJp = tabsJp[i],
					spriteNameJp = i == 0 ? "help_jp_" : "help_item_jp_",
					spriteNameEn = i == 0 ? "help_en_" : "help_item_en_",
					paperMax = pages[i],
				};
				// helpStatusList is added to, not assigned, so the new HelpManager must already
				// hold a list.
				help.helpStatusList.Add(status);
			}
			return help;
		}

		static void ReadyWindow(Transform root, StageSelectManager manager, BuyDiamondWindow buyWindow)
		{
			manager.readyWindow = Kit.Window("ReadyWindow", root);
			Transform body = manager.readyWindow.window.transform;
			manager.readyWindow.endMyFillter = Kit.Obj("Filter", body, 0, 0, false);
			var stars = new List<UISprite>();
			for (int i = 0; i < 3; i++)
			{
				// Stars i = 0, 1, 2 are named Star1 to Star3 and placed at x -100, 0 and 100.
				stars.Add(Kit.Sprite("Star" + (i + 1), body, "result_star_2", (i - 1) * 100, 200));
			}
			Kit.Field(manager, "readyStars", stars);
			Kit.Field(manager, "stageNumLabel", Kit.Label("StageNumLabel", body, string.Empty, 0, 300));
			Kit.Field(manager, "itemSelectLabel", Kit.Label("ItemSelectLabel", body, string.Empty, 0, 100));
			// Three items sit at x -120, 0 and 120: jokerDeck holds the Lazer item, jokerItem the
			// Barrier item and timerItem the Big item. Each sends UseItem with its category name
			// to the manager and carries a buy button for one item through the shared buy window.
			manager.jokerDeck = ShopWindows.Item("LazerItem", body, BuyDiamondWindow.Category.Lazer, buyWindow, manager, -120);
			manager.jokerItem = ShopWindows.Item("BarrierItem", body, BuyDiamondWindow.Category.Barrier, buyWindow, manager, 0);
			manager.timerItem = ShopWindows.Item("BigItem", body, BuyDiamondWindow.Category.Big, buyWindow, manager, 120);
			manager.itemHelpLabel = Kit.Label("ItemHelpLabel", body, string.Empty, 0, -60);
			manager.playButton = Kit.Button("PlayButton", body, manager, "Play", 0, -200);
			manager.playButtonCollider = manager.playButton.GetComponent<BoxCollider>();
			manager.playAnalyticsButton = manager.playButton.AddComponent<Cross.Android.Analytics.AnalyticsButton>();
			// The play lock and the particle share the play button's spot (0, -200), as does the
			// buy-lock-stage button PlayLockWindow adds later.
			manager.playLock = Kit.Obj("PlayLock", body, 0, -200);
			manager.playLockCollider = manager.playLock.AddComponent<BoxCollider>();
			manager.playLockSprite = Kit.Sprite("LockSprite", manager.playLock.transform, "lock");
			manager.playLockAnimeFilter = Kit.Obj("AnimeFilter", manager.playLock.transform, 0, 0, false);
			manager.playLockParticle = Kit.Add<ParticleSystem>("Particle", body, 0, -200);
			GameObject closeButton = Kit.Button("CloseButton", body, manager, "CloseReadyWindow", 200, 300);
			// The close button sends CloseReadyWindow to the manager, and Kit.Also then passes it
			// the ready window and Close as well.
			Kit.Also(closeButton, manager.readyWindow, "Close");
		}

		static void PlayLockWindow(Transform root, StageSelectManager manager)
		{
			manager.playLockWindow = Kit.Window("PlayLockWindow", root);
			Transform body = manager.playLockWindow.window.transform;
			// The buy-lock-stage button goes on the ready window's body, not on the play lock
			// window it opens, which is why manager.readyWindow must already exist; only its
			// BoxCollider is kept.
			manager.buyLockStageButton = Kit.Button("BuyLockStageButton", manager.readyWindow.window.transform, manager.playLockWindow, "Open", 0, -200).GetComponent<BoxCollider>();
			manager.playLockTextWindow = Kit.Window("PlayLockTextWindow", root);
			Kit.Button("CloseButton", manager.playLockTextWindow.window.transform, manager.playLockTextWindow, "Close", 0, -100);
			// Six unlock options stack 70 apart from y 125 down to -225; the fifth slot, -155, is
			// a store purchase of stageunlock from ShopWindows.Billing instead of a button to the
			// manager.
			manager.unlockStarObject = Kit.Button("UnlockStarButton", body, manager, "StageUnlockStarButton", 0, 125);
			manager.unlockStrokeObject = Kit.Button("UnlockStrokeButton", body, manager, "StageUnlockStrokeButton", 0, 55);
			manager.unlockTimeObject = Kit.Button("UnlockTimeButton", body, manager, "StageUnlockTimeButton", 0, -15);
			manager.unlockDiamondObject = Kit.Button("UnlockDiamondButton", body, manager, "StageUnlockDiamondButton", 0, -85);
			manager.unlockBuyObject = ShopWindows.Billing(body, BillingProductId.stageunlock, 0, -155).gameObject;
			manager.unlockFacebookObject = Kit.Button("UnlockFacebookButton", body, manager, "StageUnlockFacebookButton", 0, -225);
			Kit.Button("CloseButton", body, manager.playLockWindow, "Close", 200, 300);
		}

		static void UserStage(Transform root, StageSelectManager manager)
		{
			var userStage = Kit.Add<UserStage>("UserStage", root, 100, -150);
			userStage.stageSelectManager = manager;
			userStage.producerNameLabel = Kit.Label("ProducerNameLabel", userStage.transform, string.Empty, 0, 100);
			userStage.blockBase = Kit.Sprite("BlockBase", userStage.transform, "block_1", -70, 90, 11, 11);
			userStage.rank = Kit.Obj("Rank", userStage.transform, 0, -100);
			userStage.rank_num = Kit.Label("RankNum", userStage.rank.transform);
			Kit.Button("UserStagePlayButton", userStage.transform, userStage, "Play", 0, -130);
			// Every child of the user stage is built before this check; with no posted stage the
			// object is deactivated and id, data and Init are skipped.
			GameServer.PostedStage posted = GameServer.LatestPostedStage;
			if (posted == null)
			{
				userStage.gameObject.SetActive(false);
				return;
			}
			userStage.id = posted.Id;
			// The user name is built from the id, such as "USER42" for id 42.
			userStage.userName = "USER" + posted.Id;
			userStage.data = posted.StageData;
			// Init runs only after id, userName and data are set.
			userStage.Init();
		}

		/// <summary>The rewarded video, the tweet, the sign-in dialog and the touch effect.</summary>
		static void Ads(Transform root)
		{
			var ads = Kit.Add<UnityAdsButton>("UnityAdsButton", root, 150, -200);
			ads.gameObject.AddComponent<BoxCollider>();
			// loadWindow and animationFilter are read back only after Kit.Fill(ads); the load
			// window goes to Kit.LoadWindow and the filter is hidden.
			Kit.Fill(ads);
			Kit.LoadWindow((MessageWindow)Kit.Field(ads, "loadWindow"));
			((GameObject)Kit.Field(ads, "animationFilter")).SetActive(false);

			var tweet = Kit.Add<TweetButtonCustom>("TweetButton", root, -150, -370);
			tweet.gameObject.AddComponent<BoxCollider>();
			// Kit.Field sets the button's limit field to 3.
			Kit.Field(tweet, "limit", 3);
			tweet.text = "ブロックくずしで遊んでるよ！\nhttp://share.example/app\n\n#doglife_game";
			tweet.errorWindow = Kit.Window("TweetErrorWindow", root);
			// The error label is the error window's own label rather than a new one.
			tweet.errorLabel = tweet.errorWindow.label;
			Kit.Button("CloseButton", tweet.errorWindow.window.transform, tweet.errorWindow, "Close", 0, -100);
			Kit.Fill(tweet);

			var dialog = Kit.Add<GooglePlayGamesLoginDialog>("GooglePlayGamesLoginDialog", root);
			// Both dialog texts, Japanese and English, target the dialog's own object.
			Kit.Field(dialog, "googlePlayGameLoginDialogJp", new AlertDialog.Paramater
			{
				title = "Google Play ゲーム", message = "Google Play ゲームにログインしますか？", positiveButton = "はい", negativeButton = "いいえ", target = dialog.gameObject,
			});
			Kit.Field(dialog, "googlePlayGameLoginDialogUs", new AlertDialog.Paramater
			{
				title = "Google Play Games", message = "Sign in to Google Play Games?", positiveButton = "Yes", negativeButton = "No", target = dialog.gameObject,
			});

			var touch = Kit.Add<TouchParticle>("TouchParticle", root);
			touch.touchCamera = Camera.main;
			touch.activeFalse = Kit.Obj("TouchEffect", touch.transform, 0, 0, false);
			touch.move = Kit.Obj("Move", touch.activeFalse.transform);
			touch.sprite = Kit.Sprite("Ring", touch.move.transform, "touch_ring");
			// The ring scales from 0.5 to 1.5 over 0.3 seconds; the tween starts disabled, and
			// when it finishes it calls EndTween on the TouchParticle.
			touch.tweenScale = touch.sprite.gameObject.AddComponent<TweenScale>();
			touch.tweenScale.from = Vector3.one * 0.5f;
			touch.tweenScale.to = Vector3.one * 1.5f;
			touch.tweenScale.duration = 0.3f;
			touch.tweenScale.enabled = false;
			touch.tweenScale.onFinished.Add(new EventDelegate(touch, "EndTween"));
			touch.particle = Kit.Add<ParticleSystem>("Particle", touch.move.transform);
			// particleBase sits under its own Trail object directly under touch, outside the
			// TouchEffect object that holds move and its particle.
			touch.particleBase = Kit.Add<ParticleSystem>("Particle", Kit.Obj("Trail", touch.transform).transform);
		}
	}
}
