/*
 * Shows a Google Play Games sign-in prompt at most once per process and keeps the player's choice
 * in a PlayerPrefs flag. Start writes 1 when a session is already logged in. Only the first
 * instance to run Start checks, because the static init flag is cleared; every later instance
 * destroys its own GameObject. The prompt appears only when not logged in and the flag is still 0,
 * using the Japanese or English parameters according to Utility.Japanese. Positive starts a login
 * whose callback stores 1 and hides Loading, and Negative stores -1, so either answer stops the
 * prompt on later launches.
 */
using UnityEngine;
using Cross;

/// <summary>
/// GooglePlayGame ログインダイアログ.
/// </summary>
public class GooglePlayGamesLoginDialog : MonoBehaviour {
	#region インスペクタ
	/// <summary>
	/// ゲーム用のログインダイアログパラメーター(日本語).
	/// </summary>
	[SerializeField]
	private Cross.Android.AlertDialog.Paramater googlePlayGameLoginDialogJp;

	/// <summary>
	/// ゲーム用のログインダイアログパラメーター(英語).
	/// </summary>
	[SerializeField]
	private Cross.Android.AlertDialog.Paramater googlePlayGameLoginDialogUs;

	#endregion

	#region メソッド
	/// <summary>
	/// ログイン結果のコールバック.
	/// </summary>
	static System.Action<bool> wd = null;

	/// <summary>
	/// 初回かどうか.
	/// </summary>
	private static bool init = true;
	
	/// <summary>
	/// 初期化.
	/// </summary>
	private void Start()
	{
		// ログインしている場合
		if( Cross.GooglePlayGamesManager.IsLoggedIn == true )
		{
			// Because a logged-in session stores 1, the prompt stays suppressed on later launches
			// even if the player later logs out.
			PlayerPrefs.SetInt("GooglePlayGamesInitialize.GooglePlayGameLoginKey",1);
			PlayerPrefs.Save();
		}

		// ログイン確認
		if( GooglePlayGamesLoginDialog.init == true )
		{
			// This is cleared before any check, so the prompt logic runs once per process whatever
			// the outcome.
			GooglePlayGamesLoginDialog.init = false;

			// ログインしていない場合
			if( Cross.GooglePlayGamesManager.IsLoggedIn == false )
			{
				// フラグが0の場合
				if( PlayerPrefs.GetInt("GooglePlayGamesInitialize.GooglePlayGameLoginKey",0) == 0 )
				{
					// ダイアログ表示
					if( Utility.Japanese == true )
					{
						// アラートダイアログ構築、表示
						Cross.Android.AlertDialog.Show(this.googlePlayGameLoginDialogJp);
					}
					else
					{
						// アラートダイアログ構築、表示
						Cross.Android.AlertDialog.Show(this.googlePlayGameLoginDialogUs);
					}
				}
			}
		}
		// ２回目以降
		else
		{
			// 古いダイアログを破棄
			Cross.GameObjectCustom.Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// ポジティブ(OK)の押下.
	/// </summary>
	/// <param name="value">パラメーター.</param>
	private void Positive(string value)
	{
		// This shows the overlay without raising its depth or showing the background; it stays up
		// until the login callback calls Loading.Off.
		Loading.On(false, false, null);
		
		// The callback is built once and cached in the static wd, so repeated presses hand the
		// same delegate to Login.
		if(GooglePlayGamesLoginDialog.wd == null)
		{
			GooglePlayGamesLoginDialog.wd = (result) => 
			{

				// The result argument is ignored, so the flag becomes 1 and the overlay is hidden
				// whether or not the login succeeded.
				Cross.GooglePlayGamesInitialize.UpdateStatus();
				// フラグとして1をセーブしておく
				PlayerPrefs.SetInt("GooglePlayGamesInitialize.GooglePlayGameLoginKey",1);
				PlayerPrefs.Save();
				Loading.Off();
			};
		}

		Cross.GooglePlayGamesManager.Login(GooglePlayGamesLoginDialog.wd);
	}

	/// <summary>
	/// ニュートラルの押下.
	/// </summary>
	/// <param name="value">パラメーター.</param>
	private void Neutral(string value)
	{
	}

	/// <summary>
	/// ネガティブ(NO)の押下.
	/// </summary>
	/// <param name="value">パラメーター.</param>
	private void Negative(string value)
	{
		// フラグとして-1をセーブしておく
		PlayerPrefs.SetInt("GooglePlayGamesInitialize.GooglePlayGameLoginKey",-1);

		// Saving at once writes -1 to storage now, instead of waiting for PlayerPrefs to be saved
		// on quit.
		PlayerPrefs.Save();

		return;
	}
	#endregion
}
