/*
 * Moves one ball every frame inside a fixed play area, bouncing it off the side and top walls, the
 * grid blocks and the paddle, and removing it when it falls past the bottom unless the barrier
 * item is active. Update runs only in Game or Ready mode. It advances the shared warp timer and
 * the strong-mode timer, tests the walls, tests each non-null visible block in the BlockManager
 * grid, tests the paddle, and only then adds moveX and moveY to the local position. Speed is
 * treated as |moveX|+|moveY| and is capped at MaxSpeed whenever it is raised. combo and warpTime
 * are static, so every ball shares them.
 */
using UnityEngine;
 
public class Ball : MonoBehaviour {

	/// <summary>
	/// Seconds strong mode lasts after Strong(); Update compares strongTimer against it.
	/// </summary>
	public const float skillTime = 7f;

	/// <summary>
	/// Half-transparent particle start colours: blue in normal mode, red while strong mode is on.
	/// </summary>
	private Color blue = new Color (0x06/255f, 0x29/255f, 0xff/255f, 0.5f);
	private Color red = new Color (0xff/255f, 0x06/255f, 0x06/255f, 0.5f);

	/// <summary>
	/// Upper limit on |moveX|+|moveY| when a bumper, the paddle or SpeedUp speeds the ball up, in
	/// local units per frame.
	/// </summary>
	private const float MaxSpeed = 20f;
	public UISprite sprite;
	/// <summary>
	/// Added to the local position once per Update, so speed is per frame rather than per second.
	/// </summary>
	public float moveX;
	public float moveY;
	public UISprite paddle;
	/// <summary>
	/// Shared by all balls: it rises on each breakable block hit and returns to 0 on a paddle
	/// bounce or when a ball is lost.
	/// </summary>
	public static int combo = 0;
	public BlockManager blockmanager;
	public UILabel comboLabel;
	/// <summary>
	/// While true, ordinary blocks still take hits but the ball keeps its course instead of
	/// deflecting.
	/// </summary>
	private bool strongFlag = false;
	private float strongTimer;
	public BallManager ballManager;
	public ParticleSystem particle;
	/// <summary>
	/// Seconds since the last warp, shared by all balls; Warp ignores contacts until it exceeds
	/// 0.5.
	/// </summary>
	public static float warpTime;
	/// <summary>
	/// Frame number in which warpTime was last advanced.
	/// </summary>
	private static int warpFrame;
	/// <summary>
	/// Stays true while the ball still overlaps the paddle after a bounce, so one contact bounces
	/// once instead of on every overlapping frame.
	/// </summary>
	private bool paddleFrameCombo = false;
	
	void Start () {
		
	}
	
