using UnityEngine;

/// <summary>
/// Strips line breaks from the label on the same object every frame.
/// </summary>
public class LabelEraseNewLine : MonoBehaviour
{
	/// <summary>
	/// Null when the object has no label, which turns Update into a no-op.
	/// </summary>
	private UILabel label;
	/// <summary>
	/// Not used.
	/// </summary>
	private string text;
	// Use this for initialization
	void Start()
	{
		// Looked up once at start.
		label = gameObject.GetComponent<UILabel>();
	}

	// Update is called once per frame
	void Update()
	{
		// No label means nothing to strip.
		if ( label == null )
		{
			// Nothing to do without a label.
			return;
		}
		// Runs every frame, so text set later is stripped too.
		label.text = label.text.Replace( "\n", string.Empty );
	}
}
