/*
 * Test screen for Base64 file storage. SAVE reads import.txt from the documents folder and writes
 * its UTF-8 bytes to test.txt as Base64. LOAD decodes test.txt back into text, and LOAD2 decodes
 * cs.ztx the same way.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;

public class csTestTextFileEncode : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
		
	void OnGUI () {

		
		if(GUI.Button(new Rect(0,0,100,100),"SAVE"))
		{
			string path = ResourcesLoadFromLocal.pathForDocumentsFile( "import.txt" );	
			string result = File.ReadAllText(path); // テキストファイルの内容を文字列型で返す
 
			Debug.Log( result );
			SaveLastScenario( result );
		}
		
		if(GUI.Button(new Rect(0,100,100,100),"LOAD"))
		{
			Debug.Log( LoadLastScenario() );
		}
		if(GUI.Button(new Rect(0,200,100,100),"LOAD2"))
		{
			Debug.Log( dddd () );
		}

	}

	string LoadLastScenario() {
		string path	= ResourcesLoadFromLocal.pathForDocumentsFile( "test.txt" );	
		// A missing file returns null, so the button logs null.
		if (File.Exists(path)) {
			string s = File.ReadAllText(path);
			
			// The file must hold valid Base64 text. The decoded bytes are read back as UTF-8 to
			// match the way SaveLastScenario encodes them.
			byte[] data	= System.Convert.FromBase64String( s );
			s			= System.Text.Encoding.UTF8.GetString( data );
			
			return s;
		}
		return null;
	}
	
	void SaveLastScenario(string text) {
		// Null or empty text writes nothing and leaves any earlier test.txt in place.
		if (!string.IsNullOrEmpty(text)) {
			string path 			= ResourcesLoadFromLocal.pathForDocumentsFile( "test.txt" );	
			byte[] data				= System.Text.Encoding.UTF8.GetBytes( text );
			text					= System.Convert.ToBase64String( data );
			try {
				File.WriteAllText(path, text);
			} catch (Exception e) {
				// A write failure is passed to GameHandler.exceptionQuitFromFileIO instead of
				// being thrown from OnGUI.
				GameHandler.exceptionQuitFromFileIO(e);
			}
		}
	}


	string dddd() {
		string path	= ResourcesLoadFromLocal.pathForDocumentsFile( "cs.ztx" );	
		if (File.Exists(path)) {
			string s = File.ReadAllText(path);
			
			byte[] data	= System.Convert.FromBase64String( s );
			s			= System.Text.Encoding.UTF8.GetString( data );
			Debug.Log("SSS1");
			
			return s;
		}
		return null;
	}
}
