using UnityEngine;

/// <summary>
/// Video poker: the bet is taken from the coins, five cards are dealt, the player keeps some and
/// draws once, then the hand is judged and paid.
/// </summary>
public class VideoPokerManager : MonoBehaviour
{
	public enum GameMode
	{
		Deal,
		Redy,
		Result,
	}

	/// <summary>The bet, chosen on the stage select.</summary>
	public static int lowestprice = 1;

	/// <summary>Coins paid per coin bet, by hand rank (0 no pair ... 10 five of a kind).</summary>
	public static readonly int[] PayTable = { 0, 1, 2, 3, 4, 6, 9, 25, 50, 250, 500 };

	public GameMode gameMode = GameMode.Deal;
	public VideoPokerCardManager cardManager;
	public UILabel coinLabel;
	public UILabel betLabel;
	public UILabel handLabel;
	public UILabel payoutLabel;

	void Start()
	{
		betLabel.text = "BET:" + lowestprice;
		handLabel.text = string.Empty;
		payoutLabel.text = string.Empty;
		cardManager.nextButton.transform.parent.gameObject.SetActive(false);
		if (SaveData.instance.data.coinNum < lowestprice)
		{
			gameMode = GameMode.Result;
			handLabel.text = MainManager.Japanese() ? "コインが足りないよ！" : "Not enough coins!";
			return;
		}
		SaveData.instance.data.coinNum -= lowestprice;
		SaveData.instance.Save();
		gameMode = GameMode.Deal;
		cardManager.card1ChangeFlag = true;
		cardManager.card2ChangeFlag = true;
		cardManager.card3ChangeFlag = true;
		cardManager.card4ChangeFlag = true;
		cardManager.card5ChangeFlag = true;
		cardManager.CardsAnimation();
	}

	void Update()
	{
		coinLabel.text = SaveData.instance.data.coinNum.ToString();
		// The next button shows once the last card of a deal or a draw has landed, and hides while
		// cards fly, when taps on the cards are ignored.
		if (gameMode != GameMode.Result)
		{
			gameMode = NextButtonShown ? GameMode.Redy : GameMode.Deal;
		}
	}

	bool NextButtonShown
	{
		get { return cardManager.nextButton.transform.parent.gameObject.activeSelf; }
	}

	/// <summary>Ranks the hand, pays it, counts the play and shows the result: once, on the cards
	/// that have landed (a tap while the drawn cards fly, before a frame has passed, is not).</summary>
	public void Judge()
	{
		if (gameMode == GameMode.Result || (gameMode == GameMode.Redy && !NextButtonShown))
		{
			return;
		}
		gameMode = GameMode.Result;
		cardManager.nextButton.transform.parent.gameObject.SetActive(false);
		int rank = Rank(cardManager.a_hand);
		int payout = lowestprice * PayTable[rank];
		SaveData.instance.data.coinNum += payout;
		SaveData.instance.data.battleNum++;
		SaveData.instance.Save();
		handLabel.text = HandName(rank);
		payoutLabel.text = "+" + payout;
	}

	/// <summary>The rank of five cards numbered 0-51 (suit = card / 13, 1 to 13 = card % 13 + 1):
	/// 0 no pair, 1 one pair, 2 two pair, 3 three of a kind, 4 straight, 5 flush, 6 full house,
	/// 7 four of a kind, 8 straight flush, 9 royal flush; 10, five of a kind, needs a joker.</summary>
	public static int Rank(int[] hand)
	{
		int[] counts = new int[14];
		bool flush = true;
		for (int i = 0; i < hand.Length; i++)
		{
			counts[hand[i] % 13 + 1]++;
			flush &= hand[i] / 13 == hand[0] / 13;
		}
		int pairs = 0;
		int most = 0;
		for (int n = 1; n <= 13; n++)
		{
			pairs += counts[n] == 2 ? 1 : 0;
			most = Mathf.Max(most, counts[n]);
		}
		bool royal = counts[1] == 1 && counts[10] == 1 && counts[11] == 1 && counts[12] == 1 && counts[13] == 1;
		bool straight = royal;
		for (int low = 1; low <= 9 && !straight; low++)
		{
			straight = counts[low] == 1 && counts[low + 1] == 1 && counts[low + 2] == 1 && counts[low + 3] == 1 && counts[low + 4] == 1;
		}
		if (most == 5) return 10;
		if (royal && flush) return 9;
		if (straight && flush) return 8;
		if (most == 4) return 7;
		if (most == 3 && pairs == 1) return 6;
		if (flush) return 5;
		if (straight) return 4;
		if (most == 3) return 3;
		if (pairs == 2) return 2;
		if (pairs == 1) return 1;
		return 0;
	}

	static string HandName(int rank)
	{
		string[] english = { "No pair", "One pair", "Two pair", "Three of a kind", "Straight", "Flush", "Full House", "Four of a kind", "Straight Flush", "Royal Flush", "Five of a kind" };
		string[] japanese = { "ノーペア", "ワンペア", "ツーペア", "スリーカード", "ストレート", "フラッシュ", "フルハウス", "フォーカード", "ストレートフラッシュ", "ロイヤルストレートフラッシュ", "ファイブカード" };
		return MainManager.Japanese() ? japanese[rank] : english[rank];
	}
}
