// Stand-in for NGUI, the UI library the screens are built with: widgets that hold what they show
// (text, sprite name, fill, colour, size), an input field with its change event, a button that
// runs its click events, panels and a scale tween. Nothing is drawn; a tap on an object reaches it as
// OnClick through SendMessage.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A method to call on a script, with the value it is passed if any, as NGUI's event
/// lists hold them.</summary>
[System.Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	public string parameter;

	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName, string parameter = null)
	{
		this.target = target;
		this.methodName = methodName;
		this.parameter = parameter;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) { return; }
		foreach (var d in list.ToArray())
		{
			if (d != null && d.target != null) { d.target.gameObject.SendMessage(d.methodName, d.parameter, SendMessageOptions.DontRequireReceiver); }
		}
	}
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha { get { return color.a; } set { color.a = value; } }

	public void SetDimensions(int w, int h) { width = w; height = h; }

	/// <summary>The art is a blank placeholder with no size of its own, so the size stays.</summary>
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public float fillAmount = 1f;
}

public class UIPanel : MonoBehaviour
{
	public int depth;
}

/// <summary>A button that runs its click events when tapped.</summary>
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		EventDelegate.Execute(onClick);
	}
}

/// <summary>A text field; its label shows the value.</summary>
public class UIInput : MonoBehaviour
{
	/// <summary>The input whose change event is running.</summary>
	public static UIInput current;

	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField]
	string text = string.Empty;

	public string value
	{
		get { return text; }
		set
		{
			if (text == value) { return; }
			text = value;
			if (label != null) { label.text = value; }
			UIInput previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}
}

/// <summary>Plays from 0 to 1 over duration seconds while enabled, then switches itself off and
/// runs onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;

	public void PlayForward()
	{
		enabled = true;
		if (factor >= 1f) { factor = 0f; }
	}

	public void ResetToBeginning()
	{
		factor = 0f;
		OnUpdate(0f);
	}

	void Update()
	{
		factor = duration <= 0f ? 1f : Mathf.Clamp01(factor + Time.deltaTime / duration);
		OnUpdate(factor);
		if (factor >= 1f)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}
