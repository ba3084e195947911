/*
 * Fills a meter with the player's star progress from the current level's star threshold to the
 * next one, and animates it when stars are added. Init sets the fill at once from save data;
 * AddHaveStar sets a new target ratio and a per-frame step, and Update moves the fill toward that
 * target each frame. Passing 1 counts as a level-up and plays a particle burst, and callMethod is
 * called when the target is reached or the maximum level is hit.
 */
using UnityEngine;
using Cross;

/// <summary>
/// レベルウィンドウ
/// </summary>
public class LevelMeter : MonoBehaviour
{
	/// <summary>
	/// レベルのラベル
	/// </summary>
	public UILabel levelNumLabel;

	/// <summary>
	/// MAXレベルまで行ったときのMAXのラベル
	/// </summary>
	public UILabel levelMaxLabel;

	/// <summary>
	/// レベルのメーター
	/// </summary>
	public UISprite levelMeter;

	/// <summary>
	/// ハートのパーティクル
	/// </summary>
	public ParticleSystem heartParticle;

	/// <summary>
	/// レベルメーターの演出の時につかえるメソッド
	/// </summary>
	public CallMethod callMethod;

	/// <summary>
	/// 演出を止める
	/// </summary>
	public bool notStart;

	/// <summary>
	/// 初期化時にレベルがMAXだったか
	/// </summary>
	public bool maxStart;

	/// <summary>
	/// フレーム数
	/// </summary>
	private const int RatioFrame = 45;

	/// <summary>
	/// 割合
	/// </summary>
	private float ratio;

	private float ratioPlus;

	private float ratioSpeed;

	private int haveStar = -1;

	private int haveStarPlus = -1;

	private int needStar = -1;

	void Start()
	{
		if ( VisitManager.VisitMode ) 
		{
			gameObject.SetActive( false );
		}
		if ( notStart )
		{
			return;
		}
		
		Init();
	}

	public void Init()
	{
		levelNumLabel.text = SaveData.instance.data.level.ToString();
		ratio = 0f;

		maxStart = SaveData.instance.levelMax;
		if ( SaveData.instance.levelMax )
		{
			levelMeter.fillAmount = 1f;
			levelMaxLabel.gameObject.SetActive( true );
			levelMaxLabel.text = "MAX";
		}
		else
		{
			string lvMaxString = string.Empty;
			
			if ( SaveData.instance.currentLevel != null && SaveData.instance.nextLevel != null )
			{
				haveStar = WorldManager.getStageStarsNumAll() - SaveData.instance.currentLevel.star;
				needStar = SaveData.instance.nextLevel.star - SaveData.instance.currentLevel.star;
				haveStarPlus = haveStar;
				if ( needStar > 0 )
				{
					// Example: thresholds of 10 and 30 with 25 stars give haveStar 15, needStar 20
					// and a ratio of 0.75.
					ratio = haveStar / ( float )needStar;
				}
			}
			levelMeter.fillAmount = ratio;
			levelMaxLabel.text = lvMaxString;
		}
		ratioPlus = ratio; 
	}

	void Update()
	{
		if ( ratio != ratioPlus )
		{
			// Wrapping subtracts 1 from both values so the distance left stays the same: a fill of
			// 0.75 rising toward a target of 1.25 continues from near 0 toward 0.25.
			ratio += ratioSpeed; 
			if ( ratio >= 1f ) 
			{
				ratio -= 1f;
				ratioPlus -= 1f;
				levelNumLabel.text = SaveData.instance.data.level.ToString();
				heartParticle.gameObject.SetActive( true );
				heartParticle.Play();
				if ( LevelMaxCheck () )
				{
					return;
				}
			}
			if ( ratio >= ratioPlus )
			{
				// Snapping to the target makes ratio equal ratioPlus exactly, which stops the
				// animation in later frames.
				ratio = ratioPlus;
				if ( callMethod != null ) 
				{
					callMethod.Call();
				}
			}
			
			levelMeter.fillAmount = ratio;
		}
	}
	
	private bool LevelMaxCheck()
	{
		if( SaveData.instance.levelMax )
		{
			Init();
			if ( callMethod != null ) 
			{
				callMethod.Call();
			}
			return true;
		}
		return false;
	}
	
	public void AddHaveStar( int add )
	{
		if ( maxStart )
		{
			if ( LevelMaxCheck () )
			{
				return;
			}
		}
		else
		{
			haveStarPlus += add;
			ratioPlus = haveStarPlus / ( float )needStar;
			// The gap is split over 45 frames: adding 10 stars to the example in Init gives a
			// target of 1.25 and a step of about 0.011.
			ratioSpeed = ( ratioPlus - ratio ) / RatioFrame;
		}
	}
}
