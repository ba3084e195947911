using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The paddle: it follows the finger between the walls; before a launch the ball rests on it and a
/// tap launches it. It carries the items chosen before the stage: a wide paddle, a barrier under
/// it and lasers.
/// </summary>
public class PaddleManager : MonoBehaviour
{
	public enum Type
	{
		Lazer,
		Barrier,
		Big,
		Total,
	}

	public static bool itemLazer;
	public static bool itemBarrier;
	public static bool itemBig;

	public UISprite paddle;
	public Ball ball;
	public BallManager ballManager;
	public Camera touchCamera;
	public GameObject barrier;
	public List<Lazer> lazerList = new List<Lazer>();
	public int normalWidth = 100;
	public int bigWidth = 150;
	public int smallWidth = 60;
	/// <summary>Speed of the ball when launched, per frame.</summary>
	public float launchX = 3f;
	public float launchY = 7f;
	/// <summary>Seconds between two laser shots.</summary>
	public float lazerInterval = 0.5f;

	private const float WallX = 240f;
	private float lazerTimer;

	void Start()
	{
		// The items chosen before the stage are used up by playing it.
		SaveData.Data data = SaveData.instance.data;
		if (itemLazer)
		{
			data.lazerItem = Mathf.Max(0, data.lazerItem - 1);
		}
		if (itemBarrier)
		{
			data.barrierItem = Mathf.Max(0, data.barrierItem - 1);
		}
		if (itemBig)
		{
			data.bigItem = Mathf.Max(0, data.bigItem - 1);
		}
		SaveData.instance.Save();
		Continue();
	}

	void Update()
	{
		NewStageModeManager.GameMode mode = NewStageModeManager.gameMode;
		barrier.SetActive(itemBarrier);
		if (mode != NewStageModeManager.GameMode.Init && mode != NewStageModeManager.GameMode.Ready && mode != NewStageModeManager.GameMode.Game)
		{
			return;
		}
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			float x = touchCamera.ScreenToWorldPoint(touch.position).x - paddle.transform.parent.position.x;
			float limit = WallX - paddle.width / 2;
			paddle.transform.localPosition = new Vector3(Mathf.Clamp(x, -limit, limit), paddle.transform.localPosition.y, paddle.transform.localPosition.z);

			if (mode == NewStageModeManager.GameMode.Init && touch.phase == TouchPhase.Began)
			{
				NewStageModeManager.gameMode = NewStageModeManager.GameMode.Ready;
			}
			else if (mode == NewStageModeManager.GameMode.Ready && touch.phase == TouchPhase.Ended)
			{
				ball.moveX = launchX;
				ball.moveY = launchY;
				NewStageModeManager.gameMode = NewStageModeManager.GameMode.Game;
				return;
			}
		}
		if (mode != NewStageModeManager.GameMode.Game)
		{
			RestBall();
		}
		else if (itemLazer)
		{
			FireLazer();
		}
	}

	/// <summary>Puts the ball on the paddle, still.</summary>
	void RestBall()
	{
		ball.moveX = 0f;
		ball.moveY = 0f;
		ball.sprite.enabled = true;
		Vector3 pos = paddle.transform.localPosition;
		ball.transform.localPosition = new Vector3(pos.x, pos.y + paddle.height / 4 + 1, pos.z);
	}

	void FireLazer()
	{
		lazerTimer += Time.deltaTime;
		if (lazerTimer < lazerInterval)
		{
			return;
		}
		lazerTimer = 0f;
		foreach (Lazer lazer in lazerList)
		{
			if (!lazer.gameObject.activeSelf)
			{
				lazer.transform.localPosition = paddle.transform.localPosition + new Vector3(0, paddle.height, 0);
				lazer.gameObject.SetActive(true);
				return;
			}
		}
	}

	/// <summary>Before a stage: chooses or drops an item; answers whether it is chosen.</summary>
	public static bool SetItem(Type type)
	{
		switch (type)
		{
			case Type.Lazer:
				return itemLazer = !itemLazer;
			case Type.Barrier:
				return itemBarrier = !itemBarrier;
			case Type.Big:
				return itemBig = !itemBig;
		}
		return false;
	}

	/// <summary>During a stage: chooses or drops an item, which works at once.</summary>
	public bool SetItemInGame(Type type)
	{
		bool result = SetItem(type);
		paddle.width = itemBig ? bigWidth : normalWidth;
		return result;
	}

	/// <summary>The ball comes back onto the paddle for the next life.</summary>
	public void Continue()
	{
		foreach (Ball other in ballManager.ballList)
		{
			other.gameObject.SetActive(other == ball);
		}
		ballManager.ballNum = 1;
		paddle.width = itemBig ? bigWidth : normalWidth;
		RestBall();
	}

	public void PaddleBig()
	{
		paddle.width = bigWidth;
	}

	public void PaddleSmall()
	{
		paddle.width = smallWidth;
	}
}
