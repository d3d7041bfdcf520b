/*
 * Tracks one downloadable resource archive as a component on its own GameObject, from its metadata
 * through download, extraction and logging. Init(JSONObject) fills id, name, version and size from
 * the server list, and GetDownloadInfo later adds the URL and the zip file name, kept in comment.
 * Init(string) instead restores all of these from a Resource.log line written by SaveString.
 * StartDownload saves the fetched bytes under the documents folder and moves status to
 * AwaitingUnzip. StartUnzip then extracts each entry, appends this resource's log line, deletes
 * the zip and sets WaitOther, while callers poll Status and Progress and may subscribe to the two
 * unzip events.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// リソースファイル
/// </summary>
public class ResourceFile : MonoBehaviour
{
	// ===========================================================
	// Constants
	// ===========================================================
	public delegate void OnStartUnzip();
	public delegate void OnFinishUnzip();
	/// <summary>
	/// Declared in pipeline order because the manager compares values with &lt; and &gt;: Unknown
	/// and OutOfDate come before a download, Downloading through WaitOther mean work in progress,
	/// UpToDate means done, and Error404 ranks above UpToDate.
	/// </summary>
	public enum ResourceStatus : int
	{
		Unknown = 0,
		OutOfDate,
		Waiting,
		Downloading,
		AwaitingUnzip,
		Unzipping,
		WaitOther,
		UpToDate,
		Error404,
	}
	
	public const string kResourceLogFileNameStr = "Resource.log";
	private const string kLastVersionStr = "last_version";
	private const string kLastResourceStr = "lastResource";
	public const string kLastVersionCountStr = "last_version_cnt";
	public const string kLastResourceCountStr = "lastResourceCount";

	// ===========================================================
	// Fields
	// ===========================================================
	// serialize
	[SerializeField] private int			res_id;			//リソースID
	[SerializeField] private string 		res_name;		//リソース名
	[SerializeField] private int			res_version;	//リ ソースバージョン
	[SerializeField] private string 		file_url;		//ファイルのURL
	[SerializeField] private int			file_size;		//ファイルサイズ(MB)
	/// <summary>
	/// Holds the zip file name from the server; it names both the file saved under the documents
	/// folder and the file removed after unzipping.
	/// </summary>
	[SerializeField] private string 		comment;		//コメント(再DLで使用する)

	[SerializeField] private ResourceStatus	status;

	/// <summary>
	/// Kept so Progress can report the running request; it stays null until the first
	/// StartDownload.
	/// </summary>
	private WWW						www;
	private ZipInputStream			s;
	/// <summary>
	/// Held as a field so OnDestroy can close a file that is still being written when the object is
	/// destroyed mid-extraction.
	/// </summary>
	private FileStream 				streamWriter;

	/// <summary>
	/// Sets the ev start unzip.
	/// </summary>
	/// <value>The ev start unzip.</value>
	public event OnStartUnzip				evStartUnzip;		//!< 展開開始通知用イベント
	/// <summary>
	/// Sets the ev finish unzip.
	/// </summary>
	/// <value>The ev finish unzip.</value>
	public event OnFinishUnzip				evFinishUnzip;		//!< 展開完了通知用イベント

	/// <summary>
	/// Lets the manager attach its handlers only once, since it checks every file on every frame.
	/// </summary>
	public bool	isEvStartUnzipNull()
	{
		return (evStartUnzip == null)? true : false;
	}

	public bool	isEvFinishUnzipNull()
	{
		return (evFinishUnzip == null)? true : false;
	}

	/// <summary>
	/// Gets the res_version.
	/// </summary>
	/// <value>The res_version.</value>
	public int	Res_version
	{
		get{
			return res_version;
		}
	}

	/// <summary>
	/// Gets the name of the res.
	/// </summary>
	/// <value>The name of the res.</value>
	public string	Res_name
	{
		get{
			return res_name;
		}
	}

	/// <summary>
	/// Gets or sets the status.
	/// </summary>
	/// <value>The status.</value>
	public ResourceStatus Status
	{
		get{
			return status;
		}
		set{
			status = value;
		}
	}

	/// <summary>
	/// Gets the size of the file.
	/// </summary>
	/// <value>The size of the file.</value>
	public int FileSize
	{
		get
		{
			return file_size;
		}
	}

	// ===========================================================
	// Public Methods 
	// ===========================================================
	/// <summary>
	/// サーバー用のリソース情報ファイルから情報を得る
	/// </summary>
	/// <param name="jso">Jso.</param>
	/// <param name="index">Index.</param>
	public void Init(JSONObject jso,int index,bool download)
	{
		//最終リソースロード
		res_id = jsoUtil.jsoIntRead(jso, "res_data", kLastVersionStr, index, "res_id");
		res_name = jsoUtil.jsoStringRead(jso, "res_data", kLastVersionStr, index, "res_name");
		res_version = jsoUtil.jsoIntRead(jso, "res_data", kLastVersionStr, index, "last_res_version");
		file_size = jsoUtil.jsoIntRead(jso, "res_data", kLastVersionStr, index, "file_size");

		// URL and zip name are not part of the version list; GetDownloadInfo fills them later for
		// out-of-date files.
		file_url = string.Empty;
		comment = string.Empty;
		
		//GameObject名に自分のリソース名を設定
		this.gameObject.name = res_name;

		// Keeps the highest res_id seen in PlayerPrefs as a string: with "12" stored, id 15
		// replaces it and id 10 leaves it unchanged.
		if(PlayerPrefs.HasKey("kuserkeyresid"))
		{
			string a = PlayerPrefs.GetString("kuserkeyresid");
			int rId = csAssistFunc.ToInt(a);
			if(res_id > rId)
			{
				PlayerPrefs.SetString("kuserkeyresid",res_id.ToString());
				PlayerPrefs.Save();
			}
		}
		else
		{
			PlayerPrefs.SetString("kuserkeyresid",res_id.ToString());
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// セーブ済のリソース情報ファイルから情報を得る
	/// </summary>
	/// <param name="resourceLogFileEntry">Resource log file entry.</param>
	public void	Init ( string resourceLogFileEntry )
	{
		//セーブ済のリストロード
		string[] resourceInfo = resourceLogFileEntry.Split(';');

		// Expects the layout SaveString writes, id;name;version;url;size;comment, with integers in
		// fields 0, 2 and 4 and at least six fields.
		res_id = int.Parse(resourceInfo[0]);
		res_name = resourceInfo[1];
		res_version = int.Parse(resourceInfo[2]);
		file_url = resourceInfo[3];
		file_size = int.Parse(resourceInfo[4]);

		// コメントが複数存在する場合
		int i = 5;
		comment = string.Empty;
		// Fields past index 4 are joined back with ';' so a comment containing ';' survives the
		// round trip: "3;bg;7;u;20;a;b" gives comment "a;b". With exactly six fields the loop is
		// skipped and field 5 is the whole comment.
		for(; i < resourceInfo.Length - 1; i++ )
		{
			comment += resourceInfo[i] + ';';
		}
		comment += resourceInfo[i];

		//GameObject名に自分のリソース名を設定
		this.gameObject.name = res_name;
	}
	
	/// <summary>
	/// ダウンロード進捗状況(%)
	/// </summary>
	public float Progress()
	{
		if(www == null)
			return 0.0f;
		
		if( !string.IsNullOrEmpty(www.error) )
		{
			// この場合progressを-1にしているとエラーが起こる可能性があるのでできるだけゼロにしている
			return 0.001f;
		}
		return www.progress;
	}

	/// <summary>
	/// Finishes the download size.
	/// </summary>
	/// <returns>The download size.</returns>
	public float FinishDownloadSize()
	{
		// Scales the size by the fraction done, in the same unit as file_size: 40 at progress 0.25
		// gives 10.
		return ((float)file_size) * Progress();
	}

	/// <summary>
	/// リソースセーブ情報を保存用の文字列で出力する
	/// </summary>
	public string SaveString()
	{
		// Writes the exact field order Init(string) parses back; comment goes last so any ';'
		// inside it lands in the trailing fields that Init rejoins.
		string result = 
			res_id.ToString() + ';' +
				res_name + ';' +
					res_version + ';' +
						file_url + ';' +
							file_size + ';' +
								comment;
		return result;
	}

	/// <summary>
	/// Gets the download info.
	/// </summary>
	/// <param name="jso">Jso.</param>
	/// <param name="res_name">Res_name.</param>
	public void GetDownloadInfo(JSONObject jso, string res_name)
	{
		// Finds the index of this name among the lastResource entries, then reads the URL and zip
		// name from that same index.
		int iDownloadCnt = jsoUtil.jsoIntRead(jso,"res_data",kLastResourceCountStr);

		int n = 0;
		for(; n < iDownloadCnt; n++)
		{
			string lastResource = jsoUtil.jsoStringRead(jso, "res_data", kLastResourceStr, n, "res_name");
			if (res_name == lastResource) 
			{
				break;
			}
		}

		file_url	= jsoUtil.jsoStringRead(jso, "res_data", kLastResourceStr, n, "file_url");
		comment		= jsoUtil.jsoStringRead(jso, "res_data", kLastResourceStr, n, "comment");
	}


	/// <summary>
	/// ダウンロード開始
	/// </summary>
	public void	StartDownload()
	{
		// Download sets Downloading before its first yield, so the status has already changed when
		// this call returns.
		StartCoroutine( Download() );
	}

	/// <summary>
	/// 展開開始
	/// </summary>
	public void	StartUnzip()
	{
		// Set before the coroutine starts so the manager's checks later in the same pass see
		// Unzipping rather than AwaitingUnzip.
		status = ResourceStatus.Unzipping;
		StartCoroutine( Unzip() );
	}

	void	OnDestroy()
	{
		// Stopping coroutines first keeps Unzip from writing through a stream after it is closed
		// below.
		StopAllCoroutines();
		if( streamWriter != null )
		{
			streamWriter.Close();
			streamWriter.Dispose();
		}
		if( s != null )
		{
			s.Close();
			s.Dispose();
		}
	}

	// ===========================================================
	// Private Methods 
	// ===========================================================
	/// <summary>
	/// Download the specified www.
	/// </summary>
	/// <param name="www">W.</param>
	private void save(WWW www)
	{
		// Only a null error saves. An error containing "404" marks Error404, and any other error
		// leaves status at Downloading, which the manager can restart.
		if(www.error == null)
		{
			string saveFileName = ResourcesLoadFromLocal.pathForDocumentsFile(comment);
			
			// Creates the documents folder itself, the path for an empty name, before the file is
			// opened.
			if(!Directory.Exists(ResourcesLoadFromLocal.pathForDocumentsFile(string.Empty))) 
				Directory.CreateDirectory(ResourcesLoadFromLocal.pathForDocumentsFile(string.Empty));  
			try
			{
				FileStream writeFile = File.Open(saveFileName, FileMode.Create, FileAccess.Write);
				BinaryWriter reader = new BinaryWriter(writeFile);
				reader.Write(www.bytes);
				reader.Close();
				writeFile.Close();
				writeFile.Dispose();
				// AwaitingUnzip is the signal the manager waits for before calling StartUnzip.
				status = ResourceStatus.AwaitingUnzip;
			}
			catch (System.Exception ex)
			{
				GameHandler.exceptionQuitFromFileIO(ex);
			}
		}
		else if( www.error.Contains("404") )
		{
			status = ResourceStatus.Error404;			
		}
	}

	/// <summary>
	/// Downloads this instance.
	/// </summary>
	IEnumerator Download()
	{
		if( C.IsArchiveDebugLog ) MyDebug.Log(res_name + " dl started");
		status = ResourceStatus.Downloading;
		www = new WWW(file_url);

		// Suspends until the request finishes, with or without an error.
		yield return www;

		save(www);
		
		if( C.IsArchiveDebugLog ) MyDebug.Log(res_name + " saved");
	}

	/// <summary>
	/// Unzips this instance.
	/// </summary>
	IEnumerator Unzip()
	{
		// Raised before any file I/O so listeners can time the whole extraction.
		if( evStartUnzip != null ) evStartUnzip();
		if( C.IsArchiveDebugLog ) MyDebug.Log(res_name + " unzip started");

		//解凍処理
		//zip格納ファイル名
		string filename = comment;
		//解凍先ファイル名
		string filepath = ResourcesLoadFromLocal.pathForDocumentsFile(filename);
		
		if( C.IsArchiveDebugLog )
		{
			MyDebug.Log(filename);
			MyDebug.Log(filepath);
		}

		// Opens the zip that save wrote under the same comment-based name.
		ZipInputStream s = new ZipInputStream(File.OpenRead(filepath));
		using (s)
		{
			ZipEntry theEntry = new ZipEntry(filename);
			// Each pass handles one entry: a directory-only entry just creates folders, and a file
			// entry is copied into the documents folder at its archive path.
			while ((theEntry = s.GetNextEntry()) != null)
			{
				//画像ロード処理が何フレームも掛かるので、
				//その間はコルーチンを抜ける
				yield return 0;

				// The yield sits above the try because C# forbids yield return inside a try block
				// that has a catch clause.
				try
				{
					//展開先がドキュメントフォルダの外になるエントリは書き出さない
					if(!isInsideDocumentsFolder(ResourcesLoadFromLocal.pathForDocumentsFile(theEntry.Name)))
					{
						continue;
					}
					// Creates the entry's parent folders; for a directory entry such as "BG/" this
					// is the only work done.
					string directoryName = Path.GetDirectoryName(ResourcesLoadFromLocal.pathForDocumentsFile(theEntry.Name));
					if(directoryName.Length > 0)
					{
						Directory.CreateDirectory(directoryName);
					}
					if(Path.GetFileName(theEntry.Name) != string.Empty)
					{
						//overwriteしたファイルを置き換える
						string _copyFileName = Path.GetFileName(theEntry.Name);
						string writeFilePath = ResourcesLoadFromLocal.pathForDocumentsFile(theEntry.Name);
						//抜き出したファイルをデータから書き込む
						streamWriter = File.Create(writeFilePath);
						using (streamWriter)
						{
							int size = 2048;
							byte[] fdata = new byte[1024];
							// Copies in 1024-byte chunks until Read returns 0 at the end of the
							// current entry.
							while ((size =s.Read(fdata,0, fdata.Length)) > 0)
							{
								streamWriter.Write(fdata,0, size);
							}
							
							fdata = null;
							streamWriter.Close();
							streamWriter.Dispose();
							// Cleared so OnDestroy only closes a writer that is still open.
							streamWriter = null;

							//抜き出したファイルがCHAR/EF/BGだった場合、ローカルパックの抜き出したファイルに.verが
							//存在しなかったらverファイルを自動作成する
							if(theEntry.Name.IndexOf("CHAR") >= 0 
								|| theEntry.Name.IndexOf("EF") >= 0
								|| theEntry.Name.IndexOf("BG") >= 0)
							{
								// For names containing CHAR, EF or BG, writes "name,1" beside the
								// file only when no .ver file exists, so an existing version file
								// is kept.
								string verFilePath = writeFilePath + ".ver";
								if(!File.Exists(verFilePath))
								{
									File.WriteAllText(verFilePath, _copyFileName + "," + 1);
								}
							}
						}
					}
				}
				catch (System.Exception ex)
				{
					GameHandler.exceptionQuitFromFileIO(ex);
				}
			}
		
			//リソースファイル毎にZIPファイルクローズ
			s.Close();
			s.Dispose();
			s = null;
		}

		//解凍処理が終わったら追加リソースファイルリストへの非圧縮ファイルリスト名の保存処理
		saveAddResourceListToLogFile();

		// WaitOther rather than UpToDate: the manager counts it as done only once no file is still
		// downloading or unzipping.
		status = ResourceStatus.WaitOther;
		if( C.IsArchiveDebugLog ) MyDebug.Log(res_name + " unzipped");
		//一時ZIPファイルを削除する
		removeFile();
		
		// Raised last, after the log line is written and the zip removed.
		if( evFinishUnzip != null ) evFinishUnzip();
	}

	/// <summary>
	/// パスがドキュメントフォルダ内を指しているかを返す
	/// </summary>
	private static bool isInsideDocumentsFolder(string path)
	{
		// An empty documents path falls back to the current directory.
		string basePath = ResourcesLoadFromLocal.pathForDocumentsFile(string.Empty);
		// The added trailing separator stops a sibling such as "/docs2/a" from matching base
		// "/docs"; an entry "../x" resolves to "/x" and fails the check.
		string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath)
			.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		string targetFull = Path.GetFullPath(path);
		// Ordinal comparison, so a path differing only in letter case counts as outside.
		return targetFull.StartsWith(baseFull, System.StringComparison.Ordinal);
	}

	/// <summary>
	/// 追加リソースファイルリストへの非圧縮ファイルリスト名の保存処理
	/// </summary>
	private void saveAddResourceListToLogFile()
	{
		StreamWriter sr = null;
		//Resource.logファイルに追記する
		string LogFilePath = ResourcesLoadFromLocal.pathForDocumentsFile(kResourceLogFileNameStr);
		
		try
		{
			// append
			sr = new StreamWriter(LogFilePath,true);
			
			// Appends one SaveString line per extracted archive, so a later run's log read can
			// restore this resource even before the manager rewrites the whole log.
			sr.WriteLine(SaveString());
			
		}
		finally
		{
			if(sr != null)
			{
				sr.Close();
				sr.Dispose();
			}
		}
	}

	/// <summary>
	/// ダウンロードしたzipファイルを削除する
	/// </summary>
	private void	removeFile()
	{
		// Same comment-based path that save wrote to, so the downloaded zip is removed once
		// extraction ends.
		string zipFilePathName = ResourcesLoadFromLocal.pathForDocumentsFile(comment);
		
		csAssistFunc.DeleteFile(zipFilePathName);
	}
}
