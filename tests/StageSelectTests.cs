/*
 * Drives the stage select scene through GameTest and through the Manager, Header and ReadyOpen
 * shortcuts, checking what the player sees as the shared Data changes. Cleared sets the star list,
 * whose length is the number of cleared stages, and OpenStage moves the map to a stage and taps
 * its icon. Many tests set Data and then Restart so that the scene is built from it. Scene loads
 * and window moves are waited out with Frames, mostly 40 frames for a load.
 */
using System.Collections.Generic;
using System.Linq;
using Cross.Android;
using GameHost;
using UnityEngine;
using Xunit;

/// <summary>
/// The stage select: the ready window and its items, the play lock, the world pages, user stages,
/// the header, the help and the touch effect.
/// </summary>
public class StageSelectTests : GameTest
{
	/// <summary>
	/// Each read looks the object up again, so these stay valid after a Restart or a scene load.
	/// </summary>
	static StageSelectManager Manager
	{
		get { return Find<StageSelectManager>("StageSelectManager"); }
	}

	static Header Header
	{
		get { return Find<Header>("Header"); }
	}

	static bool ReadyOpen
	{
		get { return Find<MessageWindow>("ReadyWindow").window.activeSelf; }
	}

	/// <summary>The player has cleared this many stages with these stars.</summary>
	static void Cleared(params int[] stars)
	{
		// The list is replaced: Cleared(3, 1) means stage 1 has 3 stars and stage 2 has 1.
		Data.stageStars = stars.ToList();
	}

	/// <summary>The map moves to the stage and its icon is tapped: its ready window opens.</summary>
	static void OpenStage(int stage)
	{
		// The stage number goes as a string message argument.
		Send("StageSelectManager", "SetCameraTargetIcon", stage.ToString());
		Click("StageIcon");
		Frames(1);
	}

	[Fact]
	public void TheReadyWindowShowsAStageAndPlayStartsIt()
	{
		Start();
		Cleared(3, 1);
		OpenStage(2);
		Assert.True(ReadyOpen);
		Assert.Equal("STAGE:2", Find<UILabel>("StageNumLabel").text);
		// Stage 2 has 1 star, so one result_star_1 is shown, followed by two result_star_2.
		Assert.Equal(new[] { "result_star_1", "result_star_2", "result_star_2" }, Enumerable.Range(1, 3).Select(i => Find<UISprite>("Star" + i).spriteName));
		Assert.False(Manager.timerItem.lockSprite.gameObject.activeSelf);
		Assert.True(Manager.jokerItem.lockSprite.gameObject.activeSelf);
		Assert.True(Manager.jokerDeck.lockSprite.gameObject.activeSelf);

		Data.diamondPoint = 5;
		// BigItem reserves 3 of the 5 diamonds: the header dummy shows 2 while Data still holds 5
		// until PlayButton spends them.
		Click("BigItem");
		Assert.Equal("A bigger paddle", Manager.itemHelpLabel.text);
		Frames(10);
		Assert.True(Manager.timerItem.checkSprite.gameObject.activeSelf);
		Assert.Equal("2", Header.diamondNumDummy.text);
		Click("PlayButton");
		Assert.Equal(2, Data.diamondPoint);
		Frames(1);
		// Play also takes a life, and the header shows 4.
		Assert.True(Manager.heart.heartSprite.gameObject.activeSelf);
		Assert.Equal("4", Header.heartLabel.text);
		Frames(40);
		Assert.Equal("NewStage", Application.loadedLevelName);
		Assert.Equal(4, Data.chancePoint);
		Assert.Equal(150, Find<PaddleManager>("Paddle").paddle.width);
		Assert.Equal(0, Data.bigItem);

		// After a result, Retry opens the ready window again.
		Send("NewStageModeManager", "Retry");
		Frames(2);
		Assert.True(ReadyOpen);
		Assert.Equal("STAGE:2", Find<UILabel>("StageNumLabel").text);
	}

	[Fact]
	public void PlayNeedsALife()
	{
		Start();
		Data.chancePoint = 0;
		Click("StageIcon");
		Frames(1);
		Click("PlayButton");
		Frames(40);
		Assert.Equal("StageSelect000", Application.loadedLevelName);
		Assert.True(Find<BuyDiamondWindow>("BuyDiamondWindow").window.activeSelf);
	}

