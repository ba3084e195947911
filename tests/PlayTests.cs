/*
 * Plays the NewStage scene through GameTest's touch helpers and checks the ball and block physics,
 * the caught items, the laser, bombs and warps, lives, continues and the result, the star count
 * and its saving, and the level-up reward. Many tests set static fields, save data or the game
 * mode before Start or between frames to force a case, then run a counted number of frames for the
 * scripts to react. Data is the live save data, and SaveData.instance.Load reads the saved copy
 * back to show what was written.
 */
using System.Collections.Generic;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a stage: the ball, the blocks, the items, losing lives and the result.
/// </summary>
public class PlayTests : GameTest
{
	/// <summary>
	/// Looked up by name on every use, so it follows the scene loaded at that moment.
	/// </summary>
	static NewStageModeManager Manager
	{
		get { return Find<NewStageModeManager>("NewStageModeManager"); }
	}

	[Fact]
	public void TheFirstStageIsPlayedFromTheStageSelectToItsClear()
	{
		Start();
		Click("StageIcon");
		Frames(20);
		Click("PlayButton");
		Frames(40);
		Assert.Equal("NewStage", Application.loadedLevelName);
		// Starting the stage from the select screen leaves 4 chance points; the clear below brings
		// them back to 5.
		Assert.Equal(4, Data.chancePoint);

		Launch();
		PlayUntil(() => NewStageModeManager.gameMode != NewStageModeManager.GameMode.Game, 5000);
		Frames(300);

		Assert.True(Manager.clearCondition);
		Assert.Equal("CLEAR", Manager.resultLabel.text);
		Assert.Equal(new List<int> { 2 }, Data.stageStars);
		Assert.Equal(5, Data.chancePoint);
		// For a two-star clear, the first two star sprites are result_star_1 and the third is
		// result_star_2.
		Assert.Equal(new[] { "result_star_1", "result_star_1", "result_star_2" }, Manager.starManager.stars.Select(s => s.spriteName));
		Assert.Equal(Manager.score.currentValue.ToString(), Manager.score.numberLabel.text);
		// The level meter is filled to two thirds, checked to three decimal places.
		Assert.Equal(2f / 3f, Manager.levelMeter.levelMeter.fillAmount, 3);
		Assert.True(Find<UISprite>("RetryButton").gameObject.activeInHierarchy);

		// Retry goes on to the next stage's ready window.
		Send("NewStageModeManager", "Retry");
		Frames(60);
		Assert.Equal("StageSelect000", Application.loadedLevelName);
		Assert.True(Find<MessageWindow>("ReadyWindow").window.activeSelf);
		Assert.Equal("STAGE:2", Find<UILabel>("StageNumLabel").text);
	}

	[Fact]
	public void RetrySameStageAndStageBackLoadTheirScenes()
	{
		Start("NewStage");
		Send("NewStageModeManager", "RetrySameStage");
		Frames(1);
		Assert.Equal("NewStage", Application.loadedLevelName);
		Assert.Equal(3, Data.chancePoint);

		Send("NewStageModeManager", "StageBack");
		Frames(2);
		Assert.Equal("StageSelect000", Application.loadedLevelName);
		// StageBack leaves the ready window closed, unlike the Retry after a clear in the previous
		// test.
		Assert.False(Find<MessageWindow>("ReadyWindow").window.activeSelf);

		// With no chance points left, a retry opens the diamond shop window instead of starting
		// the stage again.
		Data.chancePoint = 0;
		SceneManager2.instance.Load("NewStage");
		Send("NewStageModeManager", "RetrySameStage");
		Frames(1);
		Assert.True(Find<BuyDiamondWindow>("BuyDiamondWindow").window.activeSelf);
	}

