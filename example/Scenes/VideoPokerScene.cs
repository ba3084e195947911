/*
 * Builds the VideoPoker scene in code: a UI camera, a VideoPokerManager and a
 * VideoPokerCardManager that hold each other, the coin, bet, hand and payout labels, five tappable
 * cards, a next button and a back button to StageSelect000.
 */
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// The VideoPoker scene.
	/// </summary>
	public static class VideoPokerScene
	{
		public static void Build()
		{
			Transform root = Kit.Obj("VideoPoker", null).transform;
			Kit.Add<Camera>("UICamera", root);
			var manager = Kit.Add<VideoPokerManager>("VideoPokerManager", root);
			var cards = Kit.Add<VideoPokerCardManager>("VideoPokerCardManager", root);
			manager.cardManager = cards;
			cards.stageModeManager = manager;
			manager.coinLabel = Kit.Label("CoinLabel", root, string.Empty, 150, 370);
			manager.betLabel = Kit.Label("BetLabel", root, string.Empty, -150, 370);
			manager.handLabel = Kit.Label("HandLabel", root, string.Empty, 0, 150);
			manager.payoutLabel = Kit.Label("PayoutLabel", root, string.Empty, 0, 100);
			cards.decktop = Kit.Obj("DeckTop", root, 0, 200);
			cards.drawCountLabel = Kit.Label("DrawCountLabel", root, string.Empty, 0, -150);
			Transform next = Kit.Obj("NextButtonRoot", root, 0, -250).transform;
			cards.nextButton = Kit.Button("NextButton", next, cards, "NextButton").GetComponent<UISprite>();
			Transform table = Kit.Obj("Table", root).transform;
			// Cards 1 to 5 sit at x = (i - 3) * 50, from -100 to 100, all on the same back sprite;
			// card 3 sends Card3Click. Each card's sprite, hidden Hold sprite and AudioSource are
			// stored into fields named by its number, such as card3Holdobj.
			for (int i = 1; i <= 5; i++)
			{
				GameObject card = Kit.Button("Card" + i, table, cards, "Card" + i + "Click", (i - 3) * 50, -47);
				card.GetComponent<UISprite>().spriteName = "trump_l_r1_90";
				Kit.Field(cards, "card" + i, card.GetComponent<UISprite>());
				Kit.Field(cards, "card" + i + "Holdobj", Kit.Sprite("Hold", card.transform, "hold", 0, 40).gameObject);
				((GameObject)Kit.Field(cards, "card" + i + "Holdobj")).SetActive(false);
				Kit.Field(cards, "card" + i + "SE", Kit.Add<AudioSource>("Sound", card.transform));
			}
			TouchMessage back = Kit.Add<TouchMessage>("BackButton", root, -180, -370);
			back.nextSceneName = "StageSelect000";
			back.gameObject.AddComponent<BoxCollider>();
		}
	}
}
