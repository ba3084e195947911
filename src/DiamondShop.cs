using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop and ad settings, which the game's server would send; here plain defaults.
/// </summary>
public static class DiamondShop
{
	/// <summary>A diamond pack of the store.</summary>
	public class DiamondInfo
	{
		public string productId;
		public int num;
		public int valueJP;
	}

	/// <summary>An offer-wall reward button and whether it shows.</summary>
	public class Reward
	{
		public bool show;
	}

	public static int AdDispStage = 5;
	public static bool AdUserCheck = false;
	public static bool SaleFlag = false;
	public static bool CoinSaleFlag = false;
	public static int CreatesStageAddHaertNum = 3;
	public static bool DifficultStageFree = false;
	public static bool FacebookFlag = false;
	public static bool ItemPackFlag = true;
	public static int ItemPackNum = 3;
	public static int ResultHeaderPercentage = 30;
	public static int ResultHeaderNum = 1;
	public static int ResultFooterAdPercentage = 30;
	public static int ResultFooterAdNum = 2;
	public static int ResultFooterNormalPercentage = 30;
	public static int ResultFooterNormalNum = 1;
	public static bool ResultSocialFlag = true;
	public static bool ResultSocialLineFlag = false;
	public static string ResultSocialURL = "http://share.example/app";
	public static int StageStarsGiftPercent = 70;
	public static List<Reward> TapjoyAndCARewardList = new List<Reward>()
	{
		new Reward(), new Reward(), new Reward(), new Reward(), new Reward(),
	};
	public static bool UnityAdsActive = true;
	public static int UnityAdsDailyDispNum = 5;
	public static int UnityAdsHeartMaxNum = 3;
	public static bool VisitButtonActive = false;

	private static List<DiamondInfo> diamondInfoList;

	/// <summary>Loads the diamond packs of the store.</summary>
	public static void LoadProductInfo()
	{
		diamondInfoList = new List<DiamondInfo>()
		{
			new DiamondInfo { productId = "diamond1", num = 10, valueJP = 120 },
			new DiamondInfo { productId = "diamond2", num = 55, valueJP = 600 },
			new DiamondInfo { productId = "diamond3", num = 115, valueJP = 1200 },
			new DiamondInfo { productId = "diamond4", num = 300, valueJP = 3000 },
			new DiamondInfo { productId = "diamond5", num = 620, valueJP = 6000 },
			new DiamondInfo { productId = "diamond6", num = 1300, valueJP = 12000 },
		};
	}

	/// <summary>The pack of that product id, or null.</summary>
	public static DiamondInfo GetDiamondInfo(string productId)
	{
		if (diamondInfoList == null)
		{
			LoadProductInfo();
		}
		return diamondInfoList.Find(info => info.productId == productId);
	}

	/// <summary>Picks at random whether the result's share button posts to LINE or to Twitter.</summary>
	public static void ResultSocialLineFlagRnadomShuffle()
	{
		ResultSocialLineFlag = Random.Range(0, 2) == 0;
	}
}
