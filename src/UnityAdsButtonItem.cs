/*
 * Rewarded-ad variant for an item boost. Show registers GetMediationReward and opens a loading
 * window. The reward sets the static BlockManager.itemUpFlag, greys the button sprite and sends
 * the same server report as UnityAdsButton but with action category 107, and it leaves the heart
 * count unchanged. Update keeps the button visible while the static ButtonFlag or itemUpFlag is
 * set, and shows the check mark only once the boost is earned.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// アイテム用UnityAdsボタン.
/// </summary>
public class UnityAdsButtonItem : MonoBehaviour
{
	/// <summary>
	/// 1フレームで変化する膨らみ.
	/// </summary>
	private const float HeartSpeed = 1f / 120f;
	
	/// <summary>
	/// ロード中の最大ポイント.
	/// </summary>
	private const int LoadPointMax = 3;
	
	/// <summary>
	/// ポイントが増えていくフレーム数.
	/// </summary>
	private const int LoadPointFrame = 20;

	/// <summary>
	/// ボタンオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject buttonObject;

	// # UIパーツ周り
	/// <summary>
	/// CHECKマーク.
	/// </summary>
	[SerializeField]
	private UISprite checkSprite;	
	
	/// <summary>
	/// ロード中ウィンドウ.
	/// </summary>
	[SerializeField]
	private MessageWindow loadWindow;

	/// <summary>
	/// ウィンドウの有効限界時間.
	/// </summary>
	private float loadWindowTime;
	
	/// <summary>
	/// 実際の回復割合.
	/// </summary>
	private float heartPercent;
	
	/// <summary>
	/// 表示用の回復割合.
	/// </summary>
	private float heartDispPercent;
	
	/// <summary>
	/// アニメーション状態.
	/// </summary>
	public static bool AnimationFlag = false;

	/// <summary>
	/// カウント.
	/// </summary>
	private int loadCount = 0;

	/// <summary>
	/// アイテム強化を選択可能かのフラグ.
	/// </summary>
	public static bool ButtonFlag = true;

	/// <summary>
	/// ボタンスプライト.
	/// </summary>
	[SerializeField]
	private UISprite buttonSprite;

	/// <summary>
	/// 初期化処理.
	/// </summary>
	private void Start ()
	{
		// The shared static flag is cleared on every start, so a value from an earlier scene does
		// not persist.
		UnityAdsButtonItem.AnimationFlag = false;
	}
	
	/// <summary>
	/// 毎フレーム呼び出される関数.
	/// </summary>
	private void Update()
	{
		// Both referenced objects are used without null checks, so they must be assigned in the
		// inspector.
		this.buttonObject.SetActive(UnityAdsButtonItem.ButtonFlag || BlockManager.itemUpFlag);
		this.checkSprite.gameObject.SetActive(BlockManager.itemUpFlag);
		BlockManager.itemUpFlag = BlockManager.itemUpFlag;
	}

	/// <summary>
	/// UnityADS再生.
	/// </summary>
	private void Show()
	{
		// The callback is registered before Show so that the reward reaches this button.
		AdmobVideoMediationManager.instance.SetAction(this.GetMediationReward);
		AdmobVideoMediationManager.instance.Show();
		
		if (this.loadWindow != null)
		{
			this.loadWindow.gameObject.SetActive(true);
			// The timeout is stored as TimeLimit + 0.5 s, as in UnityAdsButton.
			this.loadWindowTime = UnityAdsManager.TimeLimit + 0.5f;
		}
	}
	
	/// <summary>
	/// 広告再生後に呼ばれるメソッド.
	/// </summary>
	public void GetMediationReward()
	{
		if (this.loadWindow != null) 
		{
			this.loadWindow.gameObject.SetActive(false);
		}

		// Greying the sprite marks the boost as taken, and itemUpFlag makes the next Update show
		// the check mark and keep the button visible.
		this.buttonSprite.color = Color.gray;
		BlockManager.itemUpFlag = true;
		
		// ユニティアドの回復
		JsonOperation jsonOperation = JsonManager.Create("https://api.example/HittingBall_2Web/rest/history/insertUserAction",
		                                                 "device_id",Global.deviceId, 
		                                                 "action_state01", DiamondShop.UnityAdsHeartMaxNum.ToString(),
		                                                 "action_state02", SaveData.instance.data.unityAdsHeartNum.ToString(),
		                                                 "action_state03", SaveData.instance.data.chancePoint.ToString(),
		                                                 "user_state01", DiamondShop.UnityAdsDailyDispNum.ToString(),
		                                                 "user_state02", (SaveData.instance.data.unityAdsDaily + 1).ToString(),
		                                                 "user_state03", SaveData.instance.data.diamondPoint.ToString(),
		                                                 "action_category", 107.ToString(),
		                                                 "app_ver", 1.ToString());		
		
		// 送信開始
		jsonOperation.Start();
	}
}
