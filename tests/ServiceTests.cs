/*
 * Checks the game's links to outside services through the GameHost fakes. GameServer records every
 * request so reports can be counted, and Commands.Answer replies to an open dialog or composer.
 * Flags on TwitterManager and BillingStore, along with the variables LANG, GAME_DEVICE_ID and
 * GAME_MAC_ADDRESS, choose what the fakes report. Private fields are read through Kit.Field.
 * Restart starts the game again over the state saved so far, which lets these tests see what is
 * kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cross;
using Cross.Android;
using GameHost;
using UnityEngine;
using Xunit;

/// <summary>
/// Rewarded videos, tweets, purchases, sign-in, the loading overlay and the device id.
/// </summary>
public class ServiceTests : GameTest
{
	/// <summary>
	/// Requests without an action_category parameter are skipped, so the indexer never meets a
	/// missing key.
	/// </summary>
	static IEnumerable<GameServer.Request> Reports(string category)
	{
		return GameServer.Requests.Where(r => r.Parameters.ContainsKey("action_category") && r.Parameters["action_category"] == category);
	}

	[Fact]
	public void ThreeWatchedVideosFillTheGaugeWithALife()
	{
		Start();
		var ads = Find<UnityAdsButton>("UnityAdsButton");
		Data.chancePoint = 3;
		Click("UnityAdsButton");
		Frames(1);
		Click("UnityAdsButton");
		Frames(200);
		// With 3 lives, each watched video adds a heart to the gauge, not a life: two videos give
		// 2, with 1 more needed.
		Assert.Equal(2, Data.unityAdsHeartNum);
		Assert.Equal(3, Data.chancePoint);
		Assert.Equal("1 more videos.", ((UILabel)Kit.Field(ads, "restNumLabel")).text);
		Assert.Equal("Watch videos to recover Energy!", ((UILabel)Kit.Field(ads, "infoLabel")).text);

		// The third video fills the gauge. The life is not yet added 30 frames later but is by 50;
		// the gauge then returns to 0, and the button hides behind the item window.
		Click("UnityAdsButton");
		Frames(30);
		Assert.Equal(3, Data.chancePoint);
		Frames(20);
		Assert.Equal(4, Data.chancePoint);
		Assert.Equal(0, Data.unityAdsHeartNum);
		Assert.True(((MessageWindow)Kit.Field(ads, "getItemWindow")).window.activeSelf);
		Assert.False(((GameObject)Kit.Field(ads, "buttonObject")).activeSelf);
		// Each video is reported under category 106 and numbered 1 to 3 in action_state02.
		Assert.Equal(new[] { "1", "2", "3" }, Reports("106").Select(r => r.Parameters["action_state02"]));
	}

	[Fact]
	public void TheVideoOfAResultRaisesTheNextStagesItemRate()
	{
		Start("NewStage");
		var button = Find<UnityAdsButtonItem>("UnityAdsButtonItem");
		// Moves the stage to its result, where the item-rate button is tested.
		Send("NewStageModeManager", "ModeResult");
		Frames(60);
		// The button is offered on about one result in three.
		UnityAdsButtonItem.ButtonFlag = true;
		Frames(1);
		Click("ItemUpButton");
		Frames(2);
		// The tap greys the button, sets the static BlockManager.itemUpFlag and sends exactly one
		// report of category 107.
		Assert.Equal(Color.gray, ((UISprite)Kit.Field(button, "buttonSprite")).color);
		Assert.True(BlockManager.itemUpFlag);
		Assert.Single(Reports("107"));
		Assert.False(((MessageWindow)Kit.Field(button, "loadWindow")).gameObject.activeSelf);
		Assert.True(((GameObject)Kit.Field(button, "buttonObject")).activeSelf);
		Assert.True(((UISprite)Kit.Field(button, "checkSprite")).gameObject.activeSelf);

		// Retrying carries the raised rate into the new stage's blocks, seen on Block4_4, and the
		// static flag is cleared.
		Send("NewStageModeManager", "RetrySameStage");
		Frames(2);
		Assert.True(Find<Block>("Block4_4").itemUpFlag);
		Assert.False(BlockManager.itemUpFlag);
	}

	[Fact]
	public void ASentTweetIsReportedAndRewardedUpToTheLimit()
	{
		Start();
		var tweet = Find<TweetButtonCustom>("TweetButton");
		Frames(1);
		Assert.Equal("Tweet", tweet.buttonLabel.text);
		Click("TweetButton");
		Frames(1);
		// Without the app, the tap opens the error window instead of a composer.
		Assert.True(tweet.errorWindow.window.activeSelf);
		Assert.Equal("Not installed!", tweet.errorLabel.text);

		TwitterManager.IsExistApplication = true;
		int lives = Data.chancePoint;
		// Every sent tweet is posted, but lives rise only for the first three, so the gain after
		// tweet i is min(i, 3): 1, 2, 3, 3.
		for (int i = 1; i <= 4; i++)
		{
			Click("TweetButton");
			Assert.True(TwitterManager.IsComposerOpen);
			Commands.Answer("positive");
			Assert.Equal(Math.Min(i, 3), Data.chancePoint - lives);
		}
		Assert.StartsWith("Enjoy Cat Life!!", tweet.text);
		Click("TweetButton");
		// A cancelled composer posts nothing: the tweet requests stay at 4 and no life is added.
		Commands.Answer("negative");
		Assert.Equal(4, GameServer.Requests.Count(r => r.Path == "tweet"));
		Assert.Equal(3, Data.chancePoint - lives);
	}

	[Fact]
	public void TheTweetButtonSpeaksTheDevicesLanguage()
	{
		// LANG is read as the device language; ja_JP switches the texts of both buttons.
		Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
		Start();
		Frames(1);
		Assert.Equal("つぶやく", Find<TweetButtonCustom>("TweetButton").buttonLabel.text);
		Assert.Equal("動画を見てエナジーをゲットしちゃおう！", ((UILabel)Kit.Field(Find<UnityAdsButton>("UnityAdsButton"), "infoLabel")).text);
	}

	[Fact]
	public void TheStoreAnswersUnpaidAndGrantsNothing()
	{
		Start();
		Frames(1);
		// All of Data is serialised to JSON before and after, so any field a product granted would
		// show up as a difference.
		var before = LitJson.JsonMapper.ToJson(Data);
		foreach (BillingProductId product in Enum.GetValues(typeof(BillingProductId)))
		{
			Send("Billing_" + product, "OnClick");
			// A message with no value reaches no method that needs the store's answer.
			Send("Billing_" + product, "Success");
		}
		Assert.Equal(before, LitJson.JsonMapper.ToJson(Data));

		var diamonds = Find<BillingControllerCustom>("Billing_diamond1");
		Assert.Equal(new int?[] { 10, 0, 10, 120 }, new[] { "int01", "int02", "int03", "int04" }.Select(f => (int?)Kit.Field(diamonds, f)));
	}

	[Fact]
	public void APaidPurchaseGrantsItsProduct()
	{
		Start();
		Frames(1);
		// Once the fake store answers paid, each OnClick grants its product at once, with no
		// Success message.
		BillingStore.AnswerPaid = true;
		void Buy(BillingProductId product)
		{
			Send("Billing_" + product, "OnClick");
		}

		Buy(BillingProductId.diamond3);
		Assert.Equal(115, Data.diamondPoint);
		Buy(BillingProductId.lifepoint);
		Assert.Equal(10, Data.chancePoint);
		Buy(BillingProductId.stageunlock);
		Assert.Equal(20, Data.playLockStage);
		Buy(BillingProductId.continueticket);
		Buy(BillingProductId.eventcontinueticket);
		Assert.Equal(1, Data.continuePoint);
		Assert.Equal(1, Data.eventContinueTicket);
		Buy(BillingProductId.cat22);
		Assert.Equal(1, CageManager.catNum);
		Buy(BillingProductId.poker_point1);
		Buy(BillingProductId.poker_point4);
		// Both coin packs add to the starting 100: 100 + 200 + 2500 = 2800.
		Assert.Equal(100 + 200 + 2500, Data.coinNum);
		Buy(BillingProductId.itempack);
		Assert.Equal(new[] { 3, 3, 3, 3, 1 }, new[] { Data.bigItem, Data.barrierItem, Data.lazerItem, Data.hammerPoint, Data.itemPack });
		Assert.False(DiamondShop.ItemPackFlag);

		// Reloading from storage still gives 2800, so the purchases were saved.
		SaveData.instance.Load();
		Assert.Equal(2800, Data.coinNum);
	}

	[Fact]
	public void TheSignInDialogIsAskedOnceInTheDevicesLanguage()
	{
		Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
		// The sign-in dialog's text is read from the captured log.
		StringWriter log = CaptureLog();
		// Ten strokes before the start let the sign-in unlock the matching stroke achievement.
		CatManager.StrokeNum = 10;
		Start();
		Assert.True(AlertDialog.IsOpen);
		Assert.Contains("Google Play ゲームにログインしますか？", log.ToString());

		Commands.Answer("positive");
		Assert.True(GooglePlayGamesManager.IsLoggedIn);
		Assert.Equal(new[] { GooglePlayGamesAchievementIdName.achievementPlease10StrokeTheDog }, GooglePlayGamesManager.UnlockedAchievements);
		// Acceptance is stored as 1 under the login key, and the loading overlay is hidden
		// afterwards.
		Assert.Equal(1, PlayerPrefs.GetInt(GooglePlayGamesInitialize.GooglePlayGamesLoginKey));
		Assert.False(GameObject.Find("Loading").transform.GetChild(0).gameObject.activeSelf);

		// A later start asks nothing and signs in by itself.
		Restart();
		Assert.False(AlertDialog.IsOpen);
		Assert.True(GooglePlayGamesManager.IsLoggedIn);
	}

	[Fact]
	public void DecliningTheSignInIsKept()
	{
		Start();
		Assert.True(AlertDialog.IsOpen);
		Commands.Answer("negative");
		// A refusal is stored as -1, and a later start then neither asks again nor signs in.
		Assert.Equal(-1, PlayerPrefs.GetInt(GooglePlayGamesInitialize.GooglePlayGamesLoginKey));
		Restart();
		Assert.False(AlertDialog.IsOpen);
		Assert.False(GooglePlayGamesManager.IsLoggedIn);
	}

	[Fact]
	public void TheLoadingOverlayTakesItsOptionsAndPutsThemBack()
	{
		Start();
		GameObject loading = GameObject.Find("Loading");
		// The overlay's parts are private fields, reached through Kit.Field.
		GameObject root = (GameObject)Kit.Field(loading.GetComponent<Loading>(), "root");
		UIPanel panel = (UIPanel)Kit.Field(loading.GetComponent<Loading>(), "panel");
		UISprite sprite = (UISprite)Kit.Field(loading.GetComponent<Loading>(), "loadingSprite");
		UISprite background = (UISprite)Kit.Field(loading.GetComponent<Loading>(), "backgroundSprite");
		sprite.spriteName = "loading";
		panel.depth = 3;
		// Hiding the overlay when it is already hidden changes nothing.
		Loading.Off();
		Assert.Equal("loading", sprite.spriteName);
		Assert.Equal(3, panel.depth);

		// With both flags and a sprite name, On raises the panel depth to 99999, shows the
		// background and swaps the sprite; Off restores the depth and sprite that were there
		// before.
		Loading.On(true, true, "loading_cat");
		Assert.True(root.activeSelf);
		Assert.Equal(99999, panel.depth);
		Assert.True(background.gameObject.activeSelf);
		Assert.Equal("loading_cat", sprite.spriteName);
		Loading.Off();
		Assert.False(root.activeSelf);
		Assert.Equal(3, panel.depth);
		Assert.False(background.gameObject.activeSelf);
		Assert.Equal("loading", sprite.spriteName);

		// On with no arguments leaves the depth and the background as they were.
		Loading.On();
		Assert.Equal(3, panel.depth);
		Assert.False(background.gameObject.activeSelf);
	}

	[Fact]
	public void TheDeviceIdFallsBackFromTheDeviceToTheMacAddressToTheStoredId()
	{
		// With both lookups set to none, a 32-character id is generated and written to
		// GenerateId.txt in the save directory.
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "none");
		Environment.SetEnvironmentVariable("GAME_MAC_ADDRESS", "none");
		Start();
		string generated = Global.deviceId;
		Assert.Equal(32, generated.Length);
		Assert.Equal(generated, File.ReadAllText(Utility.SaveStorageDirectory + "GenerateId.txt"));
		Assert.Equal(generated, Utility.DeviceId);

		// DeviceId is worked out on each read: a MAC address wins over the stored id, and a device
		// id wins over both.
		Environment.SetEnvironmentVariable("GAME_MAC_ADDRESS", "AA:BB:CC:DD:EE:FF");
		Assert.Equal("AA:BB:CC:DD:EE:FF", Utility.DeviceId);
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "device-1");
		Assert.Equal("device-1", Utility.DeviceId);
		Restart();
		Assert.Equal("device-1", Global.deviceId);

		// A null assignment reads back as an empty string.
		Utility.GenerateId = null;
		Assert.Equal(string.Empty, Utility.GenerateId);
		// Japanese follows LANG on each read.
		Assert.False(Utility.Japanese);
		Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
		Assert.True(Utility.Japanese);
	}

	[Fact]
	public void SaveData2KeepsOneInstance()
	{
		Start();
		SaveData2 first = SaveData2.instance;
		// A second SaveData2 added to another object is removed, while the first instance and the
		// object's other components stay.
		var other = new GameObject("Other");
		other.AddComponent<UILabel>();
		other.AddComponent<SaveData2>();
		Assert.Same(first, SaveData2.instance);
		Assert.Null(other.GetComponent<SaveData2>());
		Assert.NotNull(other.GetComponent<UILabel>());
	}
}
