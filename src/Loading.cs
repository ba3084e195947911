using UnityEngine;
using Cross;

/// <summary>
/// ローディング表示処理.
/// </summary>
public class Loading : Singleton<Loading>
{
	#region インスペクタ
	/// <summary>
	/// The root.
	/// </summary>
	[SerializeField]
	private GameObject root;

	/// <summary>
	/// The panel.
	/// </summary>
	[SerializeField]
	private UIPanel panel;

	/// <summary>
	/// The tweener.
	/// </summary>
	[SerializeField]
	private UITweener tweener;

	/// <summary>
	/// The loading sprite.
	/// </summary>
	[SerializeField]
	private UISprite loadingSprite;

	/// <summary>
	/// The background sprite.
	/// </summary>
	[SerializeField]
	private UISprite backgroundSprite;
	#endregion

	#region プロパティ
	/// <summary>
	/// The depth.
	/// </summary>
	private int depth = 0;

	/// <summary>
	/// The loadingSprite default.
	/// </summary>
	private string loadingSpriteName = string.Empty;

	/// <summary>
	/// Whether On has kept the sprite name and depth that Off puts back.
	/// </summary>
	private bool defaultsKept = false;
	#endregion

	#region メソッド
	/// <summary>
	/// 有効化.
	/// </summary>
	/// <param name="force">Force.</param>
	/// <param name="background">Background.</param>
	/// <param name="spriteName">Sprite name.</param>
	public static void On(bool force = false, bool background = false, string spriteName = null)
	{
		// ローディング効果がシーン上にない場合
		if( Loading.Instance == null )
		{
			// With no instance in the scene, both On and Off do nothing, so callers need no null
			// check.
			return;
		}
		
		// ルートオブジェクトがない場合
		if( Loading.Instance.root == null )
		{
			return;
		}
		// 非アクティブの場合
		if( Loading.Instance.root.gameObject.activeSelf == false )
		{
			// アクティブ化
			Loading.Instance.root.gameObject.SetActive(true);
		}
		
		// アニメーションがある場合
		if( Loading.Instance.tweener != null )
		{
			// 再生
			Loading.Instance.tweener.PlayForward();
		}

		// ローディングスプライトがある場合
		if( Loading.Instance.loadingSprite != null )
		{
			// ローディングスプライトの名前を初期化
			if( Loading.Instance.defaultsKept == false )
			{
				Loading.Instance.loadingSpriteName = Loading.Instance.loadingSprite.spriteName;
			}

			// スプライト指定がある場合
			if( string.IsNullOrEmpty(spriteName) == false )
			{
				// ローディングスプライトの名前を変更
				Loading.Instance.loadingSprite.spriteName = spriteName;
			}
		}

		// パネルがある場合
		if( Loading.Instance.panel != null )
		{
			// 奥行きを一時保存
			if( Loading.Instance.defaultsKept == false )
			{
				Loading.Instance.depth = Loading.Instance.panel.depth;
			}
			
			// 強制全面表示の場合
			if( force == true )
			{
				// 奥行きを上げる
				Loading.Instance.panel.depth = 99999;
			}
		}
		
		// バックグラウンドスプライトがあり、状態が異なる場合
		if( Loading.Instance.backgroundSprite != null && Loading.Instance.backgroundSprite.gameObject.activeSelf != background )
		{	
			// アクティブを変更
			Loading.Instance.backgroundSprite.gameObject.SetActive(background);
		}
		Loading.Instance.defaultsKept = true;
	}
	
	/// <summary>
	/// 無効化.
	/// </summary>
	public static void Off()
	{
		// ローディング効果がシーン上にない場合
		if( Loading.Instance == null )
		{
			return;
		}
		
		// ルートオブジェクトがない場合
		if( Loading.Instance.root == null )
		{
			return;
		}
		// アクティブな場合
		if( Loading.Instance.root.gameObject.activeSelf == true )
		{
			// 非アクティブ化
			Loading.Instance.root.gameObject.SetActive(false);
		}
		
		// ローディングスプライトがあり、Onが名前を保存した場合
		if( Loading.Instance.loadingSprite != null && Loading.Instance.defaultsKept == true )
		{
			// ローディングスプライトの名前を戻す
			Loading.Instance.loadingSprite.spriteName = Loading.Instance.loadingSpriteName;
		}

		// パネルがあり、Onが奥行きを保存した場合
		if( Loading.Instance.panel != null && Loading.Instance.defaultsKept == true )
		{
			// 奥行きを戻す
			Loading.Instance.panel.depth = Loading.Instance.depth;
		}
		
		// バックグラウンドスプライトがあり、アクティブの場合
		if( Loading.Instance.backgroundSprite != null && Loading.Instance.backgroundSprite.gameObject.activeSelf == true )
		{	
			// アクティブを変更
			Loading.Instance.backgroundSprite.gameObject.SetActive(false);
		}
		Loading.Instance.defaultsKept = false;
	}
	#endregion
}
