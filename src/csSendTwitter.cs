/*
 * Opens a tweet intent whose text is the message, a newline and the URL, escaped together as one
 * value.
 */
using UnityEngine;

public class csSendTwitter : MonoBehaviour {
	
	private static void SendTweet( string url, string message ){
		// メッセージ本文と各ストアのURLを設定
		string text = message + "\n" + url;
		
		// TwitterにリンクさせosやかURLを含んだ本文のパスと組み合わせてつぶやくとこURLを作成
		string tweetUrl="https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text);
		
		// ブラウザで起動、同時にアプリも起動されます。
		Application.OpenURL (tweetUrl);
	}
}
