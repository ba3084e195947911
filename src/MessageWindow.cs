using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A window with a text. Open and Close show and hide its body at once; setting openFlag does the
/// same on the next frame. Closing calls closeFinishMethodList.
/// </summary>
public class MessageWindow : MonoBehaviour
{
	/// <summary>The window's body, shown while open.</summary>
	public GameObject window;
	/// <summary>The filter in front of the window that stops taps while something plays.</summary>
	public GameObject endMyFillter;
	public UILabel label;
	public bool openFlag;
	public List<CallMethod> closeFinishMethodList = new List<CallMethod>();

	private bool shownFlag;
	private string textValue = string.Empty;

	public string text
	{
		get { return label != null ? label.text : textValue; }
		set
		{
			textValue = value;
			if (label != null)
			{
				label.text = value;
			}
		}
	}

	void Update()
	{
		if (openFlag != shownFlag)
		{
			if (openFlag)
			{
				Open();
			}
			else
			{
				Close();
			}
		}
	}

	public void Open()
	{
		openFlag = shownFlag = true;
		gameObject.SetActive(true);
		if (window.activeSelf)
		{
			return;
		}
		window.SetActive(true);
		if (endMyFillter != null)
		{
			endMyFillter.SetActive(false);
		}
	}

	public void Close()
	{
		openFlag = shownFlag = false;
		if (!window.activeSelf)
		{
			return;
		}
		window.SetActive(false);
		foreach (CallMethod callMethod in closeFinishMethodList.ToArray())
		{
			if (callMethod != null)
			{
				callMethod.Call();
			}
		}
	}
}
