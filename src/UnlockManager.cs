using UnityEngine;

/// <summary>
/// Tells the player what a stage clear has unlocked.
/// </summary>
public class UnlockManager : MonoBehaviour
{
	public MessageWindow unlockWindow;
	public UISprite unlockSprite;
	public UILabel titleLabel;
	/// <summary>The arrow that points at the stage editor's button.</summary>
	public GameObject createArrow;

	/// <summary>Opens the window for an unlock: its picture, title and text (no: what is
	/// unlocked, 0 the stage editor, else the stage it opens at).</summary>
	public void OpenUnlockWindow(string spriteName, string title, string text, int no)
	{
		unlockSprite.spriteName = spriteName;
		titleLabel.text = title;
		unlockWindow.text = text;
		unlockWindow.Open();
	}

	/// <summary>On the stage that an item or the poker opens at, tells the player.</summary>
	public void CheckUnlockItem()
	{
		if (WorldManager.worldMode != WorldManager.Mode.Normal)
		{
			return;
		}
		bool japanese = MainManager.Japanese();
		int stageNum = SaveData.instance.data.stageStars.Count + 1;
		if (stageNum == StageSelectManager.UNLOCK_BIGITEM)
		{
			OpenUnlockWindow("item_big", japanese ? "ビッグが使えるよ！" : "Big is unlocked!", BuyDiamondButton.GetDescriptionTextNonNewLine(BuyDiamondWindow.Category.Big), stageNum);
		}
		else if (stageNum == StageSelectManager.UNLOCK_BARRIER)
		{
			OpenUnlockWindow("item_barrier", japanese ? "バリアが使えるよ！" : "Barrier is unlocked!", BuyDiamondButton.GetDescriptionTextNonNewLine(BuyDiamondWindow.Category.Barrier), stageNum);
		}
		else if (stageNum == StageSelectManager.UNLOCK_LAZER)
		{
			OpenUnlockWindow("item_lazer", japanese ? "レーザーが使えるよ！" : "Laser is unlocked!", BuyDiamondButton.GetDescriptionTextNonNewLine(BuyDiamondWindow.Category.Lazer), stageNum);
		}
		else if (stageNum == StageSelectManager.UNLOCK_BATTLE)
		{
			OpenUnlockWindow("bt_poker", japanese ? "ポーカーで遊べるよ！" : "Poker is unlocked!", japanese ? "コインを賭けて遊ぼう" : "Bet coins and play", stageNum);
		}
	}
}
