/*
 * Draws touch feedback, but only in the StageSelect000 scene. Start builds a pool of ParticleMax
 * emitters: particleBase plus clones sharing its parent and local transform. Each frame Update
 * reads the first touch. A touch-down moves `move` to the touch's world point, fades in the
 * sprite, restarts the scale tween and replays the main particle. While the finger stays down,
 * pooled emitters fire in turn at the touch point, spaced by particleChangeTime. With no touch,
 * activeFalse stays active only while something still plays. EndTween hides the sprite again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// タッチで出すパーティクルのスクリプト.
/// </summary>
public class TouchParticle : MonoBehaviour
{
	#region プロパティ
	/// <summary>
	/// パーティクルの最大数.
	/// </summary>
	private const int ParticleMax = 20;

	#endregion

	#region インスペクタ
	/// <summary>
	/// タッチ用のカメラ.
	/// </summary>
	public Camera touchCamera;

	/// <summary>
	/// 非アクティブ化するゲームオブジェクト.
	/// </summary>
	public GameObject activeFalse;

	/// <summary>
	/// 移動させるゲームオブジェクト.
	/// </summary>
	public GameObject move;

	/// <summary>
	/// ボスのスプライト.
	/// </summary>
	public UISprite sprite;

	/// <summary>
	/// スプライト拡大用.
	/// </summary>
	public TweenScale tweenScale;

	/// <summary>
	/// プレイするパーティクル.
	/// </summary>
	public ParticleSystem particle;

	/// <summary>
	/// インスタンスの基になるパーティクル.
	/// </summary>
	public ParticleSystem particleBase;

	#endregion

	#region プロパティ
	/// <summary>
	/// タッチした座標.
	/// </summary>
	private Vector3 touchPos;

	/// <summary>
	/// タッチしているかのフラグ.
	/// </summary>
	private bool touchFlag;

	/// <summary>
	/// タッチが始まったかのフラグ.
	/// </summary>
	private bool touchDownFlag;

	/// <summary>
	/// パーティクルを複数出すためのリスト.
	/// </summary>
	private List<ParticleSystem> particleList = new List<ParticleSystem>();

	/// <summary>
	/// 時間プロパティ.
	/// </summary>
	private float timer;

	/// <summary>
	/// 次のパーティクルになるまでの時間.
	/// </summary>
	private float particleChangeTime;

	/// <summary>
	/// どのパーティクルを出しているか.
	/// </summary>
	private int index;

	/// <summary>
	/// スマホのタッチプロパティ.
	/// </summary>
	private Touch touch;					

	#endregion

	#region メソッド
	/// <summary>
	/// 初期化.
	/// </summary>
	void Start()
	{
		ParticleSystem particleTemp = null;

		particleList.Clear();

		particleBase.gameObject.SetActive(true);

		particleList.Add(particleBase);

		particleBase.name = "Particle_" + 0;

		// パーティクルが増える時間
		particleChangeTime = particleBase.startLifetime / ParticleMax;

		// パーティクルの最大数-1個分作る
		for(int i = 1; i < ParticleMax; i++)
		{
			// Clones 1 to 19 join the base at index 0, giving a 20-entry pool that the trail loop
			// cycles through.
			particleTemp = Object.Instantiate(particleBase) as ParticleSystem;
			
			particleTemp.name = "Particle_" + i;
			
			// 親子関係をつける
			particleTemp.transform.parent = particleBase.transform.parent;

			particleTemp.transform.localPosition = particleBase.transform.localPosition;
			particleTemp.transform.localScale = particleBase.transform.localScale;
			particleTemp.transform.localEulerAngles = particleBase.transform.localEulerAngles;

			particleList.Add(particleTemp);
		}
	}

	/// <summary>
	/// 更新.
	/// </summary>
	void Update()
	{
		// Outside that scene nothing is updated, so objects keep whatever state they last had.
		if(Application.loadedLevelName != "StageSelect000")
		{
			return;
		}


		// The flags are reset every frame, so they describe only this frame's touch.
		touchFlag = false;
		touchDownFlag = false;

		if(Input.touchCount > 0)
		{
			touch = Input.GetTouch(0);

			touchFlag = true;
			touchPos = touch.position;
			
			// A Began phase counts only with exactly one finger down; multi-finger touches still
			// set touchFlag but never start the tap effect.
			if( Input.touchCount == 1 )
			{
				if (touch.phase == TouchPhase.Began)
				{
					touchDownFlag = true;
				}
			}
		}

		// タッチしている場合
		if(touchFlag == true || touchDownFlag == true)
		{
			// The position is converted in place from screen pixels to world space only on touch
			// frames, so on other frames touchPos keeps its last world value.
			touchPos = touchCamera.ScreenToWorldPoint(touchPos);
		}
		else
		{
			// Null pool entries are skipped, and activeFalse turns off only after the main
			// particle and every pooled emitter have stopped.
			bool playing = particle.isPlaying;

			// パーティクルが複数個ある場合
			for(int i = 0, max = particleList.Count; i < max; i++)
			{
				if(particleList[i] == null)
				{
					continue;
				}

				// 1個でも再生中の場合
				if(particleList[i].isPlaying)
				{
					playing = true;
					break;
				}
			}

			// 再生中かどうかでアクティブを切り替える
			activeFalse.SetActive(playing);
		}

		// ボタンを押した瞬間の場合
		if(touchDownFlag == true)
		{
			// The sprite is set to 0.75 alpha here, and EndTween returns it to 0 after the
			// restarted tween ends.
			move.transform.position = touchPos;
			activeFalse.SetActive(true);

			sprite.alpha = 0.75f;
			tweenScale.ResetToBeginning();
			tweenScale.PlayForward();

			particle.Clear();
			particle.Play();
		}
	
		// パーティクルが複数個ある場合
		if(touchFlag == true && particle.time >= particle.startLifetime / 2f && particleList.Count > 0)
		{
			// Trail emission runs only while the finger is held and the main particle has passed
			// half its start lifetime, e.g. after 1 s for a 2 s lifetime. particleChangeTime is
			// startLifetime / 20, e.g. 0.1 s for 2 s, so the whole pool is used in about one
			// lifetime.
			timer += Time.deltaTime;
			
			if(timer >= particleChangeTime)
			{
				timer = 0;
				
				// index wraps to 0 after the last entry, so the oldest emitter is cleared and
				// replayed first.
				if(particleList.Count > index && particleList[index] != null)
				{
					particleList[index].transform.position = touchPos;

					particleList[index].Clear();
					particleList[index].Play();						
				}

				index++;

				if(index >= particleList.Count)
				{
					index = 0;
				}
			}
		}
	}

	/// <summary>
	/// スプライト拡大が終了した.
	/// </summary>
	public void EndTween()
	{
		// Setting alpha to 0 hides the sprite until the next touch-down sets it to 0.75.
		sprite.alpha = 0f;
	}
	#endregion
}
