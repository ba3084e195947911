/*
 * Raises the player's level once enough stars are collected, grants the next level's reward and
 * shows it in a level-up window. LevelUp checks the star threshold and its own levelUp flag, and
 * then Create fills the window, adds the reward, increments and saves the level and reloads level
 * data. Open and Finish show and hide a blocking panel around the window, and CheckUnlock picks an
 * unlock message for the saved level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ORMAccessMst;

public class LevelUpManager : MonoBehaviour
{
	[Serializable]
	public class LevelUnlock
	{
		public int level;
		public string textJp;
		public string textEn;
		public string spriteNameJp;
		public string spriteNameEn;
		public GameObject dispObject;
	}
	
	public GameObject activeFalsePanel;
	
	public MessageWindow levelUpWindow;
	public UILabel levelText;
	public UILabel itemNumText;
	public UISprite itemSprite;

	public bool levelUp;
	
	public MessageWindow levelUpUnlockWindow;
	public UISprite unlockItemSprite;
	
	[SerializeField]
	private List<LevelUnlock> levelUnlockList = new List<LevelUnlock>();

	public void LevelUp()
	{
		int stars_have = WorldManager.getStageStarsNumAll();
		if ( SaveData.instance.levelMax ||
			SaveData.instance.nextLevel == null ||
			stars_have < SaveData.instance.nextLevel.star )
		{
			return;
		}
		
		// Once levelUp is set, any further call returns here, so at most one level-up runs per
		// component until the flag is reset.
		if ( levelUp ) 
		{
			return;
		}
		
		
		SaveData.instance.LoadLevel();
		
		levelUp = true;
		Create();
	}
	
	void Create()
	{
		levelText.text = SaveData.instance.data.level + "　→　" + ( SaveData.instance.data.level + 1 ) ;
		if ( SaveData.instance.nextLevel != null ) 
		{
			itemNumText.text = "x " + SaveData.instance.nextLevel.item_num;
			// Only diamond and coin rewards are added to save data; any other item type still
			// shows its count, with the sprite left unchanged.
			switch ( ( ItemType )SaveData.instance.nextLevel.item_type ) 
			{
				case ItemType.Diamond:
					itemSprite.spriteName = "diamond";
					SaveData.instance.data.diamondPoint += SaveData.instance.nextLevel.item_num;
					break;
				case ItemType.Coin:
					itemSprite.spriteName = "coin";
					SaveData.instance.data.coinNum += SaveData.instance.nextLevel.item_num;
					break;
			}
			
			//命が５未満の時、命を５にする
			if ( SaveData.instance.data.chancePoint < 5 ) 
			{
				// Hearts below 5 are refilled to 5; a count already at 5 or more is left as it is.
				SaveData.instance.data.chancePoint = 5;
			}
		}
		else
		{
			itemNumText.text = "x 0";
			itemSprite.gameObject.SetActive( false );
		}
		
		SaveData.instance.data.level++;
		// The reward and the raised level are saved together.
		SaveData.instance.Save();
		SaveData.instance.LoadLevel();
	}
	
	public void Open()
	{
		activeFalsePanel.SetActive( true );
		levelUpWindow.Open();
		MainManager.instance.PlaySound( MainManager.SoundType.LevelUp );
	}
	
	public void Close()
	{
		levelUpWindow.Close();
	}
	
	public void Finish()
	{
		activeFalsePanel.SetActive( false );
	}
	
	private void CheckUnlock()
	{
		bool unlockFlag = false;
		
		if ( SaveData.instance.data.newUser == 1 && MainManager.instance.catFlag ) 
		{
			//ゲーム内で０から数えるリストで、リストの数まで、レベルの数で周りながら、セーブデータのレベルと一致するかを調べる。
			for ( int i = 0, j = levelUnlockList.Count; i < j; ++i )
			{
				if ( levelUnlockList[ i ] == null )
				{
					continue;
				}
				
				// Only the first entry whose level equals the saved level is used, because of the
				// break below.
				if ( levelUnlockList[ i ].level == SaveData.instance.data.level )
				{
					unlockFlag = true;
					
					//ゲーム内で日本語かどうかを調べて、いれる文を参照する。
					levelUpUnlockWindow.text = ( !MainManager.instance.GetLanguageIsJapanese ( false ) )
						? levelUnlockList[ i ].textEn
							: levelUnlockList[ i ].textJp;
					
					//ゲーム内で日本語かどうかを調べて、いれるファイルの名前を参照する。
					string fileName = ( !MainManager.instance.GetLanguageIsJapanese ( false ) )
						? levelUnlockList[ i ].spriteNameEn
							: levelUnlockList[ i ].spriteNameJp;
					
					//ファイルネームがnullか""だった時
					if( string.IsNullOrEmpty( fileName ) )
					{
						// With no sprite name, the previous sprite stays in place but is drawn
						// fully transparent.
						unlockItemSprite.alpha = 0f;
					}
					//そうじゃなかった時
					else
					{
						unlockItemSprite.spriteName = fileName;
						unlockItemSprite.MakePixelPerfect();
					}
					
					//リストの番号のくくりでおいているリストを起動する
					if ( levelUnlockList[ i ].dispObject != null )
					{
						levelUnlockList[ i ].dispObject.SetActive( true );
					}
					
					break;
				}
			}
		}
		
		if ( unlockFlag )
		{
			levelUpUnlockWindow.openFlag = true;
			// The close callbacks are emptied only when an unlock entry matched; without a match,
			// the level-up window keeps them.
			levelUpWindow.closeFinishMethodList.Clear();
		}
	}
}
