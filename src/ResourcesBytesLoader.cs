using UnityEngine;

/// <summary>
/// Shows a page picture by name on a panel; the pictures are blank placeholders.
/// </summary>
public class ResourcesBytesLoader : MonoBehaviour
{
	public UIPanel uiPanel;
	public UISprite page;

	public void Set(string pageName)
	{
		page.spriteName = pageName;
	}
}
