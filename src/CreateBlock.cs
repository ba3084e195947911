/*
 * Represents one editable cell of the stage editor grid. CreateBlockManager clones it for each
 * cell and sets its mode, life and direction. Update redraws the sprite from those values every
 * frame. A click paints or erases the cell using the brush held in Palette's static fields. The
 * static blockNum counts non-empty cells across all instances; clicks adjust it, and
 * CreateBlockManager resets and refills it.
 */
using UnityEngine;
using System.Collections.Generic;     // リストを使ってみる　
public class CreateBlock : MonoBehaviour
{
    public enum Mode
    {
        /// <summary>
        /// None is -1, so Normal through BottomHard take 0 to 6 and Total is 7.
        /// </summary>
        None = -1,
        Normal,
        Bomb,
        Hard,
        Bumper,
        Warp,
        Direction,
        BottomHard,
        Total,
    }

    public UISprite sprite;
    public bool strongFlag;
    public ParticleSystem particle;
    public int indexX;
    public int indexY;
    public BlockManager blockmanager;
    public NewStageModeManager stagemodeManager;

    public Item itemBase;
    public Item itemBase2;
    private int lazerlife;
    private int lazerlifeMAX = 3;
    public bool hitFrameConbo;
    public int directionNum;

    public UISprite bombSprite;
    private bool bomAnimation;
    private int bomAnimationNum;
    private float bomAnimationTime;
    //個数
    public static int blockNum = 0;

    public int life = 1;
    public Mode blockmode;
    // Use this for initialization
    void Start()
    {
        lazerlife = lazerlifeMAX;
        if(blockmode == Mode.Normal)
        {
            sprite.spriteName = "block_" + life;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Rotation is zeroed every frame, so only a Direction cell ends up turned. The sprite name
        // follows the mode; for example, Normal with life 3 shows "block_3".
        transform.eulerAngles = Vector3.zero;
        switch (blockmode)
        {
            case Mode.None:
                {
                    sprite.spriteName = "block_0";
                    break;
                }
            case Mode.Normal:
                {
                    sprite.spriteName = "block_" + life;
                    break;
                }
            case Mode.BottomHard:
                {
                    sprite.spriteName = "block_" + life + "_3";
                    break;
                }
            case Mode.Bomb:
                {
                    
                    sprite.spriteName = "bom";
                    break;
                }
            case Mode.Hard:
                {
                    
                    sprite.spriteName = "block_h";
                    break;
                }
            case Mode.Bumper:
                {
                    
                    sprite.spriteName = "bumper";
                    break;
                }
            case Mode.Warp:
                {
                    sprite.spriteName = "warp";
                    break;
                }
            case Mode.Direction:
                {
                    sprite.spriteName = "block_arrow_2";
                    // Direction codes: 1 leaves the arrow unrotated, 2 turns it 180 degrees, 3
                    // turns it +90 and 4 turns it -90 about the z axis. Any other value keeps zero
                    // rotation.
                    if(directionNum == 1)
                    {
                        transform.eulerAngles = Vector3.zero;
                    }
                    else if(directionNum == 2)
                    {
                        transform.eulerAngles = Vector3.forward * 180;
                    }
                    else if (directionNum == 3)
                    {
                        transform.eulerAngles = Vector3.forward * 90;
                    }
                    else if (directionNum == 4)
                    {
                        transform.eulerAngles = Vector3.back * 90;
                    }
                    break;
                }
        }
    }

    private void OnClick()
    {
        // A click on a cell that already holds the selected mode toggles it. An exact match erases
        // the cell and lowers the count, clamped at zero: same life for Normal, same direction for
        // Direction, and any other mode always matches. Otherwise the brush's life and direction
        // overwrite the cell. Example: a Normal life 2 brush on a Normal life 3 cell makes it life
        // 2 without changing the count.
        if (blockmode == Palette.SelectMode)
        {
            if((blockmode == Mode.Normal && life == Palette.SelectLife) ||
                (blockmode == Mode.Direction && directionNum == Palette.SelectDirection) || 
                (blockmode != Mode.Normal && blockmode != Mode.Direction))
            {
                blockmode = Mode.None;
                blockNum--;
                if (blockNum < 0) 
                {
                    blockNum = 0;
                }
            }
            else
            {
                blockmode = Palette.SelectMode;
                life = Palette.SelectLife;
                directionNum = Palette.SelectDirection;
            }
        }
        else
        {
            // Only an empty cell adds to the count; replacing a block with another mode leaves the
            // count unchanged.
            if(blockmode == Mode.None)
            {
                blockNum++;
            }
            blockmode = Palette.SelectMode;
            life = Palette.SelectLife;
            directionNum = Palette.SelectDirection;
        }
    }
}
