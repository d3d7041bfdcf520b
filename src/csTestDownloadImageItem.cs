/*
 * Builds a random item image URL once in Awake. Each time the object is enabled, it asks the
 * tagged download manager to fetch that image into _tex. On disable it stops that download again
 * by filename.
 */
using UnityEngine;

public class csTestDownloadImageItem : MonoBehaviour {

	[SerializeField] private UITexture _tex ;
	private csDownloadManager _dlmgr = null;

	private string _url 	= string.Empty ;
	private string _filename = string.Empty ;

	void Awake () {

		// Random.Range(1,30) on ints yields 1 to 29, and D5 pads to five digits. For example, 7
		// becomes "00007", so the file part is "100007.png".
		string rnd = Random.Range(1,30).ToString("D5") ;
		_url = "http://assets.example/storage/item/1"+rnd+".png" ;
		_filename = csAssistFunc.ConvertUrlImageToFilename( _url ) ;
	}

	void OnEnable() {

		Debug.Log ("ON");
		// The manager is looked up by the "ImageDownloader" tag only until one is found, then
		// cached for later enables.
		if( _dlmgr == null ) {
			GameObject dlmgr = GameObject.FindGameObjectWithTag( "ImageDownloader" ) ;
			if( dlmgr != null ) {
				_dlmgr = dlmgr.GetComponent<csDownloadManager>() ;
			}
		}

		if( _dlmgr != null ) {
			_dlmgr.addDownloadTexture( _url, _filename, _tex ) ;
		}
	}

	void OnDisable() {

		Debug.Log ("OFF");
		if( _dlmgr != null ) {
			_dlmgr.stopDownloadTexture( _filename ) ;
		}
	}
}