	[Fact]
	public void ItemsReserveTheirPriceUntilPlayAndGiveItBackWhenDropped()
	{
		Start();
		Cleared(3, 3, 3, 3, 3, 3, 3, 3);
		Click("StageIcon");
		Data.diamondPoint = 7;
		Data.lazerItem = 1;
		Send("StageSelectManager", "UseItem", "Lazer");
		// An owned laser reserves no diamonds, so the reservation stays 0.
		Assert.True(Manager.jokerDeck.checkSprite.gameObject.activeSelf);
		Assert.Equal(0, Header.diamondDummy);
		Send("StageSelectManager", "UseItem", "Barrier");
		Send("StageSelectManager", "UseItem", "Big");
		// Barrier and Big reserve 3 each, giving 6; tapping Big again drops it and gives its 3
		// back.
		Assert.Equal(6, Header.diamondDummy);
		Send("StageSelectManager", "UseItem", "Big");
		Assert.False(Manager.timerItem.checkSprite.gameObject.activeSelf);
		Assert.Equal(3, Header.diamondDummy);

		// 5 diamonds less the 3 reserved cannot pay another 3: the shop opens instead.
		Data.diamondPoint = 5;
		Send("StageSelectManager", "UseItem", "Big");
		Assert.False(Manager.timerItem.checkSprite.gameObject.activeSelf);
		Assert.Equal(3, Header.diamondDummy);
		Assert.True(Manager.diamondShopWindow.openFlag);

		Frames(1);
		// Play spends only the reserved 3: 5 becomes 2, and the reservation returns to 0.
		Click("PlayButton");
		Assert.Equal(2, Data.diamondPoint);
		Assert.Equal(0, Header.diamondDummy);
		Assert.Equal(1, Data.barrierItem);
		Assert.Equal(1, Data.lazerItem);
	}

	[Fact]
	public void ALockedStageIsFreedByAnUnlock()
	{
		Start();
		Cleared(2, 2, 2, 2);
		OpenStage(5);
		// Four stages cleared with 2 stars each leave stage 5 behind the play lock, so PlayButton
		// ignores taps.
		Assert.True(Manager.playLock.activeSelf);
		Assert.Equal("PlayButton does not take taps now", Commands.Click("PlayButton"));
		Click("BuyLockStageButton");
		Frames(1);
		Assert.True(Manager.playLockWindow.window.activeSelf);
		Assert.Equal("Stage1～4 total star", Manager.unlockStarTitleLabel.text);
		// The four 2-star stages give 8 stars.
		Assert.Equal("8/8", Manager.unlockStarLabel.text);

		Click("UnlockStarButton");
		// The star unlock frees stages up to 20 at once; the window closes within 2 frames, and
		// the lock is gone 70 frames later.
		Assert.Equal(20, Data.playLockStage);
		Frames(2);
		Assert.False(Manager.playLockWindow.window.activeSelf);
		Frames(70);
		Assert.False(Manager.playLock.activeSelf);
		Assert.True(Manager.playButtonCollider.enabled);
		Click("PlayButton");
		Frames(40);
		Assert.Equal("NewStage", Application.loadedLevelName);
	}

	[Fact]
	public void EachUnlockHasItsCondition()
	{
		Start();
		// 7 stars, no battles, a running timer and only 9 diamonds: each unlock refuses, and the
		// diamond one opens the shop.
		Cleared(2, 2, 2, 1);
		OpenStage(5);
		var manager = Manager;
		var text = manager.playLockTextWindow;

		Send("StageSelectManager", "StageUnlockStarButton");
		Assert.Equal("Short of star", text.text);
		Send("StageSelectManager", "StageUnlockStrokeButton");
		Assert.Equal("Short of Battle", text.text);
		Send("StageSelectManager", "StageUnlockTimeButton");
		Assert.Equal("Please wait", text.text);
		Data.diamondPoint = 9;
		Send("StageSelectManager", "StageUnlockDiamondButton");
		Assert.True(manager.diamondShopWindow.openFlag);
		Click("BuyLockStageButton");
		Frames(1);
		Click("Billing_stageunlock");
		// This store purchase frees nothing here, and the lock stays at 5.
		Assert.Equal(5, Data.playLockStage);

		// Each condition met frees the next block: 15 stages, 25 from stage 35.
		Data.battleNum = 15;
		// 15 battles meet the battle unlock: 5 becomes 20, and unlockBattle records it.
		Send("StageSelectManager", "StageUnlockStrokeButton");
		Assert.Equal(20, Data.playLockStage);
		Assert.Equal(1, Data.unlockBattle);
		// A half-second timer runs out within 31 frames, and the time unlock moves 20 to 35.
		Data.playLockTimer = 0.5f;
		Frames(31);
		Send("StageSelectManager", "StageUnlockTimeButton");
		Assert.Equal(35, Data.playLockStage);
		Data.diamondPoint = 10;
		// 10 diamonds pay for the next block, 35 to 60, leaving 0.
		Send("StageSelectManager", "StageUnlockDiamondButton");
		Assert.Equal(0, Data.diamondPoint);
		Assert.Equal(60, Data.playLockStage);
	}

