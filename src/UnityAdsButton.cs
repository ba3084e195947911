/*
 * Rewarded-video button that fills a heart gauge. OnClick calls Show, which registers
 * GetMediationReward with the mediation manager and opens a loading window that closes itself
 * after a timeout. Each reward adds one to the saved unityAdsHeartNum and reports counters to a
 * server. Update eases the displayed fill toward unityAdsHeartNum / UnityAdsHeartMaxNum. When the
 * fill reaches 1, GetItem grants the configured category and amount, zeroes the count and switches
 * off DiamondShop.UnityAdsActive. The static AnimationFlag exposes whether the final fill is
 * animating.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// UnityAdsボタン.
/// </summary>
public class UnityAdsButton : MonoBehaviour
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
	/// ロード中ウィンドウ.
	/// </summary>
	[SerializeField]
	private MessageWindow loadWindow;
	
	/// <summary>
	/// 報酬獲得ウィンドウ.
	/// </summary>
	[SerializeField]
	private MessageWindow getItemWindow;

	/// <summary>
	/// 報酬獲得ウィンドウスプライト.
	/// </summary>
	[SerializeField]
	private UISprite getItemSprite;
	
	/// <summary>
	/// 情報ウィンドウ.
	/// </summary>
	[SerializeField]
	private MessageWindow infoWindow;

	/// <summary>
	/// ゲージ.
	/// </summary>
	[SerializeField]
	private UISprite heartSprite;
	
	/// <summary>
	/// 情報ラベル.
	/// </summary>
	[SerializeField]
	private UILabel infoLabel;
	
	/// <summary>
	/// 残り回数ラベル.
	/// </summary>
	[SerializeField]
	private UILabel restNumLabel;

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
	/// フィルター.
	/// </summary>
	[SerializeField]
	private GameObject animationFilter;

	/// <summary>
	/// カウント.
	/// </summary>
	private int loadCount = 0;

	/// <summary>
	/// ウィンドウの有効限界時間.
	/// </summary>
	private float loadWindowTime;

	/// <summary>
	/// 報酬カテゴリ.
	/// </summary>
	[SerializeField]
	private BuyDiamondWindow.Category category = BuyDiamondWindow.Category.LifeUp;
	
	/// <summary>
	/// 報酬の数量.
	/// </summary>
	[SerializeField]
	private int itemNum = 1;

	/// <summary>
	/// 初期化処理.
	/// </summary>
	void Start ()
	{
		// The static flag is cleared whenever a button starts, so a stale value from an earlier
		// scene does not persist.
		UnityAdsButton.AnimationFlag = false;
	}

	/// <summary>
	/// 毎フレーム呼び出される関数.
	/// </summary>
	void Update()
	{
		// ボタンが有効な場合
		if( this.buttonObject != null )
		{
			// Visibility follows DiamondShop.UnityAdsActive every frame, except in the Cage scene,
			// where the button is always hidden.
			this.buttonObject.SetActive(DiamondShop.UnityAdsActive);

			if(Application.loadedLevelName == "Cage")
			{
				this.buttonObject.SetActive(false);
			}
		}

		// Load中ウィンドウが表示状態となっている場合
		if ( this.loadWindow != null && this.loadWindow.gameObject.activeSelf == true)
		{
			// テキスト設定
			this.loadWindow.text = "Loading";

			// カウント分
			for (int i = 0, max = this.loadCount / UnityAdsButton.LoadPointFrame + 1; i < max; i++) 
			{
				// The dot count is loadCount / 20 + 1: frames 0-19 show one dot, 20-39 two and
				// 40-59 three, and then the count wraps to 0 at 60.
				this.loadWindow.text += ".";
			}

			// カウントを増やす
			this.loadCount++;
			
			// 最大数になった場合
			if (this.loadCount >= UnityAdsButton.LoadPointFrame * UnityAdsButton.LoadPointMax) 
			{
				// 0に戻す
				this.loadCount = 0;
			}

			// 徐々に時間消費
			this.loadWindowTime -= Time.deltaTime;
			
			// 時間を使い切った場合
			if (this.loadWindowTime <= 0f) 
			{
				// The window closes on its own when the time set in Show (TimeLimit + 0.5) runs
				// out; GetMediationReward closes it sooner if a reward arrives.
				this.loadWindowTime = 0f;
				
				this.loadWindow.gameObject.SetActive(false);
			}
		}

		// ゲージが有効な場合
		if(this.heartSprite != null && this.heartSprite.gameObject.activeInHierarchy == true)
		{
			// ハートの膨らみを求める
			this.heartPercent = (float)SaveData.instance.data.unityAdsHeartNum / (float)DiamondShop.UnityAdsHeartMaxNum;

			// The target fraction is recomputed from save data each frame, so any change to the
			// saved count animates here.
			bool animation = false;

			// 膨らみが増える場合
			if (this.heartDispPercent < this.heartPercent) 
			{
				// The displayed fill moves 1/120 per frame and is clamped to the target, e.g.
				// going from 0 to 0.2 takes 24 frames.
				animation = true;

				// 膨らみを増やす
				this.heartDispPercent += UnityAdsButton.HeartSpeed;
				
				// 膨らみと同じになった場合
				if (this.heartDispPercent >= this.heartPercent)
				{
					this.heartDispPercent = this.heartPercent;
				}
			} 
			// 膨らみが減る場合
			else if (this.heartDispPercent > this.heartPercent) 
			{
				animation = true;

				// 膨らみを減らす
				this.heartDispPercent -= UnityAdsButton.HeartSpeed;
				// 膨らみと同じになった場合
				if (this.heartDispPercent <= this.heartPercent)
				{
					this.heartDispPercent = this.heartPercent;
				}
			}
			
			// 満タンになった場合
			if (this.heartDispPercent >= 1f) 
			{
				// The fill reaches 1 only once the saved count reaches the maximum; GetItem zeroes
				// the count, so the next frame's target is 0 and the gauge starts over.
				animation = false;

				this.heartDispPercent = 0f;
				this.heartPercent = 0f;

				// 報酬ゲット
				this.GetItem();
			}
						
			// ゲージを反映する
			this.heartSprite.fillAmount = this.heartDispPercent;

			// 情報テキスト
			if(this.infoLabel != null)
			{
				this.infoLabel.text = MainManager.Japanese() == false ? "Watch videos to recover Energy!" : "動画を見てエナジーをゲットしちゃおう！";
			}
			
			// 残り回数テキスト
			if(this.restNumLabel != null)
			{
				// For example, a maximum of 5 with 3 views saved leaves 2; a count at or above the
				// maximum shows the complete text.
				int restNum = DiamondShop.UnityAdsHeartMaxNum - SaveData.instance.data.unityAdsHeartNum;

				if(restNum > 0)
				{
					this.restNumLabel.text = MainManager.Japanese() == false ? "" + restNum + " more videos." : "あと"+ restNum +"回でエナジー1つゲット！";
				}
				else
				{
					this.restNumLabel.text = MainManager.Japanese() == false ? "Complete!" : "満タン！";
				}
			}
			
			// This is true only while the gauge is still moving and the saved count is at the
			// maximum, which is during the final fill toward a reward.
			UnityAdsButton.AnimationFlag = animation == true && SaveData.instance.data.unityAdsHeartNum >= DiamondShop.UnityAdsHeartMaxNum;

			//  アニメーションが再生中の場合
			if(this.animationFilter != null)
			{
				this.animationFilter.SetActive(UnityAdsButton.AnimationFlag);
			}
		}
	}

	/// <summary>
	/// タップしたら呼ばれるメソッド.
	/// </summary>
	private void OnClick()
	{
		// UnityADS再生
		this.Show();
	}

	/// <summary>
	/// UnityADS再生.
	/// </summary>
	private void Show()
	{
		// The callback is set before Show, so a reward that arrives during Show reaches this
		// button.
		AdmobVideoMediationManager.instance.SetAction(this.GetMediationReward);
		AdmobVideoMediationManager.instance.Show();

		if (this.loadWindow != null)
		{
			this.loadWindow.gameObject.SetActive(true);
			// The extra 0.5 s keeps the window open slightly past the manager's TimeLimit.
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

		// The count is raised before the report, so action_state02 carries the new value;
		// user_state02 sends unityAdsDaily + 1 without changing the saved field.
		SaveData.instance.data.unityAdsHeartNum++;
		
		// ユニティアドの回復
		JsonOperation jsonOperation = JsonManager.Create("https://api.example/HittingBall_2Web/rest/history/insertUserAction",
		                                                 "device_id",Global.deviceId, 
		                                                 "action_state01", DiamondShop.UnityAdsHeartMaxNum.ToString(),
		                                                 "action_state02", SaveData.instance.data.unityAdsHeartNum.ToString(),
		                                                 "action_state03", SaveData.instance.data.chancePoint.ToString(),
		                                                 "user_state01", DiamondShop.UnityAdsDailyDispNum.ToString(),
		                                                 "user_state02", (SaveData.instance.data.unityAdsDaily + 1).ToString(),
		                                                 "user_state03", SaveData.instance.data.diamondPoint.ToString(),
		                                                 "action_category", 106.ToString(),
		                                                 "app_ver", 1.ToString());		
		
		// 送信開始
		jsonOperation.Start();
	}

	/// <summary>
	/// アイテム獲得.
	/// </summary>
	private void GetItem()
	{
		// Zeroing the count and disabling UnityAdsActive hides the button through Update until
		// other code sets the flag again.
		SaveData.instance.data.unityAdsHeartNum = 0;
		DiamondShop.UnityAdsActive = false;

		BuyDiamondWindow.GetItem(this.category, 0, this.itemNum, 0, true);

		if (this.getItemWindow != null && this.getItemSprite != null) 
		{
			BuyDiamondWindow.SetSpriteName(this.getItemSprite, this.category, 0);
			// The reward window opens only when both it and its sprite are assigned; the sprite
			// shows the granted category.
			this.getItemWindow.openFlag = true;
		}

		UnityAdsButton.AnimationFlag = false;

		// infoWindow is not null-checked here, unlike the other windows.
		this.infoWindow.openFlag = false;
	}
}
