/*
 * Static helpers that store strings as files under the documents path in an encoded form. Each
 * encoded byte has the matching character of ZMG_HEADER added, repeating the key along the data,
 * and the result is saved as Base64 text. writeFile applies this, readFile reverses it, and
 * deleteFile removes the file.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

/**
 * ファイル操作マネージャークラス
 * <pre>
 * ファイルの読み込み、出力、暗号化、暗号化解除を行うクラスです。<br>
 * </pre>
 * @version 1.0
 */
public class csFileManager
{
	private const string ZMG_HEADER = "ENCRYPTION_KEY_PLACEHOLDER";

	/**
	 * ファイルを書き込みます
	 * 
	 * @param path
	 * @param str
	 * @param encoding
	 */
// Write jsonStr to file
	public static void writeFile (string path, string str, Encoding encoding)
	{
		var filePath = ResourcesLoadFromLocal.pathForDocumentsFile (path);
		string encripted = EncriptString (str, encoding);
		try {
			// Write failures go to GameHandler.exceptionQuitFromFileIO instead of propagating.
			File.WriteAllText (filePath, encripted, encoding);
		} catch (Exception e) {
			GameHandler.exceptionQuitFromFileIO (e);
		}
	}
	
	public static void writeFile (string path, string str)
	{
		writeFile (path, str, Encoding.UTF8);
	}

	/**
	 * ファイルを読み込み、文字列を返します
	 * 
	 * @param path	ファイルパス。ファイルパスの先頭が"/"の場合はアブソリュートパス
	 * @param encoding 文字エンコード (utf-8, shift-jis)　
	 * @return 読み込んだファイルの文字列
	 */
// Read jsonStr from file
	public static string readFile (string path, Encoding encoding)
	{
		var filePath = ResourcesLoadFromLocal.pathForDocumentsFile (path);
		// A missing file returns null rather than an empty string, so callers must handle null.
		if (File.Exists (filePath)) {
			string readText = File.ReadAllText (filePath);
			readText = DecriptString (readText);
			return readText;
		} else {
			return null;
		}
	}

	public static string readFile (string path)
	{
		return readFile (path, Encoding.UTF8);
	}


	/**
	 * ファイルを削除します
	 * 
	 * @param path	ファイルパス。ファイルパスの先頭が"/"はアブソリュートパスを表す。"assets/file/a.txt"
	 * @return	削除に成功した場合は true を返す
	 */
// Delete a file
	public static bool deleteFile (string path)
	{
		var filePath = ResourcesLoadFromLocal.pathForDocumentsFile (path);
		// Returns false when there was nothing to delete.
		if (File.Exists (filePath)) {
			File.Delete (filePath);
			return true;
		} else {
			return false;
		}
	}

	public string Enc (string data)
	{
		data = EncriptString (data);

		return data;
	}

	/// <summary>
	/// 文字列の復号化を行います
	/// </summary>
	/// <param name="data">復号化する文字列</param>
	public static string DecriptString (string data)
	{
		// Null or empty input returns empty, matching EncriptString's output for empty input.
		if (string.IsNullOrEmpty (data)) {
			return string.Empty;
		}
		// Stays a single space if Base64 parsing throws, since the error is only logged.
		char[] cs = new char[]{' '};
		try {
			byte[] bs = Convert.FromBase64String (data);
		
			cs = new char[bs.Length];
			for (int i = 0; i < bs.Length; i++) {
				byte src = bs [i];
				// Uses the same byte-index key selection as EncriptString, so the subtraction
				// undoes the addition.
				byte key = (byte)ZMG_HEADER [i % ZMG_HEADER.Length];
				// Each decoded byte becomes one char.
				cs [i] = (char)(src - key);
			}
		} catch (Exception e) {
			MyDebug.Log (e.Message);
		}
		
		return new string (cs);
	}


	/// <summary>
	/// 文字列の暗号化を行います
	/// </summary>
	/// <param name="data">暗号化する文字列</param>
	/// <param name="encoding">文字列のエンコード方式</param>
	public static string EncriptString (string data, Encoding encoding)
	{
		if (data == null || data.Equals (string.Empty)) {
			return string.Empty;
		}

		int byteCount = encoding.GetByteCount (data);
		byte[] bytes = encoding.GetBytes (data);
		byte[] cbs = new byte[byteCount];

		for (int i = 0; i < byteCount; i++) {
			byte src = bytes [i];
			byte key = (byte)ZMG_HEADER [i % ZMG_HEADER.Length];
			// The sum is cast back to a byte, dropping any carry above 255.
			cbs [i] = (byte)(src + key);
		}

		return Convert.ToBase64String (cbs);
	}

	/// <summary>
	/// 文字列の暗号化を行います。エンコードはUTF8
	/// </summary>
	/// <param name="data">暗号化する文字列</param>
	public static string EncriptString (string data)
	{
			
		return EncriptString (data, Encoding.UTF8);
	}
}
