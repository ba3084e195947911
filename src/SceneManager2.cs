using UnityEngine;

/// <summary>
/// Loads scenes; kept across scenes.
/// </summary>
public class SceneManager2 : MonoBehaviour
{
	public static SceneManager2 instance;

	void Awake()
	{
		instance = this;
	}

	public void Load(string sceneName)
	{
		Application.LoadLevel(sceneName);
	}
}
