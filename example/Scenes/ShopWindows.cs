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
			billing.gameObject.AddComponent<BoxCollider>();
			Kit.Sprite("Sprite", billing.transform, "bt_" + productId);
			return billing;
		}

		/// <summary>The diamond shop: a purchase button for each diamond pack.</summary>
		public static MessageWindow DiamondShop(Transform root)
		{
			return StoreWindow("DiamondShopWindow", root, 200, BillingProductId.diamond1, BillingProductId.diamond2, BillingProductId.diamond3,
				BillingProductId.diamond4, BillingProductId.diamond5, BillingProductId.diamond6);
		}

		/// <summary>The coin shop: a purchase button for each coin pack.</summary>
		public static MessageWindow CoinShop(Transform root)
		{
			return StoreWindow("CoinShopWindow", root, 150, BillingProductId.poker_point1, BillingProductId.poker_point2,
				BillingProductId.poker_point3, BillingProductId.poker_point4);
		}

		/// <summary>The shop: lives, the item pack, tickets and a cat.</summary>
		public static MessageWindow Shop(Transform root)
		{
			return StoreWindow("ShopWindow", root, 150, BillingProductId.lifepoint, BillingProductId.itempack,
				BillingProductId.continueticket, BillingProductId.eventcontinueticket, BillingProductId.cat22);
		}

		/// <summary>A window with a purchase button for each product, from top down, and a close
		/// button.</summary>
		static MessageWindow StoreWindow(string name, Transform root, float top, params BillingProductId[] products)
		{
			var shop = Kit.Window(name, root);
			for (int i = 0; i < products.Length; i++)
			{
				Billing(shop.window.transform, products[i], 0, top - i * 70);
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
			button.gameObject.AddComponent<BoxCollider>();
			return button;
		}

		/// <summary>An item of a ready window or of the item tray: a tap sends UseItem with its
		/// name to the manager.</summary>
		public static StageItem Item(string name, Transform parent, BuyDiamondWindow.Category category, BuyDiamondWindow buyWindow, MonoBehaviour manager, float x)
		{
			var item = Kit.Add<StageItem>(name, parent, x, 0);
			Kit.Tappable(item.gameObject, manager, "UseItem", category.ToString());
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
