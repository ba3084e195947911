/*
 * Shows paged help images, one set per tab: statusIndex picks an entry of helpStatusList, and each
 * page is loaded by passing resourcesBytesLoader the tab's prefix for the current language plus
 * the page number. OpenHelp points the loader at endPanel and runs InitPaper, which loads the
 * current page, refreshes the page counter and arrow buttons, and recolours the tabs. NextPaper,
 * PrevPaper and ChangeHelp then move within a tab or between tabs. Each tab keeps its own page
 * number in its HelpStatus, and EndPaper stores a completion flag in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HelpManager : MonoBehaviour
{
	[ Serializable ]
	public class HelpStatus
	{
		public List<UISprite> tabSpriteList;
		public List<UILabel> tabLabelList;
		public string tabTextJp;
		public string tabTextEn;
		public string spriteNameJp = "help_jp_";
		public string spriteNameEn = "help_jp_";
		public int paperMax = 8;
		/// <summary>
		/// -1 marks a tab that has never been opened; InitPaper turns any value of 0 or less into
		/// page 1.
		/// </summary>
		public int paperNo = -1;
	}

	[ SerializeField ]
	private Color tabColorOn = Color.white;
	[ SerializeField ]
	private Color tabColorOff = Color.white;

	public int statusIndex;
	public List<HelpStatus> helpStatusList = new List<HelpStatus>();
	
	public ResourcesBytesLoader resourcesBytesLoader;
	
	public GameObject helpPaper;
	public UISprite prevPaperButton;
	public UISprite nextPaperButton;
	public UILabel pageIndexLabel;
	public UILabel endLabel;
	public GameObject endObject;
	public GameObject flagEndObject;
	public UIPanel endPanel;
	
	private string paperName;
	public string HelpFlagKey = "HelpFlagKey";
	
	/// <summary>
	/// Null when the list is empty or statusIndex is past its end; the derived properties below
	/// then fall back to empty names, 0 pages and page 0, and writes to PaperNo are dropped.
	/// </summary>
	private HelpStatus HelpStatusNow
	{
		get
		{
			if ( helpStatusList == null || 
				helpStatusList.Count <= 0 ||
				helpStatusList.Count <= statusIndex )
			{
				return null;
			}
			return helpStatusList[ statusIndex ];
		}
	}
	
	private string SpriteNameJp
	{
		get
		{
			return ( HelpStatusNow != null )?
				HelpStatusNow.spriteNameJp : string.Empty;
		}
	}

	private string SpriteNameEn
	{
		get
		{
			return ( HelpStatusNow != null )?
				HelpStatusNow.spriteNameEn : string.Empty;
		}
	}

	private int PaperMax
	{
		get
		{
			return ( HelpStatusNow != null )?
				HelpStatusNow.paperMax : 0;
		}
	}
	
	private int PaperNo
	{
		get
		{
			return ( HelpStatusNow != null )?
				HelpStatusNow.paperNo : 0;
		}

		set
		{
			if ( HelpStatusNow != null )
			{
				HelpStatusNow.paperNo = value;
			}
		}
	}
	
	public bool HelpFlag
	{
		get
		{
			return PlayerPrefs.GetInt( HelpFlagKey, 0 ) == 1;
		}
		// Only true is stored, so once the flag is set it cannot be cleared through this property.
		set
		{
			if ( value )
			{
				PlayerPrefs.SetInt( HelpFlagKey, 1 );
			}
		}
	}

	public void OpenHelp()
	{
		resourcesBytesLoader.uiPanel = endPanel;
		InitPaper();
		if ( endLabel ) 
		{
			endLabel.text = ( MainManager.instance.GetLanguageIsJapanese ( false ) )
				? "閉じる"
					: "Close";
		}
		if ( flagEndObject )
		{
			flagEndObject.SetActive( HelpFlag ) ;
		}
	}
	
	void InitPaper()
	{
		helpPaper.SetActive( true ) ;
		paperName = ( !MainManager.instance.GetLanguageIsJapanese ( false ) )
			? SpriteNameEn
				: SpriteNameJp;

		//ページ番号が未設定なら１ページ目にする
		if ( PaperNo <= 0 ) 
		{
			PaperNo = 1;
		}
		// With the default prefix, page 3 loads "help_jp_3".
		resourcesBytesLoader.Set ( paperName + PaperNo );
		SetPageIndex();
		//タブの色をセットするので、純粋に押したページ
		SetTabColor( statusIndex );
	}
	
	private void NextPaper()
	{
		PaperNo++;
		// Clamps at the last page: from page 8 of 8 the increment gives 9, which is set back to 8.
		if ( PaperNo >= PaperMax ) 
		{
			PaperNo = PaperMax;
		}
		
		SetPageIndex();
		resourcesBytesLoader.Set ( paperName + PaperNo );
	}
	
	private void PrevPaper()
	{
		PaperNo--;
		if ( PaperNo <= 1 ) 
		{
			PaperNo = 1;
		}
		
		SetPageIndex();
		resourcesBytesLoader.Set ( paperName + PaperNo );
	}

	void EndPaper()
	{
		HelpFlag = true;
		
		helpPaper.SetActive( false ) ;
	}
	
	private void SetPageIndex()
	{
		pageIndexLabel.text = PaperNo + "/" + PaperMax;
		if ( endObject ) 
		{
			// The end object shows only on the last page; at page 1 of 8 the counter reads "1/8",
			// the back arrow is hidden and the next arrow is shown.
			endObject.gameObject.SetActive( PaperNo == PaperMax );
		}
		
		prevPaperButton.gameObject.SetActive( PaperNo > 1 );
		nextPaperButton.gameObject.SetActive( PaperNo < PaperMax );
	}
	
	/// <summary>
	/// ヘルプステータスのインデックスをセットする　→　情報タブを変えるときに動く（現状）　→　変える用の別の関数も必要
	/// </summary>
	/// <param name='stringIndex'>
	/// 文字列で、ページ情報が入っています。
	/// </param>
	void ChangeHelp( string stringIndex )
	{
		int index = int.Parse ( stringIndex );
		// Reselecting the current tab does nothing and keeps its page; an index with no entry is
		// undone below, so statusIndex keeps pointing at an existing entry.
		if ( index == statusIndex ) 
		{
			return;
		}

		int prevStatusIndex = statusIndex;
		
		statusIndex = index;
		if ( HelpStatusNow == null ) 
		{
			statusIndex = prevStatusIndex;
		}
		else
		{
			InitPaper();
		}
	}

	/// <summary>
	/// タブの色をhelpStatusListから探して、セットする
	/// </summary>
	/// <param name='onIndex'>
	/// On index.
	/// </param>
	private void SetTabColor( int onIndex )
	{
		Color color;
		bool japaneseFlag = MainManager.instance.GetLanguageIsJapanese ( true );

		//リストの要素数分のループ
		for ( int i = 0, count = helpStatusList.Count; i < count; ++ i )
		{
			//リストの中に、リストが無かったら、処理を飛ばす
			if ( helpStatusList[ i ] == null )
			{
				continue;
			}
			
			//onIndexと同じだったら、色Onにする
			color = ( i != onIndex )? tabColorOff : tabColorOn;
			
			//リストの中にあるスプライトのリスト要素数分のループ
			for ( int j = 0, k = helpStatusList[ i ].tabSpriteList.Count; j < k; ++ j )
			{
				if ( helpStatusList[ i ].tabSpriteList[ j ] == null )
				{
					continue;
				}
				helpStatusList[ i ].tabSpriteList[ j ].color = color;
			}

			//リストの中にあるラベルのリスト要素数分のループ
			for ( int j = 0, k = helpStatusList[ i ].tabLabelList.Count; j < k; ++ j )
			{
				if ( helpStatusList[ i ].tabLabelList[ j ] == null )
				{
					continue;
				}
				helpStatusList[ i ].tabLabelList[ j ].color = color;
				helpStatusList[ i ].tabLabelList[ j ].text = ( !japaneseFlag )
					? helpStatusList[ i ].tabTextEn
						: helpStatusList[ i ].tabTextJp;
			}
		}
	}
}
