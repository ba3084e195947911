using UnityEngine;

/// <summary>
/// The heart that flies from the header to the play button when a stage starts; while it flies
/// the header shows the life it costs as spent.
/// </summary>
public class Heart : MonoBehaviour
{
	/// <summary>Lives shown as spent while the heart flies.</summary>
	public static int HeartAnimeNum;

	public UISprite heartSprite;
	/// <summary>Where the heart starts: the header's heart.</summary>
	public Transform startPoint;
	public float time = 0.5f;

	private GameObject target;
	private string method;
	private Vector3 from;
	private Vector3 to;
	private float timer = -1f;

	/// <summary>Plays are free: the heart shows as a free one.</summary>
	public void Free()
	{
		heartSprite.spriteName = "heart_free";
	}

	/// <summary>Flies the heart to the button, then sends method to target.</summary>
	public void PlayAnimation(GameObject target, string method, GameObject button, bool free)
	{
		this.target = target;
		this.method = method;
		HeartAnimeNum = free ? 0 : 1;
		from = startPoint.position;
		to = button.transform.position;
		heartSprite.transform.position = from;
		heartSprite.gameObject.SetActive(true);
		timer = 0f;
	}

	void Update()
	{
		if (timer < 0f)
		{
			return;
		}
		timer += Time.deltaTime;
		heartSprite.transform.position = Vector3.Lerp(from, to, timer / time);
		if (timer >= time)
		{
			timer = -1f;
			heartSprite.gameObject.SetActive(false);
			HeartAnimeNum = 0;
			target.SendMessage(method);
		}
	}
}
