using UnityEngine;

public class Item : MonoBehaviour {
	public int itemNum;
	public UISprite sprite;
	public UISprite paddle;
	public PaddleManager paddleManager;
	public BallManager ballManager;

	public GetItemLabel itemGetLabel;
	public GetItemLabel itemGetLabel2;

	int r;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// A miss hides every falling item; items only move while the mode is Game.
		if(NewStageModeManager.gameMode == NewStageModeManager.GameMode.Miss)	gameObject.SetActive(false);
		if(NewStageModeManager.gameMode != NewStageModeManager.GameMode.Game)	return;
		
		if(!gameObject.activeSelf) return;

		sprite.spriteName = "item" + itemNum;
		// Falls 3 units per frame, and is removed below y -400.
		transform.localPosition += Vector3.down * 3;
		Vector3 pos = transform.localPosition;
		if(pos.y <= -400){ 
			gameObject.SetActive(false);
		}
		// hitRectRect returns 1 on overlap and -1 otherwise; the result is only tested for > 0.
		r = hitRectRect(transform.localPosition.x,transform.localPosition.y,sprite.width,sprite.height,paddle.transform.localPosition.x,paddle.transform.localPosition.y,paddle.width,paddle.height);
		if(r > 0){
			r = 0;
			GetItem();

			MainManager.instance.PlaySound(MainManager.SoundType.PowerUp);
		}
	}
	
	void GetItem(){

		switch (itemNum) {
		case 1:
			ballManager.AddBall();
		break;
			
		case 2:
			ballManager.StrongBall();
			break;
			
		case 3:
			paddleManager.PaddleBig();
			break;
			
		case 4:
			paddleManager.PaddleSmall();
			break;
			
		case 5:
			// Random item: Random.Range(1,9) gives 1..8, so a reroll never awards score items
			// 9..11. It repeats until it gets something other than 5.
			while(true){
				itemNum = Random.Range(1,9);
				if(itemNum != 5){
					GetItem();
					return;
				}
			}

		case 6:
			ballManager.BallFlush();
			break;
			
		case 7:
			ballManager.BallSpeedUp();
			break;
			
		case 8:
			ballManager.BallSpeedDown();
			break;

		case 9:
			ballManager.ballBase.blockmanager.blockBase.stagemodeManager.score.currentValue += 100;
			PlayItemLabel("+100");
			break;

		case 10:
			ballManager.ballBase.blockmanager.blockBase.stagemodeManager.score.currentValue += 300;
			PlayItemLabel("+300");
			break;

		case 11:
			ballManager.ballBase.blockmanager.blockBase.stagemodeManager.score.currentValue += 500;
			PlayItemLabel("+500");
			break;
		}
		
		// A caught item is always deactivated after its effect runs, including after the random
		// reroll.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Uses whichever of the two labels is idle; if both are playing, the text is not shown.
	/// </summary>
	void PlayItemLabel(string str){
		if(!itemGetLabel.playFlag){
			itemGetLabel.label.text = str;
			itemGetLabel.Play(transform.localPosition.x);
		}else{
			if(!itemGetLabel2.playFlag){
				itemGetLabel2.label.text = str;
				itemGetLabel2.Play(transform.localPosition.x);
			}
		}
	}

	/// <summary>
	/// The test assumes both rectangles extend right and upward from x,y by w,h.
	/// </summary>
	static int hitRectRect(float x1,float y1,float w1,float h1,float x2,float y2,float w2,float h2){
		if (x1        < x2 + w2 &&		// 1's left edge x-coord is less than 2's right edge x-coord  
			x1 + w1    > x2 &&			// 1's right edge x-coord is greater than 2's left edge x-coord
			y1        < y2 + h2 &&		// 1's top edge y-coord is less than 2's bottom edge y-coord
			y1 + h1    > y2)			// 1's bottom edge y-coord is greater than 2's top edge y-coord
		{
			// collision detected!
			return 1;
		}
		return -1;
	}
}
