using UnityEngine;

/// <summary>
/// Holds the face and gauge sprites; there is no per-frame logic.
/// </summary>
public class BossGauge : MonoBehaviour {
	public UISprite face;
	public UISprite gauge;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
