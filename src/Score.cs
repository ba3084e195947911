/*
 * Eases the shown score toward currentValue by half the gap each frame, snapping within one point;
 * 0 toward 100 shows 50, then 75.
 */
using UnityEngine;

public class Score : MonoBehaviour
{

	public UILabel numberLabel;
    public int currentValue;
    public float workValue;

	void Start()
	{
	}

	void Update()
	{
        workValue += (currentValue - workValue) * 0.5f;

        if(currentValue -1 <= workValue)
        {
            workValue = currentValue;
        }


        if(numberLabel != null)
        {
            numberLabel.text = ((int)(workValue)).ToString();
        }
	}
}
