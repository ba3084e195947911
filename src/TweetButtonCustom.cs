using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;
using Cross;

/// <summary>
/// AndroidネイティブプラグインインポートツールにてTwitterつぶやきボタン改変版.
/// </summary>
public class TweetButtonCustom : Cross.Android.TweetButton 
{
	#region インスペクタ
	/// <summary>
	/// 制限回数.
	/// </summary>
	[SerializeField]
	private int limit = 0;

	/// <summary>
	/// タイプ.
	/// </summary>
	[SerializeField]
	private int type = 0;

	/// <summary>
	/// ボタン自身のテキストラベル.
	/// </summary>
	public UILabel buttonLabel;

	/// <summary>
	/// エラーウィンドウ.
	/// </summary>
	public MessageWindow errorWindow;

	/// <summary>
	/// The error label.
	/// </summary>
	public UILabel errorLabel;

	/// <summary>
	/// 英語のつぶやき文.
	/// </summary>
	[SerializeField]
	private string textEn = "Enjoy Cat Life!!\n"+ "http://share.example/app" + "\n\n#doglife_game";

	#endregion

	#region メソッド
	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		if( Application.isPlaying == false )
		{
			return;
		}

		// Rewritten every frame, so the label follows the current language setting.
		this.buttonLabel.text = MainManager.instance.GetLanguageIsJapanese() == false ? "Tweet" : "つぶやく";
	}
	
	/// <summary>
	/// クリック.
	/// </summary>
	private void OnClick()
	{
		if( Application.isPlaying == false )
		{
			return;
		}
		
		// Twitterアプリがインストールされていなかった場合
		if( Cross.Android.TwitterManager.IsExistApplication == false )
		{
			// エラー表示
			this.errorLabel.text = MainManager.instance.GetLanguageIsJapanese() == false ? "Not installed!" : "インストールしてないよ！";
			this.errorWindow.openFlag = true;

			return;
		}

		if( MainManager.instance.GetLanguageIsJapanese() == false )
		{
			// Japanese users keep the text set on the base component; only other languages get the
			// English text.
			this.text = textEn;
		}

		base.OnClick();
	}
	
	/// <summary>
	/// つぶやき後に呼び出される処理.
	/// </summary>
	/// <param name="result">つぶやきの結果"1":成功 , "-1":キャンセル.</param>
	private void TweetResult(string result)
	{
		// キャンセルした場合
		if(result == "-1")
		{
			Cross.TwitterService.Tweet(Global.deviceId, type, this.TweetSuccess, null, null);
		}
	}

	/// <summary>
	/// 配信成功.
	/// </summary>
	/// <param name="jo">Io.</param>
	private void TweetSuccess(Cross.JsonOperation jo)
	{
		if (jo == null) 
		{
			return;
		}

		Cross.UtilityJsonObject jsonObject = jo.GetJson<Cross.UtilityJsonObject>();

		// JSONオブジェやエラーの場合
		if(jsonObject == null)
		{					
			return;
		}
	
		// Grants only when the server count is 1 to limit; with limit 0 nothing is ever granted.
		if (jsonObject.count <= limit && jsonObject.count >= 1)
		{
			this.PresentIncentive();
		}
	}

	/// <summary>
	/// ごほうび.
	/// </summary>
	private void PresentIncentive()
	{
		// Only type 0 has a reward; any other type grants nothing.
		switch(type)
		{
		// チャンス1
		case 0:

			// チャンスを1増やす
			SaveData.instance.data.chancePoint++;
			SaveData.instance.Save();
			break;
		}
	}
	#endregion
}
