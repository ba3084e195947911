using UnityEngine;

/// <summary>
/// The result of a stage: its window opens with its animation.
/// </summary>
public class ResultWindow : MonoBehaviour
{
	public Window window;
	/// <summary>Whether the score was sent to the ranking.</summary>
	public bool rankingSendFlag;
	/// <summary>The logo on the retry button.</summary>
	public UISprite retryLogo;

	public void Open()
	{
		gameObject.SetActive(true);
		window.Open();
	}

	/// <summary>Hides the window again so that the next Open plays its animation.</summary>
	public void InitOpenAnimation()
	{
		window.Close();
	}
}
