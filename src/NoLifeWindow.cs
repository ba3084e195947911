using UnityEngine;

/// <summary>
/// Holds the window that tells there are no lives left.
/// </summary>
public class NoLifeWindow : MonoBehaviour
{
	public MessageWindow noLifeWindow;
}
