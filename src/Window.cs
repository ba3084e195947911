using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A window's body: it opens with a short scale animation each time it is shown, then calls
/// openFinish and sends each of sendGameObjects.
/// </summary>
public class Window : MonoBehaviour
{
	[Serializable]
	public class SendGameObject
	{
		public GameObject target;
		public string method;
	}

	/// <summary>Seconds the opening takes.</summary>
	public float openTime = 0.25f;
	public List<SendGameObject> sendGameObjects = new List<SendGameObject>();
	public Action openFinish;

	private float openTimer = -1f;

	void OnEnable()
	{
		openTimer = 0f;
		transform.localScale = Vector3.zero;
	}

	void Update()
	{
		if (openTimer < 0f)
		{
			return;
		}
		openTimer += Time.deltaTime;
		transform.localScale = Vector3.one * Mathf.Clamp01(openTimer / openTime);
		if (openTimer >= openTime)
		{
			openTimer = -1f;
			if (openFinish != null)
			{
				openFinish();
			}
			foreach (SendGameObject send in sendGameObjects.ToArray())
			{
				if (send.target != null && !string.IsNullOrEmpty(send.method))
				{
					send.target.SendMessage(send.method, null, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	public void Open()
	{
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