	[Fact]
	public void CaughtItemsTakeEffect()
	{
		Start("NewStage");
		Launch();
		Item item = Find<Item>("Item1");
		PaddleManager paddle = Find<PaddleManager>("Paddle");
		BallManager balls = Find<BallManager>("BallManager");
		Score score = Find<Score>("Score");

		// Each item is dropped just above the paddle and caught.
		void Catch(int number)
		{
			item.itemNum = number;
			item.transform.localPosition = paddle.transform.localPosition + new Vector3(-20, 6, 0);
			item.gameObject.SetActive(true);
			Frames(1);
			Assert.False(item.gameObject.activeSelf);
		}

		MainBall.moveX = 3;
		MainBall.moveY = 4;
		Catch(7);
		// Item 7 speeds the ball by a quarter: |3| + |4| = 7, and 7 × 1.25 = 8.75.
		Assert.Equal(8.75f, Mathf.Abs(MainBall.moveX) + Mathf.Abs(MainBall.moveY), 3);
		Catch(8);
		// Item 8 then slows it by a fifth: 8.75 × 0.8 = 7.
		Assert.Equal(7f, Mathf.Abs(MainBall.moveX) + Mathf.Abs(MainBall.moveY), 3);
		Catch(1);
		// Item 1 brings a second ball, Ball2.
		Assert.Equal(2, balls.ballNum);
		Assert.True(Find<Ball>("Ball2").gameObject.activeSelf);
		Catch(2);
		Frames(1);
		// The ball sprite of item 2 shows only after one more frame.
		Assert.Equal("ball_2", MainBall.sprite.spriteName);
		Catch(3);
		// Items 3 and 4 set the paddle width to 150 and to 60.
		Assert.Equal(150, paddle.paddle.width);
		Catch(4);
		Assert.Equal(60, paddle.paddle.width);
		Catch(6);
		Frames(40);
		// Forty frames after item 6 the BallManager's camera is disabled.
		Assert.False(balls.camera.enabled);
		int before = score.currentValue;
		Catch(9);
		Catch(10);
		Catch(11);
		// Items 9, 10 and 11 add 900 together; the first two show +100 and +300, so the third adds
		// the remaining 500.
		Assert.Equal(before + 900, score.currentValue);
		Assert.Equal("+100", Find<GetItemLabel>("GetItemLabel1").label.text);
		Assert.Equal("+300", Find<GetItemLabel>("GetItemLabel2").label.text);
		// Item 5 is only checked to be caught.
		Catch(5);
	}

	[Fact]
	public void TheLaserTakesALifeFromABlockEveryThirdHit()
	{
		// Set before Start, so the stage begins with the laser on the paddle.
		PaddleManager.itemLazer = true;
		Start("NewStage");
		Launch();
		// The ball is hidden so that only laser shots can hit the block.
		MainBall.gameObject.SetActive(false);
		Block block = Find<Block>("Block4_4");
		// Screen x 240 is the middle of the screen, so adding the block's local x keeps the paddle
		// under Block4_4 for the whole loop.
		Engine.Touch(240 + block.transform.localPosition.x, 100);
		Lazer[] lazers = Enumerable.Range(1, 5).Select(i => Find<Lazer>("Lazer" + i)).ToArray();
		int hits = 0;
		for (int i = 0; i < 600 && block.sprite.enabled; i++)
		{
			bool[] flying = lazers.Select(l => l.gameObject.activeSelf).ToArray();
			Frames(1);
			// A hit is counted for each laser that was flying before the frame and is gone after
			// it.
			hits += lazers.Where((l, n) => flying[n] && !l.gameObject.activeSelf).Count();
		}
		Assert.False(block.sprite.enabled);
		// The block falls on the third hit, so no hit before it takes its last life.
		Assert.Equal(3, hits);
	}