	[Fact]
	public void TheMapEndsOnTheLastBuiltInStage()
	{
		Start();
		Data.playLockStage = 20;
		Cleared(3, 3, 3, 3, 3, 3, 3, 3);
		// With stages up to 20 free and 8 cleared, the start after Restart puts the icon on stage
		// 9.
		Restart();
		// Stage 9, where the laser can first be chosen, is built in.
		Click("StageIcon");
		Frames(1);
		Assert.Equal("STAGE:9", Find<UILabel>("StageNumLabel").text);
		Assert.False(Manager.jokerDeck.lockSprite.gameObject.activeSelf);

		// A ninth cleared stage does not move the icon past 9, and that stage is still playable.
		Data.stageStars.Add(3);
		Restart();
		Assert.Equal("9", Find<StageIcon>("StageIcon").numLabel.text);
		Click("StageIcon");
		Frames(1);
		Click("PlayButton");
		Frames(40);
		Assert.Equal("NewStage", Application.loadedLevelName);
	}

	[Fact]
	public void PagesAndWorldsTurnTheMap()
	{
		Start();
		Cleared(3, 3, 3, 2);
		Restart();
		// StageStarNum sums the shown world's stars: 2 in world 1 and 3 + 3 + 3 = 9 in world 0.
		Assert.Equal(1, WorldManager.GetWorldNumber());
		Assert.Equal("5", Find<StageIcon>("StageIcon").numLabel.text);
		Assert.Equal("2", Find<UILabel>("StageStarNum").text);
		Assert.False(Manager.nextWorldButton.activeSelf);
		Click("PrevWorldButton");
		Frames(2);
		// During the turn the page buttons take no tap.
		Assert.Equal("PrevWorldButton does not take taps now", Commands.Click("PrevWorldButton"));
		Frames(40);
		Assert.Equal(0, WorldManager.GetWorldNumber());
		Assert.Equal("1", Find<StageIcon>("StageIcon").numLabel.text);
		Assert.Equal("9", Find<UILabel>("StageStarNum").text);
		Assert.False(Manager.prevWorldButton.activeSelf);
		Click("NextWorldButton");
		Frames(40);
		Assert.Equal(1, WorldManager.GetWorldNumber());
		// Turning forward again puts the icon on stage 4, not on stage 5.
		Assert.Equal("4", Find<StageIcon>("StageIcon").numLabel.text);

		Click("DifficultButton");
		Frames(40);
		Assert.Equal(WorldManager.Mode.Difficult, WorldManager.worldMode);
		// The difficult world opens on its own first stage without stars.
		Assert.Equal("1", Find<StageIcon>("StageIcon").numLabel.text);
		Assert.Equal(StageMapManager.Mode.Difficult, StageMapManager.CurrentMode);
		// The ranking star turns magenta in the difficult world and green in the first event
		// world.
		Assert.Equal(Color.magenta, Manager.rankingStarSprite.color);
		Assert.Equal("normal", Find<UISprite>("difficultButtonSprite").spriteName);
		// Sending SetDifficultWorld again returns to the normal world.
		Send("StageSelectManager", "SetDifficultWorld");
		Frames(40);
		Assert.Equal(WorldManager.Mode.Normal, WorldManager.worldMode);

		Send("StageSelectManager", "SetEvent1World");
		Frames(40);
		Assert.Equal(Color.green, Manager.rankingStarSprite.color);
		Send("StageSelectManager", "SetMondayWorld");
		Frames(40);
		Assert.Equal(WorldManager.Mode.Monday, WorldManager.worldMode);
		// The Monday world loads no other scene.
		Assert.Equal("StageSelect000", Application.loadedLevelName);
	}