	void Update () {
		// Outside Game and Ready mode the sprite is hidden and no movement or collision runs.
		if (NewStageModeManager.gameMode != NewStageModeManager.GameMode.Game && NewStageModeManager.gameMode != NewStageModeManager.GameMode.Ready) {
			sprite.enabled = false;
			return;
		}
		// warpTime is shared by all balls, so only the first ball to move in a frame advances it.
		if (warpFrame != Time.frameCount) {
			warpFrame = Time.frameCount;
			warpTime += Time.deltaTime;
		}
		if (strongFlag) {
			strongTimer += Time.deltaTime;
			sprite.spriteName = "ball_2";
			particle.startColor = red;
			// After skillTime seconds (7) strong mode ends, and the timer resets so the next
			// Strong starts from zero.
			if (strongTimer >= skillTime) {
				strongFlag = false;
				strongTimer = 0f;
			}
		} else {
			sprite.spriteName = "ball_1";
			particle.startColor = blue;
		}

		// The label appears only from the second hit in a row, e.g. combo 3 shows "Combo3".
		if (combo > 1) {
			comboLabel.text = "Combo" + combo;
		} else {
			comboLabel.text = "";
		}
		
		
		//壁とボールの判定
		if (transform.localPosition.x > 240-sprite.width/2) {
			if (moveX > 0) {
				moveX *=-1;
			}
			MainManager.instance.PlaySound(MainManager.SoundType.SE1);
		}
		if (transform.localPosition.x < -240+sprite.width/2) {
			if (moveX < 0) {
				moveX *=-1;
			}
			MainManager.instance.PlaySound(MainManager.SoundType.SE1);
		}
		if (transform.localPosition.y > 340-sprite.height/2) {
			if (moveY > 0) {
				moveY *=-1;
				MainManager.instance.PlaySound(MainManager.SoundType.SE1);
			}
		}
		// With the barrier item the ball bounces at y = -360 and the barrier is used up. Without
		// it the ball is lost at y = -400: combo resets, ballManager is told, and this object is
		// deactivated.
		if (PaddleManager.itemBarrier) {
			if (transform.localPosition.y <= -360) {
				PaddleManager.itemBarrier = false;
				moveY *= -1;
			}
		} else {
			if (transform.localPosition.y <= -400) {
				combo = 0;
				ballManager.Destroy ();
				gameObject.SetActive (false);
			}
		}
		
		//ブロックとの判定
		int hit = 0;
		
		// Each visible block is tested against four bands in order: left, right, top, bottom. The
		// first band that matches handles the block, and continue skips the rest, so a block
		// reacts at most once per frame. If no band matches, NONHIT is called.
		for (int i = 0; i < blockmanager.numY; i++) {
			for (int j = 0; j < blockmanager.numX; j++) {
				if (blockmanager.blocks [i, j] != null) {
				if (blockmanager.blocks [i, j].sprite.enabled) {
						//左に触れた
				if (transform.localPosition.x+sprite.width/2 < blockmanager.blocks[i,j].transform.localPosition.x - blockmanager.blocks[i,j].sprite.width/2 + sprite.width) {
					if (transform.localPosition.x+sprite.width/2 > blockmanager.blocks[i,j].transform.localPosition.x - blockmanager.blocks[i,j].sprite.width/2) {
						if (transform.localPosition.y > blockmanager.blocks[i,j].transform.localPosition.y - blockmanager.blocks[i,j].sprite.height/2) {
							if (transform.localPosition.y < blockmanager.blocks[i,j].transform.localPosition.y + blockmanager.blocks[i,j].sprite.height/2) {
										// Warp and Direction blocks act on every contact frame
										// without checking hitFrameConbo; Warp limits itself
										// through warpTime.
										if (blockmanager.blocks [i, j].blockmode == Block.Mode.Warp) {
											Warp (i, j);
										} else if (blockmanager.blocks [i, j].blockmode == Block.Mode.Direction) {
											Direction (i, j);
										} else if (blockmanager.blocks [i, j].blockmode == Block.Mode.Bumper) {
											// If the ball centre is within a sixth of its height
											// of the block's bottom edge while moving up, or of
											// its top edge while moving down, moveY flips too.
											// Speed then grows 10% up to MaxSpeed and moveX
											// reverses. Example: moveX 4 and moveY 6 give a sum of
											// 10, which becomes 11, a factor of 1.1, so moveX is
											// -4.4 and moveY is 6.6.
											if (blockmanager.blocks [i, j].hitFrameConbo == false) {
												if (transform.localPosition.y < blockmanager.blocks [i, j].transform.localPosition.y - blockmanager.blocks [i, j].sprite.height / 2 + sprite.height/6 && moveY > 0) {
													moveY = -moveY;
												} else if (transform.localPosition.y > blockmanager.blocks [i, j].transform.localPosition.y + blockmanager.blocks [i, j].sprite.height / 2 - sprite.height/6 && moveY < 0) {
													moveY = -moveY;
												}
												float speedXY = (Mathf.Abs (moveX) + Mathf.Abs (moveY)) * 1.1f;
												if (speedXY > MaxSpeed) {
													speedXY = MaxSpeed;
												}
												float knum4 = speedXY / (Mathf.Abs (moveX) + Mathf.Abs (moveY));
												moveX = -moveX * knum4;
												moveY *= knum4;
												blockmanager.blocks [i, j].hitFrameConbo = true;
											}
										} else {
											if (blockmanager.blocks [i, j].hitFrameConbo == false) {
												// BottomHard blocks take HIT only through the top
												// band. From the sides they deflect the ball exactly
												// like ordinary blocks but are neither hit nor
												// counted in combo.
												if (blockmanager.blocks [i, j].blockmode != Block.Mode.BottomHard) {
													blockmanager.blocks [i, j].HIT ();
													combo++;
													if (!strongFlag) {
														// moveX is pushed left only if it points right, so a
														// ball already moving away is not turned back in.
														if (moveX > 0) {
															moveX = -moveX;
														}
														if (transform.localPosition.y < blockmanager.blocks [i, j].transform.localPosition.y - blockmanager.blocks [i, j].sprite.height / 2 + sprite.height / 6 && moveY > 0) {
															moveY = -moveY;
														} else if (transform.localPosition.y > blockmanager.blocks [i, j].transform.localPosition.y + blockmanager.blocks [i, j].sprite.height / 2 - sprite.height / 6 && moveY < 0) {
															moveY = -moveY;
														}
													}
												} else {
													if (!strongFlag) {
														if (moveX > 0) {
															moveX = -moveX;
														}
														if (transform.localPosition.y < blockmanager.blocks [i, j].transform.localPosition.y - blockmanager.blocks [i, j].sprite.height / 2 + sprite.height / 6 && moveY > 0) {
															moveY = -moveY;
														} else if (transform.localPosition.y > blockmanager.blocks [i, j].transform.localPosition.y + blockmanager.blocks [i, j].sprite.height / 2 - sprite.height / 6 && moveY < 0) {
															moveY = -moveY;
														}
													}
												}
												blockmanager.blocks [i, j].hitFrameConbo = true;
											}
										}
								continue;
							}
						}
					}
				}
						//右に触れた
				if (transform.localPosition.x - sprite.width/2 < blockmanager.blocks[i,j].transform.localPosition.x + blockmanager.blocks[i,j].sprite.width/2) {
					if (transform.localPosition.x - sprite.width/2 > blockmanager.blocks[i,j].transform.localPosition.x + blockmanager.blocks[i,j].sprite.width/2 - sprite.width) {
						if (transform.localPosition.y > blockmanager.blocks[i,j].transform.localPosition.y - blockmanager.blocks[i,j].sprite.height/2) {
							if (transform.localPosition.y < blockmanager.blocks[i,j].transform.localPosition.y + blockmanager.blocks[i,j].sprite.height/2) {
										if (blockmanager.blocks [i, j].blockmode == Block.Mode.Warp) {
											Warp (i, j);
										} else if (blockmanager.blocks [i, j].blockmode == Block.Mode.Direction) {
											Direction (i, j);
										} else if (blockmanager.blocks [i, j].blockmode == Block.Mode.Bumper) {
											if (blockmanager.blocks [i, j].hitFrameConbo == false) {
												if (transform.localPosition.y < blockmanager.blocks [i, j].transform.localPosition.y - blockmanager.blocks [i, j].sprite.height / 2 + sprite.height/6 && moveY > 0) {
													moveY = -moveY;
												} else if (transform.localPosition.y > blockmanager.blocks [i, j].transform.localPosition.y + blockmanager.blocks [i, j].sprite.height / 2 - sprite.height/6 && moveY < 0) {
													moveY = -moveY;
												}
												float speedXY = (Mathf.Abs (moveX) + Mathf.Abs (moveY)) * 1.1f;
												if (speedXY > MaxSpeed) {
													speedXY = MaxSpeed;
												}
												float knum4 = speedXY / (Mathf.Abs (moveX) + Mathf.Abs (moveY));
												moveX = -moveX * knum4;
												moveY *= knum4;
												blockmanager.blocks [i, j].hitFrameConbo = true;
											}
										} else {
											if (blockmanager.blocks [i, j].hitFrameConbo == false) {
												if (blockmanager.blocks [i, j].blockmode != Block.Mode.BottomHard) {
													blockmanager.blocks [i, j].HIT ();
													combo++;
													if (!strongFlag) {
														if (moveX < 0) {
															moveX = -moveX;
														}
														if (transform.localPosition.y < blockmanager.blocks [i, j].transform.localPosition.y - blockmanager.blocks [i, j].sprite.height / 2 + sprite.height / 6 && moveY > 0) {
															moveY = -moveY;
														} else if (transform.localPosition.y > blockmanager.blocks [i, j].transform.localPosition.y + blockmanager.blocks [i, j].sprite.height / 2 - sprite.height / 6 && moveY < 0) {
															moveY = -moveY;
														}
													}
												} else {
													if (!strongFlag) {
														if (moveX < 0) {
															moveX = -moveX;
														}
														if (transform.localPosition.y < blockmanager.blocks [i, j].transform.localPosition.y - blockmanager.blocks [i, j].sprite.height / 2 + sprite.height / 6 && moveY > 0) {
															moveY = -moveY;
														} else if (transform.localPosition.y > blockmanager.blocks [i, j].transform.localPosition.y + blockmanager.blocks [i, j].sprite.height / 2 - sprite.height / 6 && moveY < 0) {
															moveY = -moveY;
														}
													}
												}
												blockmanager.blocks [i, j].hitFrameConbo = true;
											}
										}
								continue;
							}
						}
					}
				}
				//上に触れた
				if (transform.localPosition.y - sprite.height/2 > blockmanager.blocks[i,j].transform.localPosition.y - blockmanager.blocks[i,j].sprite.height/2) {
					if (transform.localPosition.y - sprite.width/2 < blockmanager.blocks[i,j].transform.localPosition.y + blockmanager.blocks[i,j].sprite.height/2) {
						if (transform.localPosition.x > blockmanager.blocks[i,j].transform.localPosition.x - blockmanager.blocks[i,j].sprite.width/2) {
							if (transform.localPosition.x < blockmanager.blocks[i,j].transform.localPosition.x + blockmanager.blocks[i,j].sprite.width/2) {
										if (blockmanager.blocks [i, j].blockmode == Block.Mode.Warp) {
											Warp (i, j);
										} else if (blockmanager.blocks [i, j].blockmode == Block.Mode.Direction) {
											Direction (i, j);
										} else if (blockmanager.blocks [i, j].blockmode == Block.Mode.Bumper) {
											if (blockmanager.blocks [i, j].hitFrameConbo == false) {
												// A top or bottom bumper hit raises speed 25% up to
												// MaxSpeed and reverses only moveY. Example: moveX 3
												// and moveY -5 sum to 8, which becomes 10, so moveX
												// is 3.75 and moveY is 6.25. A sum of 18 would
												// become 22.5, which is capped to 20.
												float speedXY = (Mathf.Abs (moveX) + Mathf.Abs (moveY)) * 1.25f;
												if (speedXY > MaxSpeed) {
													speedXY = MaxSpeed;
												}
												float knum4 = speedXY / (Mathf.Abs (moveX) + Mathf.Abs (moveY));
												moveX = moveX * knum4;
												moveY = -moveY * knum4;
												blockmanager.blocks [i, j].hitFrameConbo = true;
											}
										} else {
											if (blockmanager.blocks [i, j].hitFrameConbo == false) {
												// In this band every other block, BottomHard
												// included, takes HIT and adds to combo. moveY
												// simply reverses unless strong mode is on.
												blockmanager.blocks [i, j].HIT ();
												combo++;
												if (!strongFlag) {
													moveY = -moveY;
												}
												blockmanager.blocks [i, j].hitFrameConbo = true;
											}
										}
								continue;
							}
						}
					}
				}
				//下に触れた
				if (transform.localPosition.y + sprite.height/2 > blockmanager.blocks[i,j].transform.localPosition.y - blockmanager.blocks[i,j].sprite.height/2) {
					if (transform.localPosition.y + sprite.width/2 < blockmanager.blocks[i,j].transform.localPosition.y + blockmanager.blocks[i,j].sprite.height/2) {
						if (transform.localPosition.x > blockmanager.blocks[i,j].transform.localPosition.x - blockmanager.blocks[i,j].sprite.width/2) {
							if (transform.localPosition.x < blockmanager.blocks[i,j].transform.localPosition.x + blockmanager.blocks[i,j].sprite.width/2) {
										if (blockmanager.blocks [i, j].blockmode == Block.Mode.Warp) {
											Warp (i, j);
										} else if (blockmanager.blocks [i, j].blockmode == Block.Mode.Direction) {
											Direction (i, j);
										} else if (blockmanager.blocks [i, j].blockmode == Block.Mode.Bumper) {
											if (blockmanager.blocks [i, j].hitFrameConbo == false) {
												float speedXY = (Mathf.Abs (moveX) + Mathf.Abs (moveY)) * 1.25f;
												if (speedXY > MaxSpeed) {
													speedXY = MaxSpeed;
												}
												float knum4 = speedXY / (Mathf.Abs (moveX) + Mathf.Abs (moveY));
												moveX = moveX * knum4;
												moveY = -moveY * knum4;
												blockmanager.blocks [i, j].hitFrameConbo = true;
											}
										} else {
											if (blockmanager.blocks [i, j].hitFrameConbo == false) {
												// BottomHard blocks are not hit from below; they
												// only reverse moveY.
												if (blockmanager.blocks [i, j].blockmode != Block.Mode.BottomHard) {
													blockmanager.blocks [i, j].HIT ();
													combo++;
													if (!strongFlag) {
														moveY = -moveY;
													}
												} else {
													if (!strongFlag) {
														moveY = -moveY;
													}
												}
												blockmanager.blocks [i, j].hitFrameConbo = true;
											}
										}
								continue;
							}
						}
					}
				}
						//当たっていないとき
				blockmanager.blocks[i,j].NONHIT();
			}
		}
	}
		}
		
		
		//パドルとの判定
		hit = hitRectRect(transform.localPosition.x-sprite.width/2,transform.localPosition.y,sprite.width,sprite.height,paddle.transform.localPosition.x-paddle.width/2,paddle.transform.localPosition.y-paddle.height/4,paddle.width,paddle.height/2);
		
		if (!paddleFrameCombo) {
			if (hit >= 0) {
				paddleFrameCombo = true;
				// The new speed is 2.5% higher, capped at MaxSpeed. moveX comes from the offset
				// from the paddle centre at 0.15 per unit, and both parts are rescaled to that
				// speed with moveY flipped. Example: moveX 2 and moveY -8 give a speed of 10.25.
				// An offset of 20 sets moveX to 3, and the factor 10.25/11 gives moveX ≈ 2.8 and
				// moveY ≈ 7.45.
				float speedXY = (Mathf.Abs (moveX) + Mathf.Abs (moveY)) * 1.025f;
				if (speedXY > MaxSpeed) {
					speedXY = MaxSpeed;
				}
				//100pixel = 15 -15 Max
				moveX = (transform.localPosition.x - paddle.transform.localPosition.x) * 0.15f;
				float knum3 = speedXY / (Mathf.Abs (moveX) + Mathf.Abs (moveY));
				moveX *= knum3;
				moveY *= -knum3;
				combo = 0;
				MainManager.instance.PlaySound(MainManager.SoundType.SE1);
			}
		} else {
			if (hit < 0) {
				paddleFrameCombo = false;
			}
		}
		
		// Movement comes after every collision response, so a reflection takes effect in the same
		// frame.
		transform.localPosition += new Vector3 (moveX, moveY, 0);
		
		
	}
	
