/*
 * Shows a floating label: Play places it at the given x, starts a two-second rise and sets it
 * fully opaque, and Update fades it out, then clears playFlag.
 */
using UnityEngine;

public class GetItemLabel : MonoBehaviour {
	public bool playFlag;
	public UILabel label;
	public void Play(float x){
		transform.localPosition = new Vector3(x,-300f,1);
		playFlag = true;
		iTween.MoveTo(gameObject,iTween.Hash("y",-250,"time",2,"islocal",true));
		label.alpha = 1;
	}

	// Update is called once per frame
	void Update () {
		if(playFlag){
			label.alpha -= Time.deltaTime * .5f; 
			if(label.alpha <= 0){
				playFlag = false;
			}
		}
	}
}