	[Fact]
	public void APostedUserStageIsPlayedAndLiked()
	{
		// Seeds the fake server with a stage posted from another device before Start, so the
		// select shows it under the producer name USER1.
		string posted = GameServer.Handle("https://api.game-server.example/rest/user/insertPostingStage", new Dictionary<string, string>
		{
			{ "device_id", "another-device" },
			{ "stage_data", "\"14\",\n\"17\",\n\"120\",\n\"150\",\n\"" + new string('0', 8 * 14 + 6) + "1" + new string('0', 9 * 14 - 7) + "\",\n" },
		});
		Start();
		var userStage = Find<UserStage>("UserStage");
		Assert.True(userStage.gameObject.activeSelf);
		Assert.Equal("USER1", userStage.producerNameLabel.text);
		// Exactly one BlockBase child of the preview is active.
		Assert.Single(Enumerable.Range(0, userStage.transform.childCount).Select(i => userStage.transform.GetChild(i)),
			c => c.name == "BlockBase" && c.gameObject.activeSelf);

		Click("UserStagePlayButton");
		Frames(1);
		Assert.Equal("CREATE:USER1", Find<UILabel>("StageNumLabel").text);
		Click("PlayButton");
		Frames(40);
		Assert.True(NewStageModeManager.CreateFlag);
		Assert.Equal("USER1", Find<UILabel>("StageNoLabel").text);
		Launch();
		// Plays the user stage until the mode leaves Game.
		PlayUntil(() => NewStageModeManager.gameMode != NewStageModeManager.GameMode.Game, 5000);
		Frames(300);
		var manager = Find<NewStageModeManager>("NewStageModeManager");
		Assert.True(manager.likeWindow.window.activeSelf);
		// The stars won are read back from the locally saved created stage 1.
		int stars = SaveData.instance.oRMAccess.LoadStageCreate(1).Stage_Data;
		Assert.True(stars > 0);
		Click("YesButton");
		Assert.Equal(1, GameServer.LatestPostedStage.Likes);
		Assert.False(manager.likeWindow.window.activeSelf);

		Click("BackButton");
		Frames(2);
		Click("UserStagePlayButton");
		// Reopening the user stage shows result_star_1 for each star won and result_star_2 for the
		// rest.
		Assert.Equal(Enumerable.Range(0, 3).Select(i => i < stars ? "result_star_1" : "result_star_2"),
			Enumerable.Range(1, 3).Select(i => Find<UISprite>("Star" + i).spriteName));
	}

	[Fact]
	public void TheHeaderShowsLivesTimeDiamondsAndCoins()
	{
		Start();
		Data.chancePoint = 3;
		Data.diamondPoint = 12;
		Frames(30);
		Assert.Equal("3", Header.heartLabel.text);
		// Three of five lives run the refill timer, at 29:59 after 30 frames; at five lives the
		// timer label hides.
		Assert.Equal("29:59", Header.timerLabel.text);
		Assert.Equal("12", Header.diamondNum.text);
		Assert.Equal("100", Header.coinNum.text);
		Data.chancePoint = 5;
		Frames(1);
		Assert.False(Header.timerLabel.gameObject.activeSelf);

		Click("DiamondButton");
		Frames(1);
		Assert.True(Header.diamondShopWindow.window.activeSelf);
		Click("CoinButton");
		Frames(1);
		Assert.True(Header.coinShopWindow.window.activeSelf);

		Send("Header", "CheckLevel", "3");
		Frames(1);
		MessageWindow shortage = (MessageWindow)Kit.Field(Header, "levelShortageWindow");
		Assert.True(shortage.window.activeSelf);
		Assert.Equal("Please level 3 to unlock.", shortage.text);

		Header.EventWindowStartOpen = true;
		Frames(1);
		// The flag is consumed within one frame.
		Assert.False(Header.EventWindowStartOpen);

		// Hiding the header's objects is kept across runs.
		Click("HideHeaderButton");
		Assert.False(Header.shopButton.activeSelf);
		Restart();
		// InitHideHeaderObject applies the hide choice saved before Restart.
		Send("Header", "InitHideHeaderObject");
		Assert.False(Header.shopButton.activeSelf);
	}

	[Fact]
	public void TheHeaderMovesToTheCageAndBack()
	{
		Start();
		Cleared(2);
		Restart();
		// With one stage cleared, SceneMoveButton loads the Cage scene, which has no difficult
		// button, and the button's sprite swaps between go_out and go_home.
		Click("SceneMoveButton");
		Frames(40);
		Assert.Equal("Cage", Application.loadedLevelName);
		Assert.Equal("go_out", Header.sceneMoveButtonSprite.spriteName);
		Assert.Null(GameObject.Find("DifficultButton"));
		Click("FurnitureShopButton");
		Frames(1);
		Assert.True(Header.furnitureShopWindow.window.activeSelf);
		Click("SceneMoveButton");
		Frames(40);
		Assert.Equal("StageSelect000", Application.loadedLevelName);
		Assert.Equal("go_home", Header.sceneMoveButtonSprite.spriteName);
	}

