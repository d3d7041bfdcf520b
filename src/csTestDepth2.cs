/*
 * Test scene that preloads ten character sprite sets and lets on-screen buttons apply them to a
 * talk character. Awake adds and initialises a resource load manager that shares _dataManager,
 * fills _list, and subscribes to the finished event. Start begins the load, and setset2 later
 * reads the loaded textures and animations back from _dataManager by name.
 */
using UnityEngine;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;

public class csTestDepth2 : csSceneBase
{
	[SerializeField] csTalkChar[] _talkChar;
	[SerializeField] csStoryResourceLoadManager _loadManager;
	[SerializeField] csStoryDoubtPhaseController _doubtPhaseController;
	[SerializeField] UIPanel _panel;

	[SerializeField] csStoryDataManager _dataManager = new csStoryDataManager();
	[SerializeField] List<SceneData.SpriteData> _list = new List<SceneData.SpriteData>();

	protected override void Awake()
	{
		base.Awake();
		// Always replaces any inspector-assigned manager with a fresh component bound to
		// _dataManager. Loaded data therefore ends up where setset2 reads it.
		_loadManager = gameObject.AddComponent<csStoryResourceLoadManager>();
		_loadManager.Init( _dataManager );
		var data = new SceneData.SpriteData();
		data.Init( "barista_01_01", "C" );
		_list.Add( data );
		data = new SceneData.SpriteData();
		data.Init( "batlar_01_01", "C" );
		_list.Add( data );
		data = new SceneData.SpriteData();
		data.Init( "bishop_01_01", "C" );
		_list.Add( data );
		data = new SceneData.SpriteData();
		data.Init( "boss_01_01", "C" );
		_list.Add( data );
		data = new SceneData.SpriteData();
		data.Init( "brother_01_01", "C" );
		_list.Add( data );
		data = new SceneData.SpriteData();
		data.Init( "doctor_01_01", "C" );
		_list.Add( data );
		data = new SceneData.SpriteData();
		data.Init( "finanche_01_01", "C" );
		_list.Add( data );
		data = new SceneData.SpriteData();
		data.Init( "finanche_03_01", "C" );
		_list.Add( data );
		data = new SceneData.SpriteData();
		data.Init( "jigiru_01_01", "C" );
		_list.Add( data );
		data = new SceneData.SpriteData();
		data.Init( "kaizar_01_01", "C" );
		_list.Add( data );
		// Subscribed here and removed in OnDestroy, so the manager cannot call back into a
		// destroyed scene.
		_loadManager.evFinished += evFinishedLoad;
	}

	protected override void Start()
	{
		base.Start();

		// Loads every entry of _list, so the order in which entries are added in Awake sets their
		// indexes for the buttons.
		_loadManager.startLoad( _list, false, "test" );
	}

	void OnDestroy()
	{
		_loadManager.evFinished -= evFinishedLoad;
	}

	void OnGUI()
	{
		// Buttons are 100 x 100: set1 at (0,0), set11 at (100,0), set2 at (0,100), set3 at
		// (0,200). char_num is local, so it resets to 0 on every OnGUI call.
		float x0 = 0;
		float y0 = 0;
		float width = 100;
		float height = 100;
		int char_num = 0;

		if( GUI.Button( new Rect( x0, y0, width, height ), "set1" ) )
		{
			setset2( _list[char_num], _talkChar[char_num] );
		}

		x0 += width;

		if( GUI.Button( new Rect( x0, y0, width, height ), "set11" ) )
		{
			setset2( _list[4], _talkChar[char_num] );
		}

		x0 = 0;
		y0 += height;

		if( GUI.Button( new Rect( x0, y0, width, height ), "set2" ) )
		{
			char_num = 1;
			// Applies _list[1] to _talkChar[0]. All three set buttons drive the first talk
			// character.
			setset2( _list[char_num], _talkChar[0] );
		}

		y0 += height;

		if( GUI.Button( new Rect( x0, y0, width, height ), "set3" ) )
		{
			var imgChar = _talkChar[0];
			var doubt_local_id = string.Empty;
			// Picks the first DoubtMaster key in dictionary enumeration order, or keeps an empty
			// string when the table is empty.
			foreach( var str in GM.StrMgr.DoubtMaster.Dic.Keys )
			{
				doubt_local_id = str;
				break;
			}
		}
	}

	/// <summary>
	/// Applies one sprite set to a talk character, layer by layer: rear texture, eye offset, eye
	/// animation, mouth animation, front texture. Each layer is shown when its data was loaded and
	/// hidden otherwise, so stale layers from the previous set are cleared.
	/// </summary>
	void setset2( SceneData.SpriteData data, csTalkChar imgChar )
	{
		if( !string.IsNullOrEmpty( data.rearImgFilename ) )
		{
			var tex = _dataManager.getTexDatas( data.rearImgFilename );
			imgChar.showAnimationRearTex( tex, data.shader );
		}
		else
		{
			imgChar.hideAnimationRearTex();
		}

		// The offset is set before the animations are shown.
		Vector2 offset = GM.StrMgr.EyeOffset.getOffset( data.filename );
		imgChar.setTransformAnimations( offset );

		var eye = _dataManager.getAnimDatas( data.Fullname );
		var mouth = _dataManager.getAnimDatas( data.FullnameMouse );
		if( eye != null )
		{
			imgChar.showAnimationE( eye, data.cnt, false, data.shader, false );
			imgChar.playAnimationE( 0.5f, 1f );
		}
		else
		{
			imgChar.hideAnimationEye();
		}
		if( mouth != null )
		{
			imgChar.showAnimationM( mouth, false, data.shader, false );
			imgChar.playAnimationM( 5f, 100 );
			// The default mouth frame comes from the Imgs table row for this sprite's imgKey.
			var frame = GM.StrMgr.Imgs.getMouthFrame( data.imgKey );
			imgChar.DefaultMouthFrame = frame;
		}
		else
		{
			imgChar.hideAnimationMouth();
		}
		if( !string.IsNullOrEmpty( data.frontImgFilename ) )
		{
			var tex = _dataManager.getTexDatas( data.frontImgFilename );
			imgChar.showAnimationFrontTex( tex, data.shader );
		}
		else
		{
			imgChar.hideAnimationFrontTex();
		}
	}

	private void evFinishedLoad( string key )
	{
		Debug.Log( "FINISHED LOAD" );
	}

	void loadTex( string folder, string filename, ref UITexture texture )
	{
		// Reads a .zmg texture synchronously from the documents folder and assigns it to the given
		// UITexture.
		var path = ResourcesLoadFromLocal.pathForDocumentsFile( folder + filename + ".zmg" );
		Texture tex = ResourcesLoadFromLocal.loadTextureFromZmgFile( path );
		texture.mainTexture = tex;
	}

	void loadZapTex( string folder, string filename )
	{
		ResourcesLoadFromLocal request = gameObject.AddComponent<ResourcesLoadFromLocal>();
		// Loads asynchronously, and the texture is stored under filename only when both the object
		// and the bundle arrive.
		request.LoadFile( folder, filename, typeof( Texture2D ), ( obj, bundle ) =>
		{
			if( obj != null && null != bundle )
			{
				Texture2D tex = ( obj as Texture2D );
				if( tex != null )
				{
					_dataManager.setTexDatas( filename, tex );
				}
			}
			if( null != bundle )
			{
				// Unload(false) frees the bundle but keeps objects already loaded from it, so the
				// stored texture stays usable.
				bundle.Unload( false );
				bundle = null;
			}
		} );
	}

	void loadZapSsAni( string folder, string filename )
	{
	}

}
