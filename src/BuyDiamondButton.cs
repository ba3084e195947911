using UnityEngine;

/// <summary>
/// A button that offers an item for diamonds, and the price and description of each item.
/// </summary>
public class BuyDiamondButton : MonoBehaviour
{
	public BuyDiamondWindow.Category itemType;
	/// <summary>How many items one purchase gives.</summary>
	public int itemNum = 1;
	public BuyDiamondWindow buyWindow;

	void OnClick()
	{
		OpenBuyWindow();
	}

	public void OpenBuyWindow()
	{
		buyWindow.Open(this);
	}

	/// <summary>Grants what the purchase gives, once its diamonds are paid.</summary>
	public void BuySccessItem()
	{
		BuyDiamondWindow.GetItem(itemType, 0, itemNum, 0, true);
	}

	/// <summary>Diamonds one purchase of the item costs.</summary>
	public static int GetPriceButton(BuyDiamondWindow.Category itemType)
	{
		switch (itemType)
		{
			case BuyDiamondWindow.Category.LifeUp:
				return 10;
			case BuyDiamondWindow.Category.Lazer:
			case BuyDiamondWindow.Category.Barrier:
			case BuyDiamondWindow.Category.Big:
				return 3;
			default:
				return 0;
		}
	}

	/// <summary>What the item does, on one line.</summary>
	public static string GetDescriptionTextNonNewLine(BuyDiamondWindow.Category itemType)
	{
		bool japanese = MainManager.Japanese();
		switch (itemType)
		{
			case BuyDiamondWindow.Category.LifeUp:
				return japanese ? "ライフを5つ回復" : "Recover 5 lives";
			case BuyDiamondWindow.Category.Lazer:
				return japanese ? "パドルからレーザーが出る" : "The paddle fires lasers";
			case BuyDiamondWindow.Category.Barrier:
				return japanese ? "ボールを1回跳ね返すバリア" : "A barrier bounces the ball once";
			case BuyDiamondWindow.Category.Big:
				return japanese ? "パドルが大きくなる" : "A bigger paddle";
			default:
				return string.Empty;
		}
	}
}