	[Fact]
	public void ALifeRefillsEveryHalfHourUpToFive()
	{
		Start();
		Data.chancePoint = 3;
		Frames(1);
		// A timer of one frame runs out on the next frame: a life is added, and the timer restarts
		// at ChanceRecoverSeconds.
		Data.addChanceTimer = 1f / 60f;
		Frames(1);
		Assert.Equal(4, Data.chancePoint);
		Assert.Equal(SaveData.ChanceRecoverSeconds, Data.addChanceTimer);
		Data.addChanceTimer = 1f / 60f;
		Frames(1);
		Assert.Equal(5, Data.chancePoint);
		// At five lives no more are added, and the label reads FULL.
		Frames(100);
		Assert.Equal(5, Data.chancePoint);
		Assert.Equal("FULL", Header.timerLabel.text);
	}

	[Fact]
	public void HelpPagesTurnWithinTheirTab()
	{
		Start();
		Send("Help", "OpenHelp");
		var help = Find<HelpManager>("Help");
		Assert.Equal("1/8", help.pageIndexLabel.text);
		Assert.Equal("help_en_1", help.resourcesBytesLoader.page.spriteName);
		Assert.False(help.prevPaperButton.gameObject.activeSelf);
		// PrevPaper on the first page does nothing, and nine NextPaper calls on 8 pages stop at
		// 8/8.
		Send("Help", "PrevPaper");
		Assert.Equal("1/8", help.pageIndexLabel.text);
		for (int i = 0; i < 9; i++)
		{
			Send("Help", "NextPaper");
		}
		Assert.Equal("8/8", help.pageIndexLabel.text);
		Assert.False(help.nextPaperButton.gameObject.activeSelf);
		Assert.True(help.endObject.activeSelf);

		Click("Tab1");
		// Tab1 opens the items help on its own first page, 1/3.
		Assert.Equal("1/3", help.pageIndexLabel.text);
		Assert.Equal("help_item_en_1", help.resourcesBytesLoader.page.spriteName);
		Assert.Equal(Color.white, help.helpStatusList[1].tabLabelList[0].color);
		Assert.Equal("Items", help.helpStatusList[1].tabLabelList[0].text);
		// 5 names no tab, so the status index stays 1; tab 0 comes back on the page it was left
		// at, 8/8.
		Send("Help", "ChangeHelp", "5");
		Assert.Equal(1, help.statusIndex);
		Send("Help", "ChangeHelp", "0");
		Assert.Equal("8/8", help.pageIndexLabel.text);

		Send("Help", "EndPaper");
		Assert.False(help.helpPaper.activeSelf);
		// EndPaper closes the help, and HelpFlag is still set after Restart.
		Restart();
		Assert.True(Find<HelpManager>("Help").HelpFlag);
	}

	[Fact]
	public void ATouchShowsItsEffectAndTheMapViewportFollowsItsCorners()
	{
		Start();
		var touch = Find<TouchParticle>("TouchParticle");
		// A touch at screen point (100, 200) puts the effect at (-140, -200) with alpha 0.75.
		Engine.Touch(100, 200);
		Frames(1);
		Assert.True(touch.activeFalse.activeSelf);
		Assert.Equal(new Vector3(-140, -200, 0), touch.move.transform.position);
		Assert.Equal(0.75f, touch.sprite.alpha);
		Engine.Touch(300, 500);
		Frames(60);
		// Moving by (200, 300) to (300, 500) moves the world point by the same amount: -140 + 200
		// = 60 and -200 + 300 = 100.
		Assert.Contains(Engine.AllObjects, o => o.name.StartsWith("Particle_") && o.transform.position == new Vector3(60, 100, 0));
		Engine.Release();
		// After release, within 120 frames the alpha fades to 0 and the effect hides.
		Frames(120);
		Assert.Equal(0f, touch.sprite.alpha);
		Assert.False(touch.activeFalse.activeSelf);

		Camera map = Find<Camera>("MapCamera");
		// The map camera covers the middle three quarters of the screen height, from 0.125 to
		// 0.875.
		Assert.Equal(new Rect(0, 0.125f, 1, 0.75f), map.rect);
		Assert.Equal(0.75f, map.orthographicSize);
	}
}
