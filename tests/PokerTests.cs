/*
 * Drives the video poker scene through the shared GameTest helpers and checks the game mode, the
 * card sprites, the labels and the coins in Data; the last test calls VideoPokerManager.Rank
 * directly on fixed hands. The scene tests wait 120 frames for a deal or a draw to settle before
 * they assert on the outcome.
 */
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

/// <summary>
/// Video poker: a hand from the stage select to its payout, and the ranks of hands.
/// </summary>
public class PokerTests : GameTest
{
	/// <summary>
	/// i runs from 1 to 5, matching the slot names Card1 to Card5.
	/// </summary>
	static UISprite Card(int i)
	{
		return Find<UISprite>("Card" + i);
	}

	[Fact]
	public void AHandIsDealtDrawnJudgedAndPaid()
	{
		Start();
		Click("PokerButton");
		// From the starting 100 coins this bet takes 10, which is why 90 is expected here and
		// every payout below is 10 times a table entry.
		Click("BetButton2");
		Frames(1);
		Assert.Equal("VideoPoker", Application.loadedLevelName);
		Assert.Equal(90, Data.coinNum);
		var poker = Find<VideoPokerManager>("VideoPokerManager");
		Assert.Equal(VideoPokerManager.GameMode.Deal, poker.gameMode);
		Frames(120);
		Assert.Equal(VideoPokerManager.GameMode.Redy, poker.gameMode);
		// After the deal, no slot may still show the sprite named trump_l_r1_90.
		Assert.All(Enumerable.Range(1, 5), i => Assert.NotEqual("trump_l_r1_90", Card(i).spriteName));
		// Kept for the draw: the held slots must keep these sprites and the other three must
		// change.
		string[] dealt = Enumerable.Range(1, 5).Select(i => Card(i).spriteName).ToArray();

		Click("Card1");
		Click("Card2");
		Assert.True(Card(1).transform.Find("Hold").gameObject.activeSelf);
		Assert.False(Card(3).transform.Find("Hold").gameObject.activeSelf);
		Click("NextButton");
		Frames(5);
		// A tap while the drawn cards fly judges nothing: the hand is judged once they land.
		Click("Card1");
		Assert.Empty(poker.handLabel.text);
		Frames(120);

		Assert.Equal(VideoPokerManager.GameMode.Result, poker.gameMode);
		Assert.Equal(dealt.Take(2), Enumerable.Range(1, 2).Select(i => Card(i).spriteName));
		Assert.All(Enumerable.Range(3, 3), i => Assert.NotEqual(dealt[i - 1], Card(i).spriteName));
		// The drawn hand is ranked by the same static method, so the expectation follows whatever
		// was drawn: a table entry of 2 would give 90 + 20 = 110 coins and the label +20.
		int rank = VideoPokerManager.Rank(Find<VideoPokerCardManager>("VideoPokerCardManager").a_hand);
		Assert.Equal(90 + 10 * VideoPokerManager.PayTable[rank], Data.coinNum);
		Assert.Equal("+" + 10 * VideoPokerManager.PayTable[rank], poker.payoutLabel.text);
		Assert.NotEmpty(poker.handLabel.text);
		Assert.Equal(1, Data.battleNum);

		Click("BackButton");
		Frames(1);
		Assert.Equal("StageSelect000", Application.loadedLevelName);
	}

	[Fact]
	public void KeepingEveryCardJudgesAtOnceAndPaysTheBetTimesTheTable()
	{
		// The bet equals the 100 starting coins, so the deal leaves 0 and all 900 is the payout:
		// full house, table entry 9, times 100.
		VideoPokerManager.lowestprice = 100;
		Start("VideoPoker");
		Frames(120);
		var cards = Find<VideoPokerCardManager>("VideoPokerCardManager");
		// Values by n % 13 + 1: 0, 13 and 26 are aces, and 1 and 14 are twos, a full house.
		cards.a_hand = new[] { 0, 13, 26, 1, 14 };
		// With all five held there is nothing to draw, so the hand is judged on the fifth tap
		// without NextButton.
		for (int i = 1; i <= 5; i++)
		{
			Click("Card" + i);
		}
		Assert.Equal("Full House", Find<VideoPokerManager>("VideoPokerManager").handLabel.text);
		Assert.Equal(0 + 100 * 9, Data.coinNum);
		// NextButton after the result pays nothing more and counts no second battle.
		Send("VideoPokerCardManager", "NextButton");
		Assert.Equal(900, Data.coinNum);
		Assert.Equal(1, Data.battleNum);
	}

	[Fact]
	public void ABetLargerThanTheCoinsDealsNoHand()
	{
		// The bet is larger than the 100 coins, so none are taken and the mode goes straight to
		// Result with a message.
		VideoPokerManager.lowestprice = 1000;
		Start("VideoPoker");
		Frames(120);
		Assert.Equal(100, Data.coinNum);
		Assert.Equal(VideoPokerManager.GameMode.Result, Find<VideoPokerManager>("VideoPokerManager").gameMode);
		Assert.Equal("Not enough coins!", Find<UILabel>("HandLabel").text);
	}

	[Fact]
	public void HandsAreRanked()
	{
		// Card numbers: suit = n / 13, value = n % 13 + 1 (1 is the ace).
		Assert.Equal(0, VideoPokerManager.Rank(new[] { 0, 15, 30, 45, 10 }));
		Assert.Equal(1, VideoPokerManager.Rank(new[] { 0, 13, 30, 45, 10 }));
		Assert.Equal(2, VideoPokerManager.Rank(new[] { 0, 13, 4, 17, 10 }));
		Assert.Equal(3, VideoPokerManager.Rank(new[] { 0, 13, 26, 17, 10 }));
		// 1, 15, 29 and 43 are 2, 3, 4 and 5 in different suits, and 5 is a 6: a straight.
		Assert.Equal(4, VideoPokerManager.Rank(new[] { 1, 15, 29, 43, 5 }));
		// 9, 23, 37 and 51 are 10 to 13 and 0 is the ace, so the ace also counts high in a
		// straight.
		Assert.Equal(4, VideoPokerManager.Rank(new[] { 9, 23, 37, 51, 0 }));
		// 0, 2, 4, 6 and 8 are 1, 3, 5, 7 and 9 of one suit: a flush with no straight.
		Assert.Equal(5, VideoPokerManager.Rank(new[] { 0, 2, 4, 6, 8 }));
		Assert.Equal(6, VideoPokerManager.Rank(new[] { 0, 13, 26, 1, 14 }));
		Assert.Equal(7, VideoPokerManager.Rank(new[] { 0, 13, 26, 39, 14 }));
		// 14 to 18 are 2 to 6, all of suit 1.
		Assert.Equal(8, VideoPokerManager.Rank(new[] { 14, 15, 16, 17, 18 }));
		// 39 is the ace of suit 3 and 48 to 51 are 10 to 13 of the same suit, the top rank.
		Assert.Equal(9, VideoPokerManager.Rank(new[] { 39, 48, 49, 50, 51 }));
	}
}
