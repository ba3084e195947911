using Cross.Android;
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// The shop windows and item buttons several scenes hold.
	/// </summary>
	public static class ShopWindows
	{
		/// <summary>A store purchase button of that product.</summary>
		public static BillingControllerCustom Billing(Transform parent, BillingProductId productId, float x, float y)
		{
			var billing = Kit.Add<BillingControllerCustom>("Billing_" + productId, parent, x, y);
			billing.BillingProductId = productId;
			Kit.Sprite("Sprite", billing.transform, "bt_" + productId);
			return billing;
		}

		/// <summary>The diamond shop: a purchase button for each diamond pack.</summary>
		public static MessageWindow DiamondShop(Transform root)
		{
			var shop = Kit.Window("DiamondShopWindow", root);
			for (int i = 0; i < 6; i++)
			{
				Billing(shop.window.transform, BillingProductId.diamond1 + i, 0, 200 - i * 70);
			}
			Kit.Button("CloseButton", shop.window.transform, shop, "Close", 0, -250);
			return shop;
		}

		/// <summary>The coin shop: a purchase button for each coin pack.</summary>
		public static MessageWindow CoinShop(Transform root)
		{
			var shop = Kit.Window("CoinShopWindow", root);
			for (int i = 0; i < 4; i++)
			{
				Billing(shop.window.transform, BillingProductId.poker_point1 + i, 0, 150 - i * 70);
			}
			Kit.Button("CloseButton", shop.window.transform, shop, "Close", 0, -250);
			return shop;
		}

		/// <summary>The shop: lives, the item pack, tickets and a cat.</summary>
		public static MessageWindow Shop(Transform root)
		{
			var shop = Kit.Window("ShopWindow", root);
			BillingProductId[] products = { BillingProductId.lifepoint, BillingProductId.itempack, BillingProductId.continueticket, BillingProductId.eventcontinueticket, BillingProductId.cat22 };
			for (int i = 0; i < products.Length; i++)
			{
				Billing(shop.window.transform, products[i], 0, 150 - i * 70);
			}
			Kit.Button("CloseButton", shop.window.transform, shop, "Close", 0, -250);
			return shop;
		}

		/// <summary>The window that buys an item with diamonds.</summary>
		public static BuyDiamondWindow BuyWindow(Transform root, MessageWindow diamondShop)
		{
			var buy = Kit.Add<BuyDiamondWindow>("BuyDiamondWindow", root);
			buy.window = Kit.Obj("Body", buy.transform, 0, 0, false);
			buy.itemSprite = Kit.Sprite("ItemSprite", buy.window.transform, string.Empty, 0, 80);
			buy.descriptionLabel = Kit.Label("DescriptionLabel", buy.window.transform, string.Empty, 0, 20);
			buy.priceLabel = Kit.Label("PriceLabel", buy.window.transform, string.Empty, 0, -20);
			buy.diamondShopWindow = diamondShop;
			Kit.Button("BuyButton", buy.window.transform, buy, "Buy", 60, -100);
			Kit.Button("CloseButton", buy.window.transform, buy, "Close", -60, -100);
			return buy;
		}

		public static BuyDiamondButton BuyButton(string name, Transform parent, BuyDiamondWindow.Category category, int num, BuyDiamondWindow buyWindow)
		{
			var button = Kit.Add<BuyDiamondButton>(name, parent);
			button.itemType = category;
			button.itemNum = num;
			button.buyWindow = buyWindow;
			return button;
		}

		/// <summary>An item of a ready window or of the item tray.</summary>
		public static StageItem Item(string name, Transform parent, BuyDiamondWindow.Category category, BuyDiamondWindow buyWindow, float x)
		{
			var item = Kit.Add<StageItem>(name, parent, x, 0);
			item.buyButton = BuyButton("BuyButton", item.transform, category, 1, buyWindow);
			item.itemSprite = Kit.Sprite("ItemSprite", item.transform, "item_" + category.ToString().ToLower());
			item.checkSprite = Kit.Sprite("Check", item.transform, "check", 30, 30);
			item.checkSprite.gameObject.SetActive(false);
			item.lockSprite = Kit.Sprite("Lock", item.transform, "lock");
			item.lockSprite.gameObject.SetActive(false);
			item.numLabel = Kit.Label("NumLabel", item.transform, string.Empty, 0, -40);
			return item;
		}
	}
}