	/// <summary>
	/// Both parts are scaled by one factor, so the direction is kept while |moveX|+|moveY| grows
	/// 25%, up to MaxSpeed. Example: 4 and 8 sum to 12, which becomes 15.
	/// </summary>
	public void SpeedUp(){
		float speedXY = (Mathf.Abs (moveX) + Mathf.Abs (moveY)) * 1.25f;
		if (speedXY > MaxSpeed) {
			speedXY = MaxSpeed;
		}
		float knum2 = speedXY / (Mathf.Abs (moveX) + Mathf.Abs (moveY));
		moveX *= knum2;
		moveY *= knum2;
	}
	
	/// <summary>
	/// Both parts are scaled so |moveX|+|moveY| shrinks by a factor of 1.25 with the direction
	/// kept; a sum of 15 becomes 12.
	/// </summary>
	public void SpeedDown(){
		float speedXY = (Mathf.Abs (moveX) + Mathf.Abs (moveY)) / 1.25f;
		float knum2 = speedXY / (Mathf.Abs (moveX) + Mathf.Abs (moveY));
		if (speedXY > MaxSpeed) {
			speedXY = MaxSpeed;
		}
		moveX *= knum2;
		moveY *= knum2;
	}
	
	/// <summary>
	/// Starts or restarts strong mode; Update ends it after skillTime seconds.
	/// </summary>
	public void Strong(){
		strongFlag = true;
		strongTimer = 0f;
	}
	
