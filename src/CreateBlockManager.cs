/*
 * Lays out the editor grid of CreateBlock cells and fills it from the current stage's block
 * string. StartCreate sizes the cells and uses BlocksInstantiate to clone the blockBase template
 * into a numY by numX array. It sets each cell's mode from one character, counts placed blocks in
 * CreateBlock.blockNum, records warp positions and then hides the template. Clear empties every
 * cell and zeroes the count, so StartCreate must have built the array first.
 */
using UnityEngine;
using System.Collections.Generic;     // リストを使ってみる　
public class CreateBlockManager : MonoBehaviour
{
    public CreateBlock[,] blocks;
    public CreateBlock blockBase;
    protected float blockOffsetX;
    protected float blockOffsetY = 16;
    public int numX;
    public int numY;
    public int WarpIndexX1;
    public int WarpIndexY1;
    public int WarpIndexX2;
    public int WarpIndexY2;

    public void StartCreate()
    {
        NewStageModeManager.TryFlag = true;
        Application.targetFrameRate = 60;
        // This is integer division: with numX 14, 468 / 14 gives 33, so cells are 33 units wide. A
        // 17-row grid also uses 33 for height and starts at (-215, 322).
        blockOffsetX = 468 / numX;
        if(numY == 17)
        {
            blockBase.transform.localPosition = new Vector3(-215, 322, 0);
            blockOffsetY = blockOffsetX;
        }
        // A second run keeps the cells made by the first, since the template is hidden by then.
        if (blocks == null)
        {
            blocks = new CreateBlock[numY, numX];
        }
        // Reset before loading so the count and the warps reflect only this stage's blocks.
        CreateBlock.blockNum = 0;
        WarpIndexX1 = WarpIndexY1 = WarpIndexX2 = WarpIndexY2 = 0;
       
        for (int i = 0; i < numY; i++)
        {
            for (int h = 0; h < numX; h++)
            {
                // Cells are read row by row from one flat string, so it must hold at least numX *
                // numY characters (238 for 14 by 17).
                char stageBlockMode = StageData.Get(WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[i * numX + h];
               
                if(stageBlockMode > '0' && stageBlockMode <= '9')
                {
                    CreateBlock.blockNum++;
                    BlocksInstantiate(i, h);
                    blocks[i, h].blockmode = CreateBlock.Mode.Normal;
                    // Digits '1' to '9' become Normal blocks whose life is the digit's value; for
                    // example, '3' - 48 = 3. '0' and unknown characters fall through to empty
                    // cells.
                    blocks[i, h].life = stageBlockMode -  48;    //Refine
                }
                else if (stageBlockMode == 'u')
                {
                    CreateBlock.blockNum++;
                    BlocksInstantiate(i, h);
                    blocks[i, h].blockmode = CreateBlock.Mode.BottomHard;
                    blocks[i, h].life = 1;    //Refine
                }
                else if(stageBlockMode == 'h')
                {
                    CreateBlock.blockNum++;
                    BlocksInstantiate(i, h);
                    blocks[i, h].blockmode = CreateBlock.Mode.Hard;
                }
                else if (stageBlockMode == 'w')
                {
                    CreateBlock.blockNum++;
                    BlocksInstantiate(i, h);
                    blocks[i, h].blockmode = CreateBlock.Mode.Warp;
                    // The first warp found fills the first pair of indexes; any later warp
                    // overwrites the second pair.
                    if(WarpIndexX1 > 0 || WarpIndexY1 > 0)
                    {
                        WarpIndexX2 = h;
                        WarpIndexY2 = i;
                    }
                    else
                    {
                        WarpIndexX1 = h;
                        WarpIndexY1 = i;
                    }
                    
                }
                else if (stageBlockMode == 'b')
                {
                    CreateBlock.blockNum++;
                    BlocksInstantiate(i, h);
                    blocks[i, h].blockmode = CreateBlock.Mode.Bumper;
                }
                else if (stageBlockMode == 'B')
                {
                    CreateBlock.blockNum++;
                    BlocksInstantiate(i, h);
                    blocks[i, h].blockmode = CreateBlock.Mode.Bomb;
                }
                else if (stageBlockMode == '→' || stageBlockMode == '←' || stageBlockMode == '↑' || stageBlockMode == '↓')
                {
                    CreateBlock.blockNum++;
                    BlocksInstantiate(i, h);
                    blocks[i, h].blockmode = CreateBlock.Mode.Direction;
                    // Arrows map to direction codes ↑ 1, ↓ 2, ← 3 and → 4, which match the
                    // rotations CreateBlock.Update applies.
                    if(stageBlockMode == '↑')
                    {
                        blocks[i, h].directionNum = 1;
                    }
                    else if (stageBlockMode == '↓')
                    {
                        blocks[i, h].directionNum = 2;
                    }
                    else if (stageBlockMode == '←')
                    {
                        blocks[i, h].directionNum = 3;
                    }
                    else if (stageBlockMode == '→')
                    {
                        blocks[i, h].directionNum = 4;
                    }
                   
                }
                else 
                {
                    // Empty cells are still created, so every array slot holds a clickable cell.
                    BlocksInstantiate(i, h);
                    blocks[i, h].blockmode = CreateBlock.Mode.None;
                }
               
            }
        }
        // The template is hidden only after the loop, so clones made from it during a first call
        // start active.
        blockBase.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reuses the cell already in slot [i, j] or clones the template under the same parent. It then
    /// places the cell at the template's position plus j cell widths to the right and i cell
    /// heights down. Example with 33-unit cells: [2, 3] lands at x = -215 + 99 = -116 and y = 322 -
    /// 66 = 256.
    /// </summary>
    private void BlocksInstantiate(int i, int j)
    {

        
        if (blocks[i, j] == null)
        {
            blocks[i, j] = ((GameObject)Instantiate(blockBase.gameObject)).GetComponent<CreateBlock>();
            blocks[i, j].transform.parent = blockBase.transform.parent;
            //基本ステータス
        }
        Vector3 pos = blocks[i, j].transform.localPosition;

        pos.x = blockBase.transform.localPosition.x + (blockOffsetX * j);
        pos.y = blockBase.transform.localPosition.y - (blockOffsetY * i);

        blocks[i, j].transform.localPosition = pos;
        blocks[i, j].transform.localScale = blockBase.transform.localScale;
        blocks[i, j].sprite.SetDimensions((int)blockOffsetX, (int)blockOffsetY);
        blocks[i, j].sprite.transform.localEulerAngles = Vector3.zero;
        blocks[i, j].indexX = j;
        blocks[i, j].indexY = i;
        blocks[i, j].name = "Block" + i + "_" + j;
    }

    public void Clear()
    {
        for (int i = 0; i < numY; i++)
        {
            for (int h = 0; h < numX; h++)
            {
                blocks[i, h].blockmode = CreateBlock.Mode.None;
            }
        }
        CreateBlock.blockNum = 0;
        CreateBlock.blockNum = 0;
        
    }
}
