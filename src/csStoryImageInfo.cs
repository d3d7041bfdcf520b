/*
 * Holds one story image's URL, path, filename, version and extension, all fixed by the
 * constructor, which also picks an OS folder name from the running platform; the properties only
 * read these back.
 */
using UnityEngine;

public class csStoryImageInfo {

	private	int		_version;
	private	string	_url = string.Empty;
	private	string	_filename = string.Empty;
	private	string	_path = string.Empty;
	private	string	_osPath = string.Empty;
	private	string	_ex = string.Empty;
	
	public csStoryImageInfo(string url, string path, string filename, int version, string ex) {
		_url = url;
		_path = path;
		_filename = filename;
		_version = version;
		// Any platform other than Android, including the editor, gets "iOS/".
		_osPath = (Application.platform == RuntimePlatform.Android) ? "Android/" : "iOS/";
		_ex = ex;
	}
	
	public string Filename {
		get{ return _filename; }
	}

	public string FilenameWithEx {
		// For example, "a" with ".png" gives "a.png".
		get{ return _filename + _ex; }
	}
	
	public string OsPath {
		get{ return _osPath; }
	}
	
	public string Path {
		get{ return _path; }
	}
	
	public string Url {
		get{ return _url; }
	}
	
	public int Version {
		get{ return _version; }
	}

	public string Ex {
		get{ return _ex; }
	}
	
}