	/// <summary>
	/// Moves the ball between the two warp blocks named by WarpIndexX1/Y1 and WarpIndexX2/Y2.
	/// Touching the first sends it to the second's position, and touching any other warp block
	/// sends it to the first. Velocity is unchanged. The timer resets before the search, so the
	/// ball landing inside the destination block cannot warp again for 0.5 seconds.
	/// </summary>
	public void Warp(int i,int j){
		if (warpTime <= 0.5f) {
			return;
		}
		warpTime = 0f;
		
		if (blockmanager.WarpIndexX1 == blockmanager.blocks [i, j].indexX && blockmanager.WarpIndexY1 == blockmanager.blocks [i, j].indexY) {
			for (int l=0;l<blockmanager.numY;l++){
				for (int m=0;m<blockmanager.numX;m++){
						if (blockmanager.blocks [l, m] != null) {
							if (blockmanager.WarpIndexX2 == blockmanager.blocks [l, m].indexX && blockmanager.WarpIndexY2 == blockmanager.blocks [l, m].indexY) {
								transform.localPosition = blockmanager.blocks [l, m].transform.localPosition;
								return;
							}
						}
				}
			}
		} else {
			for (int l=0;l<blockmanager.numY;l++){
				for (int m=0;m<blockmanager.numX;m++){
						if (blockmanager.blocks [l, m] != null) {
							if (blockmanager.WarpIndexX1 == blockmanager.blocks [l, m].indexX && blockmanager.WarpIndexY1 == blockmanager.blocks [l, m].indexY) {
								transform.localPosition = blockmanager.blocks [l, m].transform.localPosition;
								return;
							}
						}
				}
			}
		}
	}
	