	[Fact]
	public void LostBallsEndInTheGameOverResult()
	{
		Start("NewStage");
		var manager = Manager;
		Launch();
		LoseBall();
		Frames(1);
		// After the lost ball the game waits in Miss mode, still there 30 frames later, until a
		// tap.
		Assert.Equal(NewStageModeManager.GameMode.Miss, NewStageModeManager.gameMode);
		Assert.True(manager.miss.gameObject.activeSelf);
		Frames(30);
		Assert.Equal(NewStageModeManager.GameMode.Miss, NewStageModeManager.gameMode);

		// A tap starts the next life on the paddle.
		Engine.Touch(240, 100);
		Frames(1);
		Engine.Release();
		Frames(2);
		Assert.Equal(NewStageModeManager.GameMode.Init, NewStageModeManager.gameMode);
		Assert.Equal(2, manager.zanki);
		Assert.True(MainBall.gameObject.activeSelf);
		// The next life starts in Init with one life fewer and the ball placed at the paddle's x.
		Assert.Equal(MainBall.transform.localPosition.x, Find<PaddleManager>("Paddle").transform.localPosition.x);

		Launch();
		LoseBall();
		Engine.Touch(240, 100);
		Frames(1);
		Engine.Release();
		Frames(2);
		Launch();
		LoseBall();
		// Losing the third ball opens the continue window instead of the Miss wait.
		Assert.True(manager.continueWindow.window.activeSelf);

		// The countdown runs out: the result is a game over.
		Frames(11 * 60);
		Assert.False(manager.continueWindow.window.activeSelf);
		Assert.Equal("GAMEOVER", manager.resultLabel.text);
		Assert.True(manager.resultWindow.window.gameObject.activeSelf);
		Assert.Empty(Data.stageStars);
		// A game over saves no stars and leaves 4 chance points.
		Assert.Equal(4, Data.chancePoint);
		// No share offer for a stage that was not cleared.
		Frames(300);
		Assert.True(Find<UISprite>("RetryButton").gameObject.activeInHierarchy);
		Assert.False(manager.social.activeSelf);
	}

	[Fact]
	public void ABlockTurnsTheBallAwayOncePerContact()
	{
		// Stage 2 is chosen before Start so the scene builds its bottom-hard and other blocks.
		WorldManager.SetStageNumber(2);
		Start("NewStage");
		Launch();
		Ball ball = MainBall;
		void Touching(Block block, float x, float y, float moveX, float moveY)
		{
			ball.transform.localPosition = block.transform.localPosition + new Vector3(x, y, 0);
			ball.moveX = moveX;
			ball.moveY = moveY;
		}

		// A bottom-hard block sends back a ball that comes at its left side.
		Block bottomHard = Find<Block>("Bottom_Hard_Block5_3");
		// The ball is put 21 to the left of the block, moving right and up.
		Touching(bottomHard, -21, 0, 3, 4);
		Frames(1);
		// The x speed is reversed, 3 to -3, and the bottom-hard block stays.
		Assert.Equal(-3f, ball.moveX);
		Assert.True(bottomHard.sprite.enabled);

		// A bumper turns and speeds the ball once while it stays in contact, from the side by a
		// tenth, from above by a quarter.
		Block side = Find<Block>("Block4_2");
		side.blockmode = Block.Mode.Bumper;
		Touching(side, -11, 0, 3, 4);
		// Two frames are run so a second turn would show: it would flip moveX back to positive.
		Frames(2);
		// From the side: -3 × 1.1 = -3.3 and 4 × 1.1 = 4.4.
		Assert.Equal(-3.3f, ball.moveX, 3);
		Assert.Equal(4.4f, ball.moveY, 3);
		Block top = Find<Block>("Block4_6");
		top.blockmode = Block.Mode.Bumper;
		Touching(top, 0, 16, 3, -4);
		Frames(2);
		// From above, 16 over the block and moving down: 3 × 1.25 = 3.75 and -4 turned up to 5.
		Assert.Equal(3.75f, ball.moveX, 3);
		Assert.Equal(5f, ball.moveY, 3);
	}

