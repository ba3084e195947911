using UnityEngine;

/// <summary>
/// A button that loads a scene when tapped.
/// </summary>
public class TouchMessage : MonoBehaviour
{
	public string nextSceneName;

	void OnClick()
	{
		SceneManager2.instance.Load(nextSceneName);
	}
}
