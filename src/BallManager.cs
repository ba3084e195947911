/*
 * Keeps a pool of balls in ballList, counts the live ones in ballNum, and passes speed and
 * strength changes to every active ball. Update shows the camera only in Game or Set mode and,
 * after BallFlush, blinks it for seven seconds; Destroy ends the game once the count runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallManager : MonoBehaviour {

    public List<Ball> ballList;
    public Ball ballBase;
    
    public int ballNum = 1;
    bool flashFlag;
    bool flashOnFlag;
    float flashTimer;
    float flashOnTimer;
    public Camera camera;
    
	public void Start () 
    {
        ballNum = 1;
	}
	
	void Update () 
    {

        if(NewStageModeManager.gameMode != NewStageModeManager.GameMode.Game && NewStageModeManager.gameMode != NewStageModeManager.GameMode.Set)
        {
            camera.enabled = false;
            return;
        }
        else
        {
            camera.enabled = true;
        }

        // While flashing, flashOnTimer flips the camera every 0.5 s and flashTimer stops the
        // effect at 7 s, which gives about fourteen half-second phases.
        if(flashFlag)
        {
            flashTimer += Time.deltaTime;
            flashOnTimer += Time.deltaTime;
            if(flashOnTimer > 0.5f)
            {
                flashOnTimer = 0;
                flashOnFlag = !flashOnFlag;
            }
            if (flashOnFlag)
            {
                camera.enabled = false;
            }
            else
            {
                camera.enabled = true;
            }
            if(flashTimer >= 7.0f)
            {
                flashFlag = false;
                flashTimer = 0;
            }
        }
        else
        {
            camera.enabled = true;
        }
	}

	public void AddBall()
	{
	
		// r_num caps the new balls at ballNum as it stood when the call began; with ballNum 2, two
		// active balls and spare pool slots, two balls are activated and ballNum becomes 4.
		int r_num = ballNum;
		
		for(int i=0;i<ballList.Count;i++)
		{
			if (r_num <= 0)
				break;

			if (ballList[i].gameObject.activeSelf)
			{
				for (int j = 0; j < ballList.Count; j++)
				{
					if (!ballList[j].gameObject.activeSelf)
					{
						// Each new ball starts at its source's position, moves horizontally
						// opposite to it, and gets an upward speed of 5; when no inactive ball is
						// left, none is added.
						ballList[j].transform.localPosition = ballList[i].transform.localPosition;
						ballList[j].moveX = -ballList[i].moveX;
						ballList[j].moveY = 5.0f;
						ballList[j].gameObject.SetActive(true);
						ballNum++;
						r_num--;
						break;
					}
				}
			}
		}
	}

    public void BallSpeedUp()
    {
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].gameObject.activeSelf)
            {
                ballList[i].SpeedUp();
            }
        }
    }

    public void BallSpeedDown()
    {
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].gameObject.activeSelf)
            {
                ballList[i].SpeedDown();
            }
        }
    }

    public void BallFlush()
    {
        flashFlag = true;
        flashTimer = 0.0f;
    }
    public void StrongBall()
    {
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].gameObject.activeSelf)
            {
                ballList[i].Strong();
            }
        }
    }

    public void Destroy()
    {
        // At zero or below, the shared game mode switches to End.
        ballNum--;
        if(ballNum <= 0)
        {
            NewStageModeManager.gameMode = NewStageModeManager.GameMode.End;
        }
    }

}