	[Fact]
	public void AnItemBoughtInTheTrayIsChargedOnce()
	{
		Start("NewStage");
		var manager = Manager;
		Data.diamondPoint = 5;
		// Two three-star stages and two lives left are set before the tray is shown.
		Data.stageStars = new List<int> { 3, 3 };
		manager.zanki = 2;
		Frames(1);
		Click("BigItem");
		Frames(10);
		// The tray shows the diamonds left after the big item, 5 - 3 = 2, before any charge is
		// made.
		Assert.Equal("2", manager.diamondNumDummy.text);
		Click("ItemOkButton");
		Frames(10);
		// The charge is made on OK, and the real diamond label then shows 2.
		Assert.Equal(2, Data.diamondPoint);
		Assert.True(manager.diamondNum.gameObject.activeSelf);
		Assert.Equal("2", manager.diamondNum.text);

		// The next life offers the tray again: its OK charges nothing more.
		Launch();
		LoseBall();
		// After the lost ball this tap starts the next life, and the item tray is offered again.
		Launch();
		Assert.True(manager.itemObj.activeSelf);
		Click("ItemOkButton");
		Frames(10);
		// Still 2 diamonds: the item bought in this stage is not charged a second time.
		Assert.Equal(2, Data.diamondPoint);
	}

	[Fact]
	public void StarsComeFromTheStageScoresAndEachLifeLeftAddsATenth()
	{
		Start("NewStage");
		var manager = Manager;
		manager.clearCondition = true;
		manager.score.currentValue = 719;
		// For this stage 720 is the two-star score and 900 the three-star score; without a clear
		// there are no stars whatever the score.
		Assert.Equal(1, manager.StarCheck());
		manager.score.currentValue = 720;
		Assert.Equal(2, manager.StarCheck());
		manager.score.currentValue = 900;
		Assert.Equal(3, manager.StarCheck());
		manager.clearCondition = false;
		Assert.Equal(0, manager.StarCheck());

		// Two lives left: 600 becomes 660, then 726, which is two stars.
		manager.clearCondition = true;
		manager.score.currentValue = 600;
		// Setting End mode with clearCondition true runs the result, and 200 frames let the bonus
		// for the lives left be added.
		NewStageModeManager.gameMode = NewStageModeManager.GameMode.End;
		Frames(200);
		Assert.Equal(726, manager.score.currentValue);
		// The two stars are saved for stage 1.
		Assert.Equal(new List<int> { 2 }, Data.stageStars);
	}

	[Fact]
	public void ABombHitsTheEightBlocksAroundItAfterADelay()
	{
		// Stage 5 has a bomb at row 3, column 3.
		WorldManager.SetStageNumber(5);
		Start("NewStage");
		Block bomb = Find<Block>("Bom3_3");
		bomb.HIT();
		Frames(5);
		// Five frames after the hit, the blocks around the bomb still stand.
		Assert.True(Find<Block>("Block2_2").sprite.enabled);
		Frames(10);
		foreach (string name in new[] { "Block2_2", "Block2_3", "Block2_4", "Block3_2", "Block3_4", "Block4_2", "Block4_3", "Block4_4" })
		{
			Assert.False(Find<Block>(name).sprite.enabled, name);
		}
		// Blocks two cells away, on the same row or column, are not hit.
		Assert.True(Find<Block>("Block3_5").sprite.enabled);
		Assert.True(Find<Block>("Block5_3").sprite.enabled);
	}

	[Fact]
	public void AWarpSendsTheBallToTheOtherWarp()
	{
		// Stage 4 has warps at row 1, columns 0 and 13.
		WorldManager.SetStageNumber(4);
		Start("NewStage");
		Launch();
		Ball ball = MainBall;
		Block left = Find<Block>("Warp1_0");
		Block right = Find<Block>("Warp1_13");
		Frames(40);
		// Entering the left warp puts the ball on the right one.
		ball.Warp(1, 0);
		Assert.Equal(right.transform.localPosition, ball.transform.localPosition);
		ball.Warp(1, 13);
		// A second warp at once leaves the ball where it is.
		Assert.Equal(right.transform.localPosition, ball.transform.localPosition);
		Frames(31);
		ball.Warp(1, 13);
		// After 31 more frames the warp works again and sends the ball back to the left.
		Assert.Equal(left.transform.localPosition, ball.transform.localPosition);
	}

