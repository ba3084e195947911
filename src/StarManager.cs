using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stars of a result: the stars held before show at once, the new ones light one by one when
/// the tween starts, and endCallMethod reports when the last has lit.
/// </summary>
public class StarManager : MonoBehaviour
{
	private const string StarOn = "result_star_1";
	private const string StarOff = "result_star_2";
	/// <summary>Seconds between two new stars.</summary>
	private const float StarInterval = 0.3f;

	public List<UISprite> stars = new List<UISprite>();
	public CallMethod endCallMethod;
	public bool newStarFlag;

	private int starTotal;
	private int litNum;
	private float timer = -1f;

	public void InitStar(int starNum, int prevStarNum)
	{
		starTotal = starNum;
		litNum = Mathf.Min(prevStarNum, starNum);
		newStarFlag = starNum > prevStarNum;
		timer = -1f;
		for (int i = 0; i < stars.Count; i++)
		{
			stars[i].spriteName = i < litNum ? StarOn : StarOff;
		}
	}

	public void StartNewStarTween()
	{
		timer = 0f;
	}

	void Update()
	{
		if (timer < 0f)
		{
			return;
		}
		timer += Time.deltaTime;
		if (timer < StarInterval)
		{
			return;
		}
		timer = 0f;
		if (litNum < starTotal)
		{
			stars[litNum].spriteName = StarOn;
			litNum++;
		}
		if (litNum >= starTotal)
		{
			timer = -1f;
			endCallMethod.Call();
		}
	}
}
