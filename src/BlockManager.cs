/*
 * Builds the current stage's block grid from stage data when the object starts. Start reads the
 * grid size and a layout string, and picks a cell size from the grid width. For each recognised
 * character it clones the blockBase template through BlocksInstantiate, then sets the clone's
 * name, mode and mode-specific fields. BlocksInstantiate places each clone on the grid, measured
 * from blockBase's position. The static itemUpFlag is used while the stage is built and then
 * reset.
 */
using UnityEngine;

public class BlockManager : MonoBehaviour {

	public Block[,] blocks;								// 全部のブロック

	public Block blockBase;								// ブロッくのクローンやるやつ

	protected float blockOffsetX;						// XのオフセットX
	protected float blockOffsetY = 16; 					// YのオフセットY

	public int numX;									// ステージ横array
	public int numY;									// ステージ縦array

	public int numBlock;								// ブロックの数

	/// <summary>
	/// Grid column (X) and row (Y) of the two warp cells found in the layout.
	/// </summary>
	public int WarpIndexX1,WarpIndexY1,WarpIndexX2,WarpIndexY2;

	public static bool testFlag = false;
	/// <summary>
	/// Start copies this into each numbered block of the stage it builds, then clears it.
	/// </summary>
	public static bool itemUpFlag = false;

	// Use this for initialization
	private void Start () {
		Application.targetFrameRate = 60;

		////X array
		numX 		= int.Parse(StageData.Get(WorldManager.GetStageNumber()-1,StageData.DataOffset.numX));
		////Y array
		numY 		= int.Parse(StageData.Get(WorldManager.GetStageNumber()-1,StageData.DataOffset.numY));
		//配列数分のピクセル数の表示
		blockOffsetX= 470 / numX;	
		
		// The width above uses integer division before it becomes a float, so numX 11 gives 42,
		// not 42.7. With 17 rows the cells become square and the grid origin moves.
		if(numY == 17){
			blockBase.transform.localPosition = new Vector3(-215,322,0);	// ブロック初期位置を移動
			blockOffsetY = blockOffsetX;									// ブロッくの大きさをX基準に変更
		}
		//全部のブロック
		blocks 		= new Block[numY,numX];
		
		for(int iy=0;iy<numY;iy++){
			for(int jx=0;jx<numX;jx++){

				// The layout is read row by row, so cell (iy, jx) is character iy*numX+jx, and the
				// string needs at least numX*numY characters.
				char ichar = StageData.Get(WorldManager.GetStageNumber()-1,StageData.DataOffset.Blocks)[iy * numX + jx];
				
				//解析したカウントが１以上
				if(ichar > 48 && ichar <= 57){
					// Codes 49 to 57 give life 1 to 9. Only these blocks and bottom-hard blocks
					// add to numBlock.
					numBlock ++;
					BlocksInstantiate(iy,jx);
					blocks[iy,jx].name = "Block" + iy + "_" + jx;
					blocks[iy,jx].blockmode = Block.Mode.Normal;
					blocks[iy,jx].life = (ichar - 48); 															//数字分だけHPを増やす
					blocks[iy,jx].itemUpFlag = BlockManager.itemUpFlag;											//アイテム率アップフラグ
				}
				
				////底ブロック
				if(ichar == 117){
					numBlock ++;
					BlocksInstantiate(iy,jx);
					blocks[iy,jx].name = "Bottom_Hard_Block" + iy + "_" + jx;
					blocks[iy,jx].blockmode = Block.Mode.BottomHard;
					blocks[iy,jx].life = 1; 																	//硬さ
				}
				////ハードブロック
				else if(ichar == 104){
					BlocksInstantiate(iy,jx);
					blocks[iy,jx].name = "Hard_Block" + iy + "_" + jx;
					blocks[iy,jx].blockmode = Block.Mode.Hard;
				}
				//ワープブロック
				else if(ichar == 119){
					BlocksInstantiate(iy,jx);
					blocks[iy,jx].name = "Warp" + iy + "_" + jx;
					blocks[iy,jx].blockmode = Block.Mode.Warp;
					// Once pair 1 holds a nonzero index, each later warp overwrites pair 2, so the
					// last warp in scan order is kept there.
					if(WarpIndexX1 > 0 || WarpIndexY1 > 0){
						WarpIndexX2 = jx;	
						WarpIndexY2 = iy;
					}else{
						WarpIndexX1 = jx;	
						WarpIndexY1 = iy;
					}
				}
				////バンパー
				else if(ichar == 98){
					BlocksInstantiate(iy,jx);
					blocks[iy,jx].name = "Bumper" + iy + "_" + jx;
					blocks[iy,jx].blockmode = Block.Mode.Bumper;
				}
				////爆発弾
				else if(ichar == 66){
					BlocksInstantiate(iy,jx);
					blocks[iy,jx].name = "Bom" + iy + "_" + jx;
					blocks[iy,jx].blockmode = Block.Mode.Bomb;
				}
				////右行き
				///左行き
				///上行き
				///下行き
				else if(ichar == 0x2192 ||ichar == 0x2190 ||ichar == 0x2191 ||ichar == 0x2193){
					BlocksInstantiate(iy,jx);
					blocks[iy,jx].name = "Direction" + iy + "_" + jx;
					blocks[iy,jx].blockmode = Block.Mode.Direction;
					// Each of the four direction codes gets its own directionNum from 1 to 4.
					if(ichar == 0x2191)			blocks[iy,jx].directionNum = 1;
					else if(ichar == 0x2193)	blocks[iy,jx].directionNum = 2;
					else if(ichar == 0x2190)	blocks[iy,jx].directionNum = 3;
					else if(ichar == 0x2192)	blocks[iy,jx].directionNum = 4;
				}
			}
		}

		// Clearing the flag here limits the boost to the stage just built.
		BlockManager.itemUpFlag = false;
		// The template is hidden only after every clone has been made, so it is not shown in the
		// grid.
		blockBase.gameObject.SetActive(false);
	}
	
	////////ブロック生成　座標設定
	private void BlocksInstantiate(int i,int j){
		if(blocks[i,j] == null){
			blocks[i,j] = (Instantiate(blockBase.gameObject) as GameObject).GetComponent<Block>();	// blockBase をクローン
			blocks[i,j].transform.parent = blockBase.transform.parent;													//親子関係
		}
		// Only x and y are recomputed, and z comes from the clone. For example, cell (2,3) with
		// offsets 42 and 16 sits at base.x+126, base.y-32.
		Vector3 charaPosition = blocks[i,j].transform.localPosition;													//座標取得
		Vector3 onePosition = blockBase.transform.localPosition;														//原点取得
		charaPosition.x = (onePosition.x + (blockOffsetX * j));															//X座標
		charaPosition.y = blockBase.transform.localPosition.y - (blockOffsetY * i);										//Y座標
		blocks[i,j].transform.localPosition = charaPosition;															//座標セット
		blocks[i,j].transform.localScale = blockBase.transform.localScale;												//サイズ
		////大きさ
		blocks[i,j].sprite.SetDimensions(
			(int)blockOffsetX,															//Xサイズ
			(int)blockOffsetY															//Yサイズ
		);
		// SetDimensions gets both sizes truncated to whole pixels.
		blocks[i,j].sprite.transform.localEulerAngles = Vector3.zero;													//角度調整
		blocks[i,j].indexX = j;
		blocks[i,j].indexY = i;
	}
}
