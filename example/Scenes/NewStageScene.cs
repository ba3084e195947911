/*
 * Builds the play scene of a stage under a root named "NewStage". The scene holds two cameras and
 * the NewStageModeManager. It also holds the play field with its paddle, balls, block template,
 * items and lasers, plus the header, the shop and item tray, and the continue window. On top of
 * these come two result windows and the level-up windows. Each part is made first and then set
 * into the fields of the components that use it. Kit.Fill(manager) runs after every field set by
 * hand, so it makes only what is still empty, and it throws for an unset field of a type it cannot
 * make.
 */
using System.Collections.Generic;
using Cross.Android;
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// The NewStage scene: a stage is played, its result shown.
	/// </summary>
	public static class NewStageScene
	{
		public static void Build()
		{
			Transform root = Kit.Obj("NewStage", null).transform;
			// The UI camera is also the paddle's touch camera; the second camera goes only to the
			// ball manager.
			Camera camera = Kit.Add<Camera>("UICamera", root);
			Camera ballCamera = Kit.Add<Camera>("BallCamera", root);
			var manager = Kit.Add<NewStageModeManager>("NewStageModeManager", root);
			Transform game = Kit.Obj("Game", root).transform;

			// The paddle, the balls, the blocks and what falls from them.
			var paddleManager = Kit.Add<PaddleManager>("Paddle", game, 0, -330);
			UISprite paddle = paddleManager.gameObject.AddComponent<UISprite>();
			paddle.spriteName = "paddle";
			paddle.SetDimensions(100, 20);
			paddleManager.paddle = paddle;
			manager.paddleManager = paddleManager;
			paddleManager.touchCamera = camera;
			// The barrier is a 480 by 10 sprite at y -365, below the paddle at -330; the manager
			// keeps its GameObject.
			paddleManager.barrier = Kit.Sprite("Barrier", game, "barrier", 0, -365, 480, 10).gameObject;

			var blockManager = Kit.Add<BlockManager>("BlockManager", game);
			var ballManager = Kit.Add<BallManager>("BallManager", game);
			ballManager.camera = ballCamera;
			// All three balls share this one combo label.
			UILabel comboLabel = Kit.Label("ComboLabel", game, string.Empty, 0, -200);
			var itemLabels = new List<GetItemLabel>();
			// Both items share these two labels, the first as itemGetLabel and the second as
			// itemGetLabel2; alpha 0 starts them invisible.
			for (int i = 1; i <= 2; i++)
			{
				var itemLabel = Kit.Add<GetItemLabel>("GetItemLabel" + i, game, 0, -300);
				itemLabel.label = itemLabel.gameObject.AddComponent<UILabel>();
				itemLabel.label.alpha = 0f;
				itemLabels.Add(itemLabel);
			}
			var items = new List<Item>();
			for (int i = 1; i <= 2; i++)
			{
				// The items start inactive at the origin, and each one holds the paddle and both
				// managers.
				var item = Kit.Add<Item>("Item" + i, game, 0, 0, false);
				item.sprite = item.gameObject.AddComponent<UISprite>();
				item.sprite.SetDimensions(40, 20);
				item.paddle = paddle;
				item.paddleManager = paddleManager;
				item.ballManager = ballManager;
				item.itemGetLabel = itemLabels[0];
				item.itemGetLabel2 = itemLabels[1];
				items.Add(item);
			}

			var blockBase = Kit.Add<Block>("BlockBase", game, -215, 322);
			blockBase.sprite = blockBase.gameObject.AddComponent<UISprite>();
			blockBase.particle = Kit.Add<ParticleSystem>("Particle", blockBase.transform);
			blockBase.bombSprite = Kit.Sprite("Bomb", blockBase.transform, "ef_ball5_1");
			blockBase.bombSprite.gameObject.SetActive(false);
			blockBase.blockmanager = blockManager;
			blockBase.stagemodeManager = manager;
			// The template holds the two inactive items as itemBase and itemBase2.
			blockBase.itemBase = items[0];
			blockBase.itemBase2 = items[1];
			blockManager.blockBase = blockBase;

			// The ball list is replaced before the balls are added, so it holds exactly these
			// three, in order.
			ballManager.ballList = new List<Ball>();
			for (int i = 1; i <= 3; i++)
			{
				// Only the first ball is named "Ball" and starts active; Ball2 and Ball3 start
				// hidden. The first ball also becomes ballBase and the paddle's ball.
				var ball = Kit.Add<Ball>(i == 1 ? "Ball" : "Ball" + i, game, 0, -300, i == 1);
				ball.sprite = ball.gameObject.AddComponent<UISprite>();
				ball.sprite.spriteName = "ball_1";
				ball.sprite.SetDimensions(20, 20);
				ball.paddle = paddle;
				ball.blockmanager = blockManager;
				ball.comboLabel = comboLabel;
				ball.ballManager = ballManager;
				ball.particle = Kit.Add<ParticleSystem>("Particle", ball.transform);
				ballManager.ballList.Add(ball);
			}
			ballManager.ballBase = ballManager.ballList[0];
			paddleManager.ball = ballManager.ballList[0];
			paddleManager.ballManager = ballManager;
			for (int i = 1; i <= 5; i++)
			{
				// The five lasers start inactive, and each one holds the block manager.
				var lazer = Kit.Add<Lazer>("Lazer" + i, game, 0, 0, false);
				lazer.blockmanager = blockManager;
				lazer.gameObject.AddComponent<UISprite>().spriteName = "lazer";
				paddleManager.lazerList.Add(lazer);
			}

			// The header of the stage: its name, the score with its stars, the lives and diamonds.
			Transform hud = Kit.Obj("Hud", root, 0, 370).transform;
			manager.stageNoLabel = Kit.Label("StageNoLabel", hud, string.Empty, -180, 0);
			manager.score = Kit.Add<Score>("Score", hud, 0, 0);
			manager.score.numberLabel = manager.score.gameObject.AddComponent<UILabel>();
			manager.metar1 = Kit.Sprite("Meter1", hud, "meter", 80, 0);
			manager.metar2 = Kit.Sprite("Meter2", hud, "meter", 140, 0);
			manager.star2 = Kit.Sprite("Star2", hud, "star_2", 110, 0);
			manager.star3 = Kit.Sprite("Star3", hud, "star_2", 170, 0);
			// Each heart is a child of its own object, so the manager's AnimationObject1 and
			// AnimationObject2 carry the hearts with them.
			manager.AnimationObject1 = Kit.Obj("Life1", hud, -100, -30);
			manager.AnimationObject2 = Kit.Obj("Life2", hud, -70, -30);
			manager.life1 = Kit.Sprite("Heart", manager.AnimationObject1.transform, "heart", 0, 0, 30, 30);
			manager.life2 = Kit.Sprite("Heart", manager.AnimationObject2.transform, "heart", 0, 0, 30, 30);
			manager.lifeParticle = Kit.Add<ParticleSystem>("LifeParticle", hud, 0, -30);
			manager.diamondNum = Kit.Label("DiamondNum", hud, string.Empty, 200, -30);
			manager.diamondNumDummy = Kit.Label("DiamondNumDummy", hud, string.Empty, 200, -30);
			manager.miss = Kit.Label("Miss", root, "MISS");
			manager.miss.gameObject.SetActive(false);
			// The menu button, kept as manager.obj, calls Stop; CloseMenuButton calls CloseMenu.
			manager.obj = Kit.Button("MenuButton", hud, manager, "Stop", 200, 0);
			Kit.Button("CloseMenuButton", root, manager, "CloseMenu", 0, -100);

			// Buying: the shop, the life purchase and the items offered before a later life.
			MessageWindow diamondShopWindow = ShopWindows.DiamondShop(root);
			// One diamond shop window fills both manager fields. The buy window and the
			// countdown's front object use it too.
			manager.diamondWindow = diamondShopWindow;
			manager.diamondShopWindow = diamondShopWindow;
			manager.itemShopWindow = Kit.Window("ItemShopWindow", root);
			BuyDiamondWindow buyWindow = ShopWindows.BuyWindow(root, diamondShopWindow);
			manager.lifeBuyButton = ShopWindows.BuyButton("LifeBuyButton", root, BuyDiamondWindow.Category.LifeUp, 5, buyWindow);
			manager.itemObj = Kit.Obj("ItemTray", root, 0, -200);
			// The three offered items sit at x -120, 0 and 120 in a tray at y -200.
			manager.lazerItem = ShopWindows.Item("LazerItem", manager.itemObj.transform, BuyDiamondWindow.Category.Lazer, buyWindow, manager, -120);
			manager.barrierItem = ShopWindows.Item("BarrierItem", manager.itemObj.transform, BuyDiamondWindow.Category.Barrier, buyWindow, manager, 0);
			manager.bigItem = ShopWindows.Item("BigItem", manager.itemObj.transform, BuyDiamondWindow.Category.Big, buyWindow, manager, 120);
			manager.itemHelpLabel = Kit.Label("ItemHelpLabel", manager.itemObj.transform, string.Empty, 0, -60);
			// BuyItem goes on the OK button first; Also then adds BuyEnd to the same onClick list,
			// after it.
			Kit.Also(Kit.Button("ItemOkButton", manager.itemObj.transform, manager, "BuyItem", 60, -120), manager, "BuyEnd");
			Kit.Button("ItemCancelButton", manager.itemObj.transform, manager, "CancelItem", -60, -120);

			// The continue offer after the last life, with its countdown.
			manager.continueWindow = Kit.Window("ContinueWindow", root);
			Transform continueBody = manager.continueWindow.window.transform;
			var countDown = Kit.Add<CountDown>("CountDown", continueBody, 0, 0);
			countDown.backSprite = Kit.Sprite("Back", countDown.transform, "countdown_back");
			countDown.numberSprite = Kit.Sprite("Number", countDown.transform, "num_10");
			// numberStart 10 matches the "num_10" sprite the number starts with.
			countDown.numberStart = 10;
			countDown.frontObject = diamondShopWindow.window;
			// The countdown names the manager and ModeResult, the same method the give-up button
			// calls.
			countDown.sendObjects = new List<CountDown.SendObject>()
			{
				new CountDown.SendObject { sendObject = manager.gameObject, methodName = "ModeResult" },
			};
			Kit.Button("ContinueButton", continueBody, manager, "Continue", 60, -100);
			Kit.Button("GiveUpButton", continueBody, manager, "ModeResult", -60, -100);

			// The result of a stage of the game.
			manager.resultWindow = Kit.Result("ResultWindow", root);
			Transform resultBody = manager.resultWindow.window.transform;
			manager.resultLabel = Kit.Label("ResultLabel", resultBody, string.Empty, 0, 250);
			manager.stageLabel = Kit.Label("StageLabel", resultBody, string.Empty, 0, 300);
			// When the result stars end, they call EndLevelUpAnime. A second CallMethod, for
			// StartLevelUpAnime, goes into clearCallMethodList.
			manager.starManager = Stars("StarManager", resultBody, manager, "EndLevelUpAnime");
			manager.clearCallMethodList.Add(Kit.Call(resultBody, manager, "StartLevelUpAnime"));
			manager.levelMeter = Kit.Add<LevelMeter>("LevelMeter", resultBody, 0, 50, false);
			// callMethod is set before Fill, so Fill keeps it and makes only the meter's other
			// empty fields. These include the max label and the heart particle, which are then
			// hidden.
			manager.levelMeter.callMethod = Kit.Add<CallMethod>("CallMethod", manager.levelMeter.transform);
			Kit.Fill(manager.levelMeter);
			manager.levelMeter.levelMaxLabel.gameObject.SetActive(false);
			manager.levelMeter.heartParticle.gameObject.SetActive(false);
			// The three end buttons sit at x -150, 0 and 150.
			manager.resultEndButtonList = new List<GameObject>()
			{
				Kit.Button("RetryButton", resultBody, manager, "Retry", -150, -250),
				Kit.Button("RetrySameStageButton", resultBody, manager, "RetrySameStage", 0, -250),
				Kit.Button("StageBackButton", resultBody, manager, "StageBack", 150, -250),
			};
			manager.social = Kit.Obj("Social", resultBody, 0, -330);
			manager.snsButton = Kit.Add<NormalTweetButton>("ShareButton", manager.social.transform);
			manager.snsButton.gameObject.AddComponent<BoxCollider>();
			manager.snsButton.socialIconList.Add(Kit.Sprite("Icon", manager.snsButton.transform, "twitter_logo"));
			// The ad icons start hidden.
			manager.adIconRewardTopList = new List<GameObject>() { Kit.Obj("AdIconTop", resultBody, 0, 350, false) };
			manager.adIconRewardDownList = new List<GameObject>() { Kit.Obj("AdIconDown1", resultBody, -100, -380, false), Kit.Obj("AdIconDown2", resultBody, 100, -380, false) };
			var adsButton = Kit.Add<UnityAdsButtonItem>("UnityAdsButtonItem", resultBody, 0, -160);
			GameObject adsButtonObject = Kit.Button("ItemUpButton", adsButton.transform, adsButton, "Show");
			// These fields are private, so Kit.Field sets them. They are set before Fill, so Fill
			// makes only checkSprite and loadWindow, which are adjusted next.
			Kit.Field(adsButton, "buttonObject", adsButtonObject);
			Kit.Field(adsButton, "buttonSprite", adsButtonObject.GetComponent<UISprite>());
			Kit.Fill(adsButton);
			((UISprite)Kit.Field(adsButton, "checkSprite")).spriteName = "check";
			// Fill made loadWindow through Kit.Window; LoadWindow hides its root and shows its
			// body so that it shows and hides whole.
			Kit.LoadWindow((MessageWindow)Kit.Field(adsButton, "loadWindow"));

			// The result of a test play or of a user stage.
			manager.createResultWindow = Kit.Result("CreateResultWindow", root);
			Transform createBody = manager.createResultWindow.window.transform;
			// The body Window of the second result window sends CloseLevelUpAnime to the manager.
			manager.createResultWindow.window.sendGameObjects.Add(new Window.SendGameObject { target = manager.gameObject, method = "CloseLevelUpAnime" });
			manager.resultLabel2 = Kit.Label("ResultLabel", createBody, string.Empty, 0, 250);
			manager.stageLabel2 = Kit.Label("StageLabel", createBody, string.Empty, 0, 300);
			// A null end method leaves this StarManager with no endCallMethod.
			manager.createStarManager = Stars("StarManager", createBody, manager, null);
			manager.createResultWindowBackButton = Kit.Add<TouchMessage>("BackButton", createBody, 0, -250);
			manager.createResultWindowBackButton.gameObject.AddComponent<BoxCollider>();
			manager.stagedataWindow = Kit.Window("StageDataWindow", root);
			manager.stagedataWindow.text = "Post this stage?";
			// The post button first calls PostingStage, then closes the window.
			Kit.Also(Kit.Button("PostingButton", manager.stagedataWindow.window.transform, manager, "PostingStage", 60, -100), manager.stagedataWindow, "Close");
			Kit.Button("NoButton", manager.stagedataWindow.window.transform, manager.stagedataWindow, "Close", -60, -100);
			manager.likeWindow = Kit.Window("LikeWindow", root);
			manager.likeWindow.text = "Like this stage?";
			// Both answers call LikePosting, with "Yes" or "No" as the argument, and then close
			// the window.
			Kit.Also(Kit.Button("YesButton", manager.likeWindow.window.transform, manager, "LikePosting", 60, -100, "Yes"), manager.likeWindow, "Close");
			Kit.Also(Kit.Button("NoButton", manager.likeWindow.window.transform, manager, "LikePosting", -60, -100, "No"), manager.likeWindow, "Close");
			manager.starGiftWindow = Kit.Window("StarGiftWindow", root);
			manager.starGiftMessageLabel = manager.starGiftWindow.label;
			Kit.Button("ChallengeButton", manager.starGiftWindow.window.transform, manager, "ChallengeButton", 0, -100);
			manager.lastStageClearWindow = Kit.Window("LastStageClearWindow", root);
			// The gift star sits hidden in the header, below its center.
			manager.giftStarObj = Kit.Obj("GiftStar", hud, 0, -60, false);

			// Level up.
			manager.levelUpManager = LevelUp(root, manager);

			Kit.Fill(manager);
			// animationFilter is not set above, so Fill made it as a plain child object; it is
			// hidden here.
			manager.animationFilter.SetActive(false);
		}

		/// <summary>The three stars of a result; endMethod of the manager hears when the new ones
		/// have lit.</summary>
		static StarManager Stars(string name, Transform parent, NewStageModeManager manager, string endMethod)
		{
			// The three stars sit at x -100, 0 and 100, from (i - 1) * 100, and go into the
			// StarManager's own list.
			var stars = Kit.Add<StarManager>(name, parent, 0, 150);
			for (int i = 0; i < 3; i++)
			{
				stars.stars.Add(Kit.Sprite("Star" + (i + 1), stars.transform, "result_star_2", (i - 1) * 100, 0));
			}
			if (endMethod != null)
			{
				stars.endCallMethod = Kit.Call(stars.transform, manager, endMethod);
			}
			return stars;
		}

		static LevelUpManager LevelUp(Transform root, NewStageModeManager manager)
		{
			var levelUp = Kit.Add<LevelUpManager>("LevelUpManager", root);
			levelUp.activeFalsePanel = Kit.Obj("Panel", levelUp.transform, 0, 0, false);
			levelUp.levelUpWindow = Kit.Window("LevelUpWindow", levelUp.transform);
			Transform body = levelUp.levelUpWindow.window.transform;
			// Kit.Window named the frame "Frame", which is how it is found here; that Window sends
			// CheckUnlock to the level-up manager.
			body.Find("Frame").GetComponent<Window>().sendGameObjects.Add(new Window.SendGameObject { target = levelUp.gameObject, method = "CheckUnlock" });
			// Closing the level-up window calls CloseLevelUpAnime on the scene manager.
			levelUp.levelUpWindow.closeFinishMethodList.Add(Kit.Call(levelUp.transform, manager, "CloseLevelUpAnime"));
			levelUp.levelText = Kit.Label("LevelText", body, string.Empty, 0, 100);
			levelUp.itemNumText = Kit.Label("ItemNumText", body, string.Empty, 50, 0);
			levelUp.itemSprite = Kit.Sprite("ItemSprite", body, "diamond", -50, 0);
			Kit.Button("CloseButton", body, levelUp, "Close", 0, -100);
			levelUp.levelUpUnlockWindow = Kit.Window("LevelUpUnlockWindow", levelUp.transform);
			// The unlock window reuses the same CallMethod, so closing either window reaches
			// CloseLevelUpAnime.
			levelUp.levelUpUnlockWindow.closeFinishMethodList.Add(levelUp.levelUpWindow.closeFinishMethodList[0]);
			levelUp.unlockItemSprite = Kit.Sprite("UnlockItemSprite", levelUp.levelUpUnlockWindow.window.transform);
			Kit.Button("CloseButton", levelUp.levelUpUnlockWindow.window.transform, levelUp.levelUpUnlockWindow, "Close", 0, -100);
			// The list is private and holds two unlocks, at levels 2 and 3. Each has Japanese and
			// English text and a sprite name for each language.
			Kit.Field(levelUp, "levelUnlockList", new List<LevelUpManager.LevelUnlock>()
			{
				new LevelUpManager.LevelUnlock { level = 2, textJp = "ポーカーで遊べるよ！", textEn = "You can play poker!", spriteNameJp = "bt_poker_jp", spriteNameEn = "bt_poker" },
				new LevelUpManager.LevelUnlock { level = 3, textJp = "ステージを作れるよ！", textEn = "You can make stages!", spriteNameJp = "bt_create_jp", spriteNameEn = "bt_create" },
			});
			return levelUp;
		}
	}
}
