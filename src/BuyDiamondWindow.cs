using UnityEngine;

/// <summary>
/// The window that buys an item with diamonds, and the grants of every kind of item.
/// </summary>
public class BuyDiamondWindow : MonoBehaviour
{
	public enum Category
	{
		LifeUp,
		Lazer,
		Barrier,
		Big,
		Cat,
		Diamond,
		Coin,
	}

	public GameObject window;
	public UISprite itemSprite;
	public UILabel descriptionLabel;
	public UILabel priceLabel;
	/// <summary>Opened instead when the diamonds are short.</summary>
	public MessageWindow diamondShopWindow;

	private BuyDiamondButton buyButton;

	public void Open(BuyDiamondButton button)
	{
		buyButton = button;
		SetSpriteName(itemSprite, button.itemType, 0);
		descriptionLabel.text = BuyDiamondButton.GetDescriptionTextNonNewLine(button.itemType);
		priceLabel.text = "x" + BuyDiamondButton.GetPriceButton(button.itemType);
		window.SetActive(true);
	}

	public void Close()
	{
		window.SetActive(false);
	}

	/// <summary>The buy button: pays the diamonds and grants the item.</summary>
	void Buy()
	{
		int price = BuyDiamondButton.GetPriceButton(buyButton.itemType);
		Close();
		if (SaveData.instance.data.diamondPoint >= price)
		{
			SaveData.instance.data.diamondPoint -= price;
			buyButton.BuySccessItem();
		}
		else
		{
			diamondShopWindow.Open();
		}
	}

	/// <summary>Grants num items of the category (no: which cat), takes price diamonds, and
	/// saves when asked.</summary>
	public static void GetItem(Category category, int no, int num, int price, bool save)
	{
		SaveData.Data data = SaveData.instance.data;
		switch (category)
		{
			case Category.LifeUp:
				data.chancePoint += num;
				break;
			case Category.Lazer:
				data.lazerItem += num;
				break;
			case Category.Barrier:
				data.barrierItem += num;
				break;
			case Category.Big:
				data.bigItem += num;
				break;
			case Category.Cat:
				CageManager.catNum += num;
				break;
			case Category.Diamond:
				data.diamondPoint += num;
				break;
			case Category.Coin:
				data.coinNum += num;
				break;
		}
		data.diamondPoint -= price;
		if (save)
		{
			SaveData.instance.Save();
		}
	}

	/// <summary>How many of the item the player has.</summary>
	public static int GetItemNum(Category category)
	{
		SaveData.Data data = SaveData.instance.data;
		switch (category)
		{
			case Category.LifeUp:
				return data.chancePoint;
			case Category.Lazer:
				return data.lazerItem;
			case Category.Barrier:
				return data.barrierItem;
			case Category.Big:
				return data.bigItem;
			case Category.Cat:
				return CageManager.catNum;
			case Category.Diamond:
				return data.diamondPoint;
			default:
				return data.coinNum;
		}
	}

	public static void SetSpriteName(UISprite sprite, Category category, int no)
	{
		sprite.spriteName = category == Category.Cat ? "cat_" + no : "item_" + category.ToString().ToLower();
	}
}
