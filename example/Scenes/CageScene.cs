using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// The Cage scene, as far as the header reads it: the header with its shops. The cage's own
	/// content (cats, visits, furniture) is not part of this code, so the scene holds nothing else.
	/// </summary>
	public static class CageScene
	{
		public static void Build()
		{
			Transform root = Kit.Obj("Cage", null).transform;
			MessageWindow diamondShop = ShopWindows.DiamondShop(root);
			BuyDiamondWindow buyWindow = ShopWindows.BuyWindow(root, diamondShop);
			BuyDiamondButton lifePointBuyButton = ShopWindows.BuyButton("LifeBuyButton", root, BuyDiamondWindow.Category.LifeUp, 5, buyWindow);
			StageSelectScene.Header(root, lifePointBuyButton, diamondShop, null);
		}
	}
}
