/*
 * Builds the story history log as NGUI BBCode strings from names, lines and choices. MakeLine goes
 * through MakeNameAndContent, which colors the parts, strips speed and title markers, and formats
 * either a named entry wrapped in looked-up opening and closing strings or an indented unnamed
 * line. The four-argument MakeContent instead returns the cleaned, decoded line alone. Colors use
 * [code]...[-] tags, and HistoryInit opens the log with the default color.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class csStoryHistoryConverter
{
	static string kKEY_WORDS_START = "ST000007";
	static string kKEY_WORDS_END = "ST000008";
	
	public static string kCODE_DEFAULT_TEXTCOLOR = "FFFFFF";
	static string kSTRING_BB_START = "[";
	static string kSTRING_BB_END = "]";
	static string kSTRING_EOBB = "[-]";
	
	static string kSTRING_SPACE = "　";
	
	static string kSTRING_SPEED_START = "@:";
	static string kSTRING_SPEED_END = "@";
	
	public static string HistoryInit()
	{
		string str = string.Empty;
		// 定義されたデフォルトのテキストカラーを適用
		str += BBColorCode(kCODE_DEFAULT_TEXTCOLOR);
		return str;
	}
	
	public static string HistoryFooter()
	{
		string str = string.Empty;
		str += "\n";
		return str;
	}

	public static string DecodeHistory(string str)
	{
		return C.GM().StrMgr.StoryFont.decodeFont(str);
	}

	static string MakeNameContent(string name, string content)
	{
		string str = string.Empty;
		
		// 名前＆会話内容を入れて返却

		str = str + "\n" + name + "\n ";
		
		str += csGameManager.GetString(kKEY_WORDS_START);
		
		str += content
			.Replace("\n", string.Empty)
			.Replace(kSTRING_SPACE, string.Empty);
		
		// //前につけるのはちょっと余分だから
		str = str.Replace("@b:@", "[b]");
		str = str.Replace("@/b:@", "[/b]");
		
		str += csGameManager.GetString(kKEY_WORDS_END);

		return str;
	}
	
	static string MakeContent(string content)
	{
		string str = string.Empty;
		
		// セリフの会話内容を入れて返却
		
		str += "\n";
		
		// Replace binds to content only, so the leading full-width space that indents the line
		// survives.
		str = str + kSTRING_SPACE + content
			.Replace("\n", string.Empty)
			.Replace(kSTRING_SPACE, string.Empty);
			
			
		// //前につけるのはちょっと余分だから
		str = str.Replace("@b:@", "[b]");
		str = str.Replace("@/b:@", "[/b]");
			
		str += "\n";
		
		return str;
	}
	
	public static string MakeName(string name, string colorCode, csStoryHistoryPopup.ColorTypes colorType)
	{
		if (string.IsNullOrEmpty(name)) {
			
		} else {
			// USERNAME1 becomes the last name and USERNAME2 the first name. An empty or null name
			// is returned as it is.
			name = name.Replace("USERNAME1", C.GM().GameInfo.UserInfo.LastName);
			name = name.Replace("USERNAME2", C.GM().GameInfo.UserInfo.FirstName);
		
			if (colorType == csStoryHistoryPopup.ColorTypes.Name ||
			    colorType == csStoryHistoryPopup.ColorTypes.NameAndContent)
			{
				name = AddBBColorCode(name, colorCode);
			}
		}
		
		return name;
	}
	
	public static string MakeContent(string animationStr, string content, string colorCode, csStoryHistoryPopup.ColorTypes colorType)
	{
		// animationがmovieの場合無視する
		if (!string.IsNullOrEmpty(animationStr) && animationStr.Equals("movie"))
		{
			return string.Empty;
		}
		
		if (string.IsNullOrEmpty(content)) {
			
		} else {
			// ヒストリーは文字のみ。テキストカラーのみ反映。
			if (colorType == csStoryHistoryPopup.ColorTypes.Content ||
			    colorType == csStoryHistoryPopup.ColorTypes.NameAndContent)
			{
				content = AddBBColorCode(content, colorCode);
			}
		}

		//文字中にスピード指示が入っているタグは弾く
		//現状再生はされないけど文字列に入ってきちゃう
		content = RemoveSpeedCode(content);
		//ストーリーポップアップにアニメーションが指示されたと同時にコンテンツが表示されてしまうです応対
		content = RemoveAnotherModeCode(content);
		
		// タグを置き換えて返す。
		content = DecodeHistory(content);
		
		return content;
	}
	
	public static string MakeNameAndContent(string name, string content, string colorCode, csStoryHistoryPopup.ColorTypes colorType)
	{
		string str = string.Empty;

		if (string.IsNullOrEmpty(name) &&
		    string.IsNullOrEmpty(content)) {
			
		} else {
			// AddBBColorCode leaves an empty name empty, so the empty-name check below still
			// routes unnamed lines to MakeContent.
			if (colorType == csStoryHistoryPopup.ColorTypes.Name)
			{
				name = AddBBColorCode(name, colorCode);
			}
			else if (colorType == csStoryHistoryPopup.ColorTypes.Content)
			{
				content = AddBBColorCode(content, colorCode);
			}
			else if (colorType == csStoryHistoryPopup.ColorTypes.NameAndContent)
			{
				name = AddBBColorCode(name, colorCode);
				content = AddBBColorCode(content, colorCode);
			}
			
			//文字中にスピード指示が入っているタグは弾く
			//現状再生はされないけど文字列に入ってきちゃう
			content = RemoveSpeedCode(content);
			//ストーリーポップアップにアニメーションが指示されたと同時にコンテンツが表示されてしまうです応対
			content = RemoveAnotherModeCode(content);
	
			// 名前が空か、名前なしのセリフで、1コンテンツ改行
			if (string.IsNullOrEmpty(name)) {
				//改行が多かったのでMakeLineから一部だけもってきた
				str += MakeContent(content);
			} else {
				// Neither branch runs DecodeHistory, unlike the four-argument MakeContent.
				str += MakeNameContent(name, content);
			}
		}
		
		return str;
	}
	
	public static string MakeLine(string name, string content, string colorCode, csStoryHistoryPopup.ColorTypes colorType)
	{
		string str = string.Empty;
		
		// Name and Content != null or Empty?
		if (string.IsNullOrEmpty(name) &&
			string.IsNullOrEmpty(content)) {
			// case 	P1 "シナリオ"
			//				 "シナリオ"
			str += "\n";
		} else {
			// Both parts empty gives a lone newline. Otherwise the entry gets one more newline, so
			// an unnamed line, which MakeContent already ends with a newline, is followed by a
			// blank line.
			str = MakeNameAndContent(name, content, colorCode, colorType);
			str += "\n";
		}

		return str;
	}
	
	/**
	 * 選択肢の抜粋
	 */
	public static string MakeSelectLine(SelectData selectedData)
	{
		// Example: choice text Yes gives a newline, then '>> Yes', then a blank line.
		return "\n>> " + selectedData.text + "\n\n";
	}
	
	//文字中にスピード指示が入っているタグは弾く
	//現状再生はされないけど文字列に入ってきちゃう
	public static string RemoveSpeedCode(string str)
	{
		int speedStart;
		// Removes each span from @: through the next @. Example: 'a@:5@b@:3@c' loses '@:5@' at
		// index 1 and then '@:3@' at index 2, leaving 'abc'. An @: with no closing @ ends the
		// loop, so it and everything after it stay in place.
		while(0 <= (speedStart = str.IndexOf(kSTRING_SPEED_START)))
		{
			//スピード指定より後で終了記号が出ない場合は特に削り取る文字列はない
			int speedEnd = str.IndexOf(kSTRING_SPEED_END, (speedStart + kSTRING_SPEED_START.Length));
			if(0 <= speedEnd)
			{
				//終了文字が見つかったらindexとその文字数の合計を取って削除
				str = str.Remove(speedStart, (speedEnd - speedStart + kSTRING_SPEED_END.Length));
			}
			else
			{
				break;
			}
		}
		return str;
	}
	
	//ストーリーポップアップにアニメーションが指示されたと同時にコンテンツが表示されてしまうです応対
	public static string RemoveAnotherModeCode(string str)
	{
		{
			int titleStart;
			// Only the first @title: marker is deleted, and only the marker itself:
			// '@title:Chapter' becomes 'Chapter'.
			if(0 <= (titleStart = str.IndexOf("@title:")))
			{
				str = str.Remove(titleStart, "@title:".Length);
			}
		}
		return str;
	}
	
	static string BBColorCode(string colorCode)
	{
		return kSTRING_BB_START + colorCode + kSTRING_BB_END;
	}

	static string AddBBColorCode(string str, string colorCode)
	{
		// 文字列 or カラーコードがnull or empty??
		if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(colorCode))
		{
			return str;
		}
		
		// Example: 'Hi' with 'FF0000' gives '[FF0000]Hi[-]'.
		return BBColorCode(colorCode) + str + kSTRING_EOBB;
	}
}
