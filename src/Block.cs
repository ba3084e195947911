/*
 * Runs one grid cell: each frame it picks the sprite for its mode, and it takes damage from balls
 * through HIT and from lasers through LazerHIT. A block that loses its last life hides its sprite,
 * plays particles, adds score, may drop an item into one of two shared slots, and lowers
 * BlockManager's count, which clears the stage at zero. A bomb block plays a frame animation
 * instead and, on its third frame, calls HIT on its eight neighbours, so neighbouring bombs set
 * off a chain. HIT ignores repeat calls until NONHIT clears hitFrameConbo.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    public int life = 1;
    public UISprite sprite;
    /// <summary>
    /// Number of LazerHIT calls that remove one life point; lazerlife counts down from it.
    /// </summary>
    int lazerlifeMAX = 3;
    public bool strongFlag;
    public ParticleSystem particle;
    public int indexX;
    public int indexY;
    public BlockManager blockmanager;
    public NewStageModeManager stagemodeManager;
    public Item itemBase;
    public Item itemBase2;
    int lazerlife;
    /// <summary>
    /// Set by a damaging HIT and cleared only by NONHIT, so one contact costs at most one life
    /// point.
    /// </summary>
    public bool hitFrameConbo;
    public enum Mode
    {
        Normal,
        Bomb,
        Hard,
        Bumper,
        Warp,
        Direction,
        BottomHard
    }
    /// <summary>
    /// Used only in Direction mode: 1 gives 0°, 2 gives 180°, 3 gives 90° and 4 gives -90° about
    /// the z axis, and any other value leaves the rotation as it is.
    /// </summary>
    public int directionNum;

    public UISprite bombSprite;
    bool bomAnimation;
    int bomAnimationNum;
    float bomAnimationTime;

    public bool itemUpFlag;

    public Mode blockmode;

    void Start()
    {
        lazerlife = lazerlifeMAX;
        if (blockmode == Mode.Normal)
        {
            sprite.spriteName = "block_" + life;
        }
    }

    void Update()
    {
        // The sprite name is rebuilt every frame, so a life change from HIT or LazerHIT shows on
        // the next frame; a Normal block with life 2 shows "block_2".
        switch (blockmode)
        {
            case Mode.Normal:
                sprite.spriteName = "block_" + life;
                break;
            case Mode.BottomHard:
                sprite.spriteName = "block_" + life + "_3";
                break;
            case Mode.Bomb:
                sprite.spriteName = "bom";
                break;
            case Mode.Hard:
                sprite.spriteName = "block_h";
                break;
            case Mode.Bumper:
                sprite.spriteName = "bumper";
                break;
            case Mode.Warp:
                sprite.spriteName = "warp";
                break;
            case Mode.Direction:
                sprite.spriteName = "block_arrow_2";
                if(directionNum == 1)
                {
                    transform.eulerAngles = Vector3.zero;
                }
                else if(directionNum == 2)
                {
                    
                    transform.eulerAngles = Vector3.forward * 180.0f;
                }
                else if(directionNum == 3)
                {
                    transform.eulerAngles = Vector3.forward * 90.0f;
                }
                else if(directionNum == 4)
                {
                    transform.eulerAngles = Vector3.back * 90.0f;
                }
                break;
        }

        // Each 0.05 s tick moves to the next frame: on frame 3 the neighbours are hit, and on
        // frame 9 the effect sprite is hidden and the animation stops, about 0.45 s in all.
        if (bomAnimation)
        {
            bomAnimationTime += Time.deltaTime;
            if(bomAnimationTime > 0.05f)
            {
                bombSprite.gameObject.SetActive(true);
                bomAnimationTime = 0.0f;
                bomAnimationNum++;
                if (bomAnimationNum >= 9)
                {
                    bomAnimation = false;
                    bombSprite.gameObject.SetActive(false);
                }
                else
                {
                    if(bomAnimationNum == 3)
                    {
                        Bomb();
                    }
                    bombSprite.spriteName = "ef_ball5_" + bomAnimationNum;
                }
            }
        }

    }

    public void HIT()
    {

        // Returns while the flag is set, so contacts in later frames do no damage until NONHIT
        // runs.
        if(hitFrameConbo)
        {
            return;
        }

        // Only Normal and BottomHard blocks lose life; Hard, Bumper, Warp and Direction blocks
        // ignore HIT.
        if (blockmode == Mode.Normal || blockmode == Mode.BottomHard)
        {
            hitFrameConbo = true;
            life--;
            if (life <= 0)
            {
                particle.Play();
                sprite.enabled = false;
                blockmanager.numBlock--;
                // Score grows with the shared combo count; with Ball.combo at 3 the block adds 100
                // + 30 = 130.
                stagemodeManager.score.currentValue += 100 + 10 * Ball.combo;
                MainManager.instance.PlaySound(MainManager.SoundType.SE2);
                // A drop needs Random.Range(0, 100) below 15 with itemUpFlag set, or below 10
                // without it, out of 100 equal outcomes. The item kind is drawn from 1 to 8, and
                // when both item objects are already active, no item drops.
                if (itemUpFlag)
                {
                    if (Random.Range(0, 100) < 15)
                    {
                        if (!itemBase.gameObject.activeSelf)
                        {
                            itemBase.itemNum = Random.Range(1, 9);
                            itemBase.transform.localPosition = transform.localPosition;
                            itemBase.gameObject.SetActive(true);
                        }
                        else if (!itemBase2.gameObject.activeSelf)
                        {
                            itemBase2.itemNum = Random.Range(1, 9);
                            itemBase2.transform.localPosition = transform.localPosition;
                            itemBase2.gameObject.SetActive(true);
                        }
                    }
                }
                else
                {
                    if (Random.Range(0, 100) < 10)
                    {
                        if (!itemBase.gameObject.activeSelf)
                        {
                            itemBase.itemNum = Random.Range(1, 9);
                            itemBase.transform.localPosition = transform.localPosition;
                            itemBase.gameObject.SetActive(true);
                        }
                        else if (!itemBase2.gameObject.activeSelf)
                        {
                            itemBase2.itemNum = Random.Range(1, 9);
                            itemBase2.transform.localPosition = transform.localPosition;
                            itemBase2.gameObject.SetActive(true);
                        }
                    }
                }
                // Breaking the last counted block marks the stage cleared and ends the game.
                if (blockmanager.numBlock <= 0)
                {
                    stagemodeManager.clearCondition = true;
                    NewStageModeManager.gameMode = NewStageModeManager.GameMode.End;
                }
            }
            else if (itemUpFlag)
            {
                if (Random.Range(0, 100) < 15)
                {
                    if (!itemBase.gameObject.activeSelf)
                    {
                        itemBase.itemNum = Random.Range(1, 9);
                        itemBase.transform.localPosition = transform.localPosition;
                        itemBase.gameObject.SetActive(true);
                    }
                    else if (!itemBase2.gameObject.activeSelf)
                    {
                        itemBase2.itemNum = Random.Range(1, 9);
                        itemBase2.transform.localPosition = transform.localPosition;
                        itemBase2.gameObject.SetActive(true);
                    }
                }
            }
            // Plays on every damaging hit, including the one that breaks the block, after SE2.
            MainManager.instance.PlaySound(MainManager.SoundType.SE1);
        }
        else if (blockmode == Mode.Bomb)
        {
            // The bomb hides its own sprite at once, so Bomb calls from other blocks skip it, and
            // a second HIT cannot start a new blast.
            bomAnimation = true;
            sprite.enabled = false;

        }

    }

    public void NONHIT()
    {
        hitFrameConbo = false;
    }

    /// <summary>
    /// Has no hitFrameConbo guard, so every call counts: with lazerlifeMAX 3, a block with life 2
    /// breaks on the sixth call.
    /// </summary>
    public void LazerHIT()
    {

        lazerlife--;
        if (lazerlife <= 0)
        {
            // The counter refills after each lost life point, so each life point costs a full
            // three calls.
            lazerlife = lazerlifeMAX;
            life--;
            if (life <= 0)
            {
                particle.Play();
                sprite.enabled = false;
                blockmanager.numBlock--;
                stagemodeManager.score.currentValue += 100 + 10 * Ball.combo;
                MainManager.instance.PlaySound(MainManager.SoundType.SE2);
                if (itemUpFlag)
                {
                    if (Random.Range(0, 100) < 15)
                    {
                        if(!itemBase.gameObject.activeSelf)
                        {
                            itemBase.itemNum = Random.Range(1, 9);
                            itemBase.transform.localPosition = transform.localPosition;
                            itemBase.gameObject.SetActive(true);
                        }
                        else if(!itemBase2.gameObject.activeSelf)
                        {
                            itemBase2.itemNum = Random.Range(1, 9);
                            itemBase2.transform.localPosition = transform.localPosition;
                            itemBase2.gameObject.SetActive(true);
                        }
                    }
                }
                else
                {
                    if (Random.Range(0, 100) < 10)
                    {
                        if (!itemBase.gameObject.activeSelf)
                        {
                            itemBase.itemNum = Random.Range(1, 9);
                            itemBase.transform.localPosition = transform.localPosition;
                            itemBase.gameObject.SetActive(true);
                        }
                        else if (!itemBase2.gameObject.activeSelf)
                        {
                            itemBase2.itemNum = Random.Range(1, 9);
                            itemBase2.transform.localPosition = transform.localPosition;
                            itemBase2.gameObject.SetActive(true);
                        }
                    }
                }
                if (blockmanager.numBlock <= 0)
                {
                    stagemodeManager.clearCondition = true;
                    NewStageModeManager.gameMode = NewStageModeManager.GameMode.End;
                }
            }

            // Plays only when a life point is removed, not on the two calls before it.
            MainManager.instance.PlaySound(MainManager.SoundType.SE1);
        }

    }

    public void Bomb()
    {
        // Scans the whole grid and matches neighbours by the indexX and indexY stored on each
        // block, not by array position. It skips empty cells, blocks whose sprite is hidden and
        // the bomb itself, then calls HIT on the eight blocks around it, including diagonals.
        for(int i=0;i<blockmanager.numY;i++)
        {
            for (int j = 0; j < blockmanager.numX; j++)
            {
                if (blockmanager.blocks[i, j] != null)
                {
                    if (blockmanager.blocks[i, j].sprite.enabled)
                    {
                        if (blockmanager.blocks[i, j].indexX == indexX + 1 && blockmanager.blocks[i, j].indexY == indexY - 1)
                        {
                            blockmanager.blocks[i, j].HIT();
                        }
                        else if (blockmanager.blocks[i, j].indexX == indexX + 1 && blockmanager.blocks[i, j].indexY == indexY)
                        {
                            blockmanager.blocks[i, j].HIT();
                        }
                        else if (blockmanager.blocks[i, j].indexX == indexX + 1 && blockmanager.blocks[i, j].indexY == indexY + 1)
                        {
                            blockmanager.blocks[i, j].HIT();
                        }
                        else if (blockmanager.blocks[i, j].indexX == indexX && blockmanager.blocks[i, j].indexY == indexY - 1)
                        {
                            blockmanager.blocks[i, j].HIT();
                        }
                        else if (blockmanager.blocks[i, j].indexX == indexX && blockmanager.blocks[i, j].indexY == indexY + 1)
                        {
                            blockmanager.blocks[i, j].HIT();
                        }
                        else if (blockmanager.blocks[i, j].indexX == indexX - 1 && blockmanager.blocks[i, j].indexY == indexY - 1)
                        {
                            blockmanager.blocks[i, j].HIT();
                        }
                        else if (blockmanager.blocks[i, j].indexX == indexX - 1 && blockmanager.blocks[i, j].indexY == indexY)
                        {
                            blockmanager.blocks[i, j].HIT();
                        }
                        else if (blockmanager.blocks[i, j].indexX == indexX - 1 && blockmanager.blocks[i, j].indexY == indexY + 1)
                        {
                            blockmanager.blocks[i, j].HIT();
                        }
                    }
                }
            }
        }

    }
}
