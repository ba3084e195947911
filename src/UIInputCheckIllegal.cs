/*
 * Removes '&' and '_' from text input. CheckIllegal reads the value of the UIInput currently
 * raising an event, filters it with CheckIllegalReflect and writes the result back to that input.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Uiの入力を制限監査.
/// </summary>
public class UIInputCheckIllegal : MonoBehaviour
{
	/// <summary>
	/// 制限する文字リスト.
	/// </summary>
	private static readonly List<char> IllegalList = new List<char>()
	{
		'&',
		'_',
	};

	/// <summary>
	/// UIinput対応.
	/// </summary>
	public void CheckIllegal()
	{
		string text = UIInput.current.value;
		
		UIInputCheckIllegal.CheckIllegalReflect(ref text);
		
		UIInput.current.value = text;
	}

	/// <summary>
	/// 禁止文字を取り除く処理.
	/// </summary>
	/// <returns>反映した文字列.</returns>
	/// <param name="text">ユーザーが入力した文字.</param>
	public static string CheckIllegalReflect(ref string text)
	{
		// テキストがない場合
		if( string.IsNullOrEmpty(text) == true )
		{
			// For null or empty input the return value is empty, but the ref argument is left as
			// it was, so a null stays null.
			return string.Empty;
		}

		// 新しい文字列
		string newString = string.Empty;
		bool isIllegal = false;
	
		// Each character is kept only if it matches no entry in IllegalList, e.g. "a_b&c" becomes
		// "abc"; the result is both assigned to the ref argument and returned.
		for( int i = 0, max1 = text.Length; i < max1; i++ )
		{
			isIllegal = false;

			for( int id = 0, max2 = UIInputCheckIllegal.IllegalList.Count; id < max2; id++ )
			{
				// テキストに禁止文字が含まれていた場合
				if( text[i] == UIInputCheckIllegal.IllegalList[id] )
				{
					isIllegal = true;
					break;
				}
			}
			
			if( isIllegal == true )
			{
				continue;
			}
			
			// 新しく反映していく
			newString += text[i];
		}

		text = newString;
		return text;
	}
}