	[Fact]
	public void SaveStarDataRebuildsTheStarList()
	{
		Start("NewStage");
		Data.stageStars = new List<int> { 3, 1, 2 };
		// The stage number counts from 1: stage 2 replaces the second entry, 1 becoming 3.
		NewStageModeManager.SaveStarData(2, 3);
		Assert.Equal(new List<int> { 3, 3, 2 }, Data.stageStars);
		NewStageModeManager.SaveStarData(4, 1);
		// Stage 4, one past the end of a three-entry list, is appended.
		Assert.Equal(new List<int> { 3, 3, 2, 1 }, Data.stageStars);

		// Each world keeps its own stars; the level counts them all.
		WorldManager.worldMode = WorldManager.Mode.Difficult;
		NewStageModeManager.SaveStarData(1, 2);
		Assert.Equal(new List<int> { 2 }, WorldManager.GetStageStars());
		// The normal world's 3 + 3 + 2 + 1 = 9 stars plus the difficult world's 2 make 11.
		Assert.Equal(9 + 2, WorldManager.getStageStarsNumAll());
		SaveData.instance.Load();
		// Reading the saved data back gives both lists, so SaveStarData saves as well as changes
		// them.
		Assert.Equal(new List<int> { 3, 3, 2, 1 }, Data.stageStars);
		Assert.Equal(new List<int> { 2 }, WorldManager.GetStageStars());
	}

	[Fact]
	public void AContinueCostsTenDiamondsAndOpensTheShopWhenShort()
	{
		Start("NewStage");
		var manager = Manager;
		manager.zanki = 1;
		// With one life left, End mode opens the continue window.
		NewStageModeManager.gameMode = NewStageModeManager.GameMode.End;
		Frames(2);
		Assert.True(manager.continueWindow.window.activeSelf);

		Data.diamondPoint = 9;
		Send("NewStageModeManager", "Continue");
		// Nine diamonds are too few: nothing is charged, the shop opens and the game stays in End.
		Assert.Equal(9, Data.diamondPoint);
		Assert.True(manager.diamondWindow.window.activeSelf);
		Assert.Equal(NewStageModeManager.GameMode.End, NewStageModeManager.gameMode);

		Data.diamondPoint = 12;
		Send("NewStageModeManager", "Continue");
		// Twelve diamonds pay for the continue: 12 - 10 = 2, and the next life starts in Init with
		// the ball back.
		Assert.Equal(2, Data.diamondPoint);
		Assert.Equal(NewStageModeManager.GameMode.Init, NewStageModeManager.gameMode);
		Assert.False(manager.continueWindow.window.activeSelf);
		Assert.True(MainBall.gameObject.activeSelf);
	}

	[Fact]
	public void ReachingTheNextLevelsStarsRaisesTheLevelWithItsReward()
	{
		Start("NewStage");
		var levelUp = Find<LevelUpManager>("LevelUpManager");
		Data.chancePoint = 2;
		Data.stageStars = new List<int> { 2 };
		// Two stars in all are not enough for level 2.
		levelUp.LevelUp();
		Assert.Equal(1, Data.level);

		Data.stageStars = new List<int> { 2, 1 };
		// Three stars in all raise the level to 2.
		levelUp.LevelUp();
		Assert.Equal(2, Data.level);
		Assert.Equal(5, Data.diamondPoint);
		// The reward adds 5 diamonds and brings the chance points from 2 to 5.
		Assert.Equal(5, Data.chancePoint);
		// The level text joins old and new level with full-width spaces around the arrow.
		Assert.Equal("1　→　2", levelUp.levelText.text);
		// The raised level is saved with its reward.
		SaveData.instance.Load();
		Assert.Equal(2, Data.level);

		// One level a stage: a second call does nothing.
		Data.stageStars = new List<int> { 3, 3 };
		// Six stars in all still leave level 2 after this call.
		levelUp.LevelUp();
		Assert.Equal(2, Data.level);
	}
}
