/*
 * Moves a laser shot 6 units up per frame in Game mode. Each frame the segment from its previous
 * to its current position is tested against every visible block, a hit block receives LazerHIT,
 * and the shot is deactivated on a hit or at y 340.
 */
using UnityEngine;
 
public class Lazer : MonoBehaviour {

	public BlockManager blockmanager;
	private float moveX = 0;
	private float moveY = 6;
	
	void Start () {
		
	}
	
	void Update () {
		if (NewStageModeManager.gameMode != NewStageModeManager.GameMode.Game) {
			return;
		}

		int hit = 0;
		// Deactivating does not stop this Update, so the block test and the move still run this
		// frame.
		if (transform.localPosition.y >= 340) {
			gameObject.SetActive(false);
		}

		for (int i = 0; i < blockmanager.numY; i++) {
			for (int j = 0; j < blockmanager.numX; j++) {
				if (blockmanager.blocks [i, j] != null) {
				if (blockmanager.blocks [i, j].sprite.enabled) {
				hit = hitLineRect((int)transform.localPosition.x - (int)moveX,(int)transform.localPosition.y - (int)moveY,
				                  (int)transform.localPosition.x, (int)transform.localPosition.y,
				                  (int)blockmanager.blocks[i,j].transform.localPosition.x - (int)blockmanager.blocks[i,j].sprite.width/2,(int)blockmanager.blocks[i,j].transform.localPosition.y-(int)blockmanager.blocks[i,j].sprite.height/2,
				                  (int)blockmanager.blocks[i,j].sprite.width,(int)blockmanager.blocks[i,j].sprite.height);
							// Only -1 means a miss, and the loop does not stop, so several blocks
							// can be hit in one frame.
							if (hit == 0 || hit == 1) {
								gameObject.SetActive(false);
								blockmanager.blocks[i,j].LazerHIT();
							}
							if (hit == 2 || hit == 3) {
								gameObject.SetActive(false);
								blockmanager.blocks[i,j].LazerHIT();
							}
						}
					}
				}
			}
		transform.localPosition += new Vector3 (moveX, moveY, 0);
	}
	
	/// <summary>
	/// Returns the crossed edge (0 bottom, 1 top, 2 left, 3 right), but only when the segment's end
	/// point lies inside the rectangle.
	/// </summary>
	private int hitLineRect(int x0, int y0, int x1, int y1,
	                        int x2, int y2, int w2, int h2)
	{
		if(x2 <= x1 && x1 <= x2+w2 && y2 <= y1 && y1 <= y2+h2)
		{
			if(hitLineLine(x0, y0, x1, y1, x2, y2, x2+w2, y2))
			{
				return 0;
			}
			else if(hitLineLine(x0, y0, x1, y1, x2, y2+h2, x2+w2, y2+h2))
			{
				return 1;
			}
			else if(hitLineLine(x0, y0, x1, y1, x2, y2, x2, y2+h2))
			{
				return 2;
			}
			else if(hitLineLine(x0, y0, x1, y1, x2+w2, y2, x2+w2, y2+h2))
			{
				return 3;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Solves for the crossing parameters s and t; the segments meet when both lie in (0, 1].
	/// Example: (0,0)-(0,10) against (-5,5)-(5,5) gives s = t = 0.5.
	/// </summary>
	private bool hitLineLine(float x0, float y0, float x1, float y1,
	                         float x2, float y2, float x3, float y3)
	{
		
		float s = (((y3-y2)*(x2-x0)) - ((x3-x2)*(y2-y0)))/
			(((x1-x0)*(y3-y2)) - ((y1-y0)*(x3-x2)));
		float t = (((y1-y0)*(x2-x0)) - ((x1-x0)*(y2-y0)))/
			(((x1-x0)*(y3-y2)) - ((y1-y0)*(x3-x2)));
		
		return (0 < s && s <= 1 && 0 < t && t <= 1);
	}
}
