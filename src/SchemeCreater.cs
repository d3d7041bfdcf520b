/*
 * Builds share links as plain strings: a mailto link, a KakaoTalk link, a LINE message link and a
 * web page link. Each static method escapes its own pieces and keeps no state. The Kakao and web
 * page builders pass their text through stringEncodeUTF8 first.
 */
using UnityEngine;
using System;
public class SchemeCreater : MonoBehaviour {
	
	public static string createMailUrl(string title , string body ){
		// Each '|' in body becomes a line break, because every piece is escaped and then followed
		// by an escaped CR LF. So "a|b" yields two lines plus a trailing break, and an empty body
		// yields a single break.
		string[] bodyAry = body.Split (new[]{ '|' });
		
		body= string.Empty;
		foreach (string str in bodyAry) {
			body = body + WWW.EscapeURL (str);
			body = body + WWW.EscapeURL ("\r\n");
		}
		return "mailto:?subject=" + WWW.EscapeURL (title) + "&body=" + body;
	}
	
	// message:シェアしたい文章（任意）url:シェアしたいアプリのURLや自分のサイトのURL（必須） appVer:バージョン（アレば）appId:個別アプリID（あれば）
	public static string createKakaoUrl( string message, string url ,string appVer,string appId){
		//韓国語対応
		message = System.Uri.EscapeDataString (stringEncodeUTF8 (message));
		// Only the message is escaped; url, appId and appVer are appended as given.
		return "kakaolink://sendurl?msg=" + message + "&url=" + url +"&appid=" + appId + "&appver=" + appVer;
	}
	
	//　直前のstringEncodeUTF8と組み合わせて使うことで韓国語を表示させます
	public static string stringEncodeUTF8(string str){
		System.Text.UTF8Encoding utf8Enc = new System.Text.UTF8Encoding ();
		byte[] data = utf8Enc.GetBytes( str );
		return utf8Enc.GetString( data );
	}

	// messageは任意の文言、getAppURLにはアプリのURLや紹介ページのURLを入れる。
	public static string createLineUrl( string message,string url,string appVer,string appId ){
		string feed = "\n";
		message = WWW.EscapeURL( message );
		url = WWW.EscapeURL( url );
		feed = WWW.EscapeURL( feed );
		return "http://line.naver.jp/R/msg/text/?"+message+feed+url;
	}

	//	openUrlにURLを入れるだけでOKです。
	public static string createJumpWebpage( string url ){
		url = stringEncodeUTF8( url );
		return url;
	}
}
