/*
 * Fits this camera's viewport to the screen rectangle that topLeft and bottomRight span as seen
 * through sourceCamera. It also scales orthographicSize by that rectangle's share of the reference
 * height, so the content keeps a constant size relative to the frame. It runs in edit mode too,
 * and it does nothing unless both corner transforms are set.
 */
using UnityEngine;

/// <summary>
/// 独自画面調整.
/// </summary>
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewportCustom : MonoBehaviour
{
	#region プロパティ
	/// Full size of the viewport
	public float fullSize = 1f;

	#endregion

	#region インスペクタ
	/// Source camera
	public Camera sourceCamera;
	
	/// Top-left transform
	public Transform topLeft;
	
	/// Bottom-right transform
	public Transform bottomRight;

	#endregion

	#region プロパティ
	/// mCamera
	private Camera mCam;

	#endregion

	#region メソッド
	/// <summary>
	/// 起動.
	/// </summary>
	private void Start()
	{
		// The camera is cached here, and Camera.main is the fallback source, so LateUpdate needs
		// Start to have run.
		mCam = GetComponent<Camera>();
		
		// カメラがない場合
		if (this.sourceCamera == null)
		{
			// メインカメラ取得
			this.sourceCamera = Camera.main;
		}
	}
	
	/// <summary>
	/// 遅い更新.
	/// </summary>
	private void LateUpdate()
	{
		// どちらもオブジェクトがあった場合
		if ( this.topLeft != null && this.bottomRight != null )
		{
			// ワールド座標をスクリーン座標に変換する．
			Vector3 vTopLeft = this.sourceCamera.WorldToScreenPoint(this.topLeft.position);
			// The rectangle is normalised by the screen size, e.g. corners at (100,600) and
			// (500,200) on a 1000x800 screen give x 0.1, y 0.25, width 0.4, height 0.5.
			Vector3 vBottomRight = this.sourceCamera.WorldToScreenPoint(this.bottomRight.position);

			// ビューポート矩形の計算
			Rect r = new Rect ( vTopLeft.x / Screen.width,
			                    vBottomRight.y / Screen.height,
			                    (vBottomRight.x - vTopLeft.x) / Screen.width,
			                    (vTopLeft.y - vBottomRight.y) / Screen.height);

			// The reference height is the full screen when the source camera's rect is taller than
			// wide; otherwise it is the screen height scaled by that rect's height.
			float height;
		
			// カメラの縦横比で基準の高さを決める
			height = this.sourceCamera.rect.height > this.sourceCamera.rect.width ? Screen.height : Screen.height * this.sourceCamera.rect.height;

			// 高さの割合からサイズを求める
			float heightAbove = (vTopLeft.y - vBottomRight.y) / height;
			// For example, a 400 px span on an 800 px reference with fullSize 1 gives an
			// orthographicSize of 0.5.
			float newSize = this.fullSize * heightAbove;				
			
			// 変更がある場合
			if (r != this.mCam.rect)
			{
				// The rect and size are assigned only when they change, so a static layout causes
				// no writes.
				this.mCam.rect = r;
			}
			
			// 変更がある場合
			if (this.mCam.orthographicSize != newSize)
			{
				mCam.orthographicSize = newSize;
			}
		}
	}
	#endregion
}
