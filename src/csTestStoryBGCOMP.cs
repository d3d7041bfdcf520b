using UnityEngine;

/// <summary>
/// リソースから背景画像を読み込むテスト
/// </summary>
public class csTestStoryBGCOMP : MonoBehaviour {

	private const string _rootPath = "Test/BG2" ;
	private const string _fileExp = ".jpg" ;

	[SerializeField] private csStoryBGImg _bgImg ;
	
	private int _dirIdx ;
	private int _fileIdx ;
	
	private string[] _directorys = new string[] {
		"1024_ORG",
		"1024_300KB",
		"1024_200KB",
		"1024_120KB",
		"1024_100KB",
		"1024_80KB",
		"1024_60KB" ,
		"1024_40KB" 
	} ;
	
	private string[] _filenames = new string[] {
		"01living01",
		"01living02",
		"01living03",
		"01living04",
		"01living05",
		"01living06",
		"02dining01",
		"02dining02",
		"03kitchen01",
		"03kitchen02",
		"05rouka01",
		"05rouka02",
		"05rouka03",
		"07pool01",
		"09garage01",
		"09garage02"
	} ;
	
	void Start () {

		this.UpdateImage() ;
	}

	void OnGUI() {
		
		// The buttons are drawn only while C.isDEBUGMODE is true.
		if( C.isDEBUGMODE ) {
			
			float screenWidth = Screen.width;
			float screenHeight = Screen.height;
			float BUTTON_WIDTH = 140.0f;
			float BUTTON_HEIGHT = 120.0f;
			float left, top ;
			
			left = 0 ;
			top = 0 ;
			
			// One 140x120 button per directory entry, laid out left to right.
			for( int i=0; i < _directorys.Length; i++ ) {
				if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), 
				                this._directorys[ i ] ) ) {
					this._dirIdx = i ;
					this.UpdateImage() ;
				}
				left += BUTTON_WIDTH;
			}
			
			left = 0 ;
			top += BUTTON_HEIGHT;
			
			if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), 
			                this._filenames[ this._fileIdx ] ) ) {
				// Steps to the next file and wraps from the last entry back to the first.
				this._fileIdx = ( this._fileIdx + 1 ) % this._filenames.Length ;
				this.UpdateImage() ;
			}
			
			left += BUTTON_WIDTH;
		}
	}
	
	private void UpdateImage() {
		
		string rootPath = _rootPath ;
		string dir 		= "/" + _directorys[ this._dirIdx ] ;
		string filename = "/" + _filenames[ this._fileIdx ] ;
		string exp 		= _fileExp ;
		// For example, directory 0 and file 0 give "Test/BG2/1024_ORG/01living01", with no
		// extension.
		string path 	= rootPath + dir + filename ;

		Texture tex = Resources.Load( path ) as Texture ;
		// If nothing loads, the current texture stays and the missing path is logged.
		if( tex != null ) {
			Debug.Log( "exists : " + path ) ;
			this._bgImg.Tex.mainTexture = tex ;
		}
		else {
			Debug.Log( "not exists : " + path ) ;
		}
	}
}