	/// <summary>
	/// Forces the ball along one axis: 1 up, 2 down, 3 left, 4 right, with positive y pointing
	/// toward the top wall. The other part is zeroed and the kept part is at least 8 in size. For
	/// example, (5, -3) into a type 1 block gives (0, 8). Any other directionNum changes nothing.
	/// </summary>
	public void Direction(int i,int j){
		if (blockmanager.blocks [i, j].directionNum == 1) {
			moveX = 0f;
			moveY = Mathf.Abs(moveY);
			if (Mathf.Abs(moveY) <= 8) {
				moveY = 8f;
			}
		}
		if (blockmanager.blocks [i, j].directionNum == 2) {
			moveX = 0f;
			moveY = -Mathf.Abs(moveY);
			if (Mathf.Abs(moveY) <= 8) {
				moveY = -8f;
			}
		}
		if (blockmanager.blocks [i, j].directionNum == 3) {
			moveX = -Mathf.Abs(moveX);
			moveY = 0f;
			if (Mathf.Abs(moveX) <= 8) {
				moveX = -8f;
			}
		}
		if (blockmanager.blocks [i, j].directionNum == 4) {
			moveX = Mathf.Abs(moveX);
			moveY = 0f;
			if (Mathf.Abs(moveX) <= 8) {
				moveX = 8f;
			}
		}
	}
	
	/// <summary>
	/// Tests axis-aligned boxes with (x, y) as the lower-left corner. It returns 1 on a strict
	/// overlap and -1 otherwise, so boxes that only touch at an edge do not count.
	/// </summary>
	static private int hitRectRect(float x1, float y1, float w1, float h1,
	                               float x2, float y2, float w2, float h2) {
		if (x1 < x2 + w2 && x1 + w1 > x2 &&
		    y1 < y2 + h2 && y1 + h1 > y2) {
			return 1;
		}
		return -1;
	}
}
