/*
 * Each frame copies uiLabel's text into textMesh, so textMesh always mirrors the other label.
 */
using UnityEngine;

public class InputName : MonoBehaviour
{
	public UILabel textMesh;
	public UILabel uiLabel;


	void Start ()
	{
	}
	
	void Update ()
	{
		this.UpdateInput();
	}
	
	private void UpdateInput()
	{
		textMesh.text = uiLabel.text;
	}
}
