/*
 * Provides a SpriteStudio test bench. Buttons load animation bundles into the boss, Jekyll or
 * brother parent. Each load adds a sprite with a csTestSSData record. When a sprite finishes,
 * finishAnimation uses that record to load the next numbered animation from the same bundle, if
 * one exists. _zPos is shared by every load: each sprite takes the current value for its Z and
 * render depth, then the value steps down by one. CLEAR resets it. A coroutine started in Start
 * feeds scenario lines into the TypeEffect.
 */
using UnityEngine ;
using System.Collections ;

// テスト用
public class csTestSS : MonoBehaviour {

	/// <summary>
	/// Button counts per row; each index from 1 to the count needs a case in getFileName.
	/// </summary>
	private const int MAX_BOSS_CHARA 	= 8 ;
	private const int MAX_JEKYLL_CHARA 	= 4 ;
	private const int MAX_BROTHER_CHARA = 1 ;

	[SerializeField] private GameObject _objChara ;
	[SerializeField] private GameObject _objCharaBoss ;
	[SerializeField] private GameObject _objCharaJekyll ;
	[SerializeField] private GameObject _objCharaBrother ;
	[SerializeField] private GameObject[] _objBody ;
	[SerializeField] private GameObject[] _objHair ;
	[SerializeField] private GameObject _objMessageFrame ;
	[SerializeField] private TypeEffect _typeEffect ;
	[SerializeField] private cs3DRoomScenarioController _scenarioController ;

	/// <summary>
	/// Repeat count given to newly loaded sprites. The CNT button cycles it from 0 to 5, and
	/// csTestSSData shows values that are not positive as "LOOP".
	/// </summary>
	private int _playCount = 0 ;			// 再生カウント

	/// <summary>
	/// The first sprite gets Z -10 and depth 10, the next Z -11 and depth 11, and so on.
	/// </summary>
	private float _zPos = -10.0f ;

	[SerializeField]
	private UILabel _labelStat = null ;

	/// <summary>
	/// Init this instance.
	/// </summary>
	void Start () {

		// シナリオを更新
		StartCoroutine( this.updateText() ) ;
	}

	/// <summary>
	/// シナリオを更新
	/// </summary>
	IEnumerator updateText() {

		// The loop polls every 0.5 s. When boolDon is true, it waits a further 1 s before fetching
		// the next scenario line.
		while( true ) {

			if( _typeEffect.boolDon ) {
				
				yield return new WaitForSeconds( 1.0f ) ;

				string data = _scenarioController.getScenario() ;
				
				if( data != null ) {
					// Only the second ':'-separated field is shown. For example, "A:hello" shows
					// "hello", and "A:b:c" shows only "b".
					string[] scenario = data.Split( new char[] { ':' } ) ;
					_typeEffect.SetText( scenario[1], 0 ) ;
				}
				else {
					// A null line leads to ResetPage, and a later pass fetches again.
					_scenarioController.ResetPage() ;
				}
			}
			
			yield return new WaitForSeconds( 0.5f ) ;
		}
	}

	/// <summary>
	/// Maps a parent object and a 1-based index to a bundle name; any combination without a case
	/// returns an empty string.
	/// </summary>
	private string getFileName( GameObject target, int idx ) {
		
		if( target == this._objCharaBoss ) {
			switch( idx ) {
			case 1 :
				return "boss01_talk_ssa" ;
			case 2 :
				return "boss02_anime_1_ssa" ;
			case 3 :
				return "boss03_anime_1_ssa" ;
			case 4 :
				return "boss04_anime_1_ssa" ;
			case 5 :
				return "boss05_anime_1_ssa" ;
			case 6 :
				return "boss06_anime_1_ssa" ;
			case 7 :
				return "boss07_talk_ssa" ;
			case 8 :
				return "boss08_talk_ssa" ;
			}
		}
		else if( target == this._objCharaJekyll ) {
			switch( idx ) {
			case 1 :
				return "jekyll01_anime_1_ssa" ;
			case 2 :
				return "jekyll02_anime_1_ssa" ;
			case 3 :
				return "jekyll03_anime_1_ssa" ;
			case 4 :
				return "jekyll04_anime_1_ssa" ;
			}
		}
		else if( target == this._objCharaBrother ) {
			switch( idx ) {
			case 1 :
				return "brother01_talk_ssa" ;
			}
		}
		return string.Empty ;
	}

	/// <summary>
	/// Returns the name of animation step ani. Only boss 8 and brother 1 have steps 1 and 2, and
	/// Jekyll 1 returns empty for both. Empty means no further step, and for step 1 the callers
	/// fall back to the bundle name.
	/// </summary>
	private string getAniName( GameObject target, int idx, int ani ) {
		
		if( target == this._objCharaBoss ) {
			switch( idx ) {
			case 8 :
				if( ani == 1 ) {
					return "boss08_1_talk_ssa" ;
				}
				else if( ani == 2 ) {
					return "boss08_2_talk_ssa" ;
				}
				break ;
			}
		}
		else if( target == this._objCharaJekyll ) {
			switch( idx ) {
			case 1 :
				if( ani == 1 ) {
					return string.Empty ;
				}
				else if( ani == 2 ) {
					return string.Empty ;
				}
				break ;
			}
		}
		else if( target == this._objCharaBrother ) {
			switch( idx ) {
			case 1 :
				if( ani == 1 ) {
					return "brother01_1_talk_ssa" ;
				}
				else if( ani == 2 ) {
					return "brother01_2_talk_ssa" ;
				}
				break ;
			}
		}
		return string.Empty ;
	}

	/// <summary>
	/// Loads the bundle and creates a new GameObject under target. The object gets a renderer, a
	/// sprite and a debug record, and is placed at the current _zPos.
	/// </summary>
	private void addChara( GameObject target, int idx, string dir, string filename, string animname ) {

		Debug.Log ("addChara") ;
		Debug.Log ("dir = " + dir ) ;
		Debug.Log ("filename = " + filename ) ;

		// キャラのロード
		ResourcesLoadFromLocal loader = this.gameObject.AddComponent<ResourcesLoadFromLocal>();
		loader.LoadFile( dir, filename, typeof( SsAnimation ), delegate( System.Object obj, AssetBundle bundle ) {

			Debug.Log ("111");
			if ( bundle != null ) {
				// Loads the animation by animname rather than filename. For example, boss 8 opens
				// bundle "boss08_talk_ssa" and loads "boss08_1_talk_ssa".
				obj = bundle.Load( animname, typeof( SsAnimation ) );
				SsAnimation ani = obj as SsAnimation;

				// スプライトオブジェクトを作成
				GameObject instance = new GameObject( "GO_"+filename ) ;
				
				// ユニティレンダラー
				UIUnityRenderer uiRenderer = instance.AddComponent<UIUnityRenderer>();
				// The depth is the negated Z, so later-loaded sprites get higher depths (10, 11,
				// ...).
				uiRenderer.depth = -(int)(this._zPos);
				
				// スプライト
				SsSprite sprite = instance.AddComponent<SsSprite>();

				// デバッグ用データ
				csTestSSData data = instance.AddComponent<csTestSSData>() ;
				// These fields let finishAnimation reopen the same bundle and ask getAniName for
				// the following step.
				data._target = target ;
				data._idx = idx ;
				data._dir = dir ;
				data._filename = filename ;
				data._anim = 1 ;
				data._font = this._labelStat.bitmapFont ;

				// リピート回数
				sprite.PlayCount = this._playCount;

				sprite.Animation = ani ;
				// finishAnimation drives any chained step once this animation ends.
				sprite.AnimationFinished += finishAnimation ;

				// 親子関係
				instance.transform.parent = target.transform ;
				
				// 位置を初期化
				instance.transform.localPosition = new Vector3( 
								0.0f, 0.0f, this._zPos ) ;

				// アンロード
				bundle.Unload( false ) ;
				bundle = null ;

				// 表示順をサポートするためのZポジ
				this._zPos += -1.0f ;
			}
		});
	}


	/// <summary>
	/// Chains animation steps. For boss 8 after step 1, getAniName(…, 2) gives "boss08_2_talk_ssa",
	/// so _anim becomes 2 and that animation is loaded. At its end, step 3 is empty, so nothing
	/// more happens.
	/// </summary>
	private void finishAnimation( SsSprite sprite ) {

		GameObject target = sprite.gameObject ;

		// now animation
		csTestSSData data = target.GetComponent<csTestSSData>() ;

		// 次のアニメーション
		string next = this.getAniName( data._target, data._idx, data._anim+1 ) ;

		// 次のアニメーションが存在する場合
		if( ! string.IsNullOrEmpty( next ) ) {

			data._anim ++ ;

			// 次のアニメーションのロード
			ResourcesLoadFromLocal loader = this.gameObject.AddComponent<ResourcesLoadFromLocal>();
			loader.LoadFile( data._dir, data._filename, typeof( SsAnimation ), delegate( System.Object obj, AssetBundle bundle ) {
				
				if ( bundle != null ) {
					// For the follow-up step, PlayCount becomes _playCount+1 when positive (2
					// gives 3), while 0 stays 0.
					obj = bundle.Load( next, typeof( SsAnimation ) );
					SsAnimation ani = obj as SsAnimation;

					// リピート回数
					sprite.PlayCount = (0 < _playCount ) 
									? _playCount+1 : _playCount;

					sprite.Animation = ani ;
					sprite.AnimationFinished += finishAnimation ;

					// アンロード
					bundle.Unload( false ) ;
					bundle = null ;
				}
			} );

		}

	}



	/// <summary>
	/// Raises the GU event.
	/// </summary>
	void OnGUI () {

		float screenWidth = Screen.width;
		float BUTTON_WIDTH = 90.0f;
		float BUTTON_HEIGHT = 70.0f;
		float left = 0;
		float top = 0;

		// boss
		for( int i=0; i < MAX_BOSS_CHARA; i++ ) {
			// BOSSn loads bundle getFileName(n). For example, BOSS3 uses "boss03_anime_1_ssa" as
			// both bundle and animation name, because getAniName(…, 1) is empty for it.
			if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), "BOSS" + (i+1) ) ) {

				string dir 		= "SpriteStudioPrefabs/" ;
				string filename = this.getFileName( this._objCharaBoss, i+1 ) ;

				string animname = this.getAniName( this._objCharaBoss, i+1, 1 ) ;
				if( string.IsNullOrEmpty( animname ) ) {
					animname = filename ;
				}
				this.addChara( this._objCharaBoss, i+1, dir, filename, animname ) ;
			}
			left += BUTTON_WIDTH;
		}
		// This extra button loads "BOSS_talk_ssa" from bundle "boss" in "Char/" with idx 1.
		// Follow-up lookups for boss 1 find no steps.
		if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), "BOSS" ) ) {

			string dir 			= "Char/" ;
			string filename 	= "boss" ;
			string animnameHead = "BOSS_talk_ssa" ;

			this.addChara( this._objCharaBoss, 1, dir, filename, animnameHead ) ;
		}
		left += BUTTON_WIDTH;

		// Starts the next button row at the left edge.
		left = 0;
		top += BUTTON_HEIGHT;
		
		// Jekyll
		for( int i=0; i < MAX_JEKYLL_CHARA; i++ ) {
			if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), "JEKYLL" + (i+1) ) ) {
				
				string dir 		= "SpriteStudioPrefabs/" ;
				string filename = this.getFileName( this._objCharaJekyll, i+1 ) ;

				string animname = this.getAniName( this._objCharaJekyll, i+1, 1 ) ;
				if( string.IsNullOrEmpty( animname ) )
					animname = filename ;

				this.addChara( this._objCharaJekyll, i+1, dir, filename, animname ) ;
			}
			left += BUTTON_WIDTH;
		}

		left = 0;
		top += BUTTON_HEIGHT;
		
		// Brother
		for( int i=0; i < MAX_BROTHER_CHARA; i++ ) {
			if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), "BROTHER" + (i+1) ) ) {
				
				string dir 		= "SpriteStudioPrefabs/" ;
				string filename = this.getFileName( this._objCharaBrother, i+1 ) ;

				string animname = this.getAniName( this._objCharaBrother, i+1, 1 ) ;
				if( string.IsNullOrEmpty( animname ) )
					animname = filename ;

				this.addChara( this._objCharaBrother, i+1, dir, filename, animname ) ;
			}
			left += BUTTON_WIDTH;
		}
		left = 0;
		top += BUTTON_HEIGHT;

		// 前髪
		if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), "HAIR" ) ) {
			
			// Each hair object is flipped on its own, so mixed states stay mixed.
			foreach( GameObject fringe in this._objHair ) {
				fringe.SetActive( ! fringe.activeSelf ) ;
			}
		}
		left += BUTTON_WIDTH;

		// 体
		if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), "BODY" ) ) {
			
			foreach( GameObject body in this._objBody ) {
				body.SetActive( ! body.activeSelf ) ;
			}
		}
		left += BUTTON_WIDTH;

		// メッセージ枠
		if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), "MSG" ) ) {
			
			this._objMessageFrame.SetActive( ! this._objMessageFrame.activeSelf ) ;
		}
		left += BUTTON_WIDTH;

		
		// Hides or shows the whole parent together with every sprite added under it.
		if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), "BOSS" ) ) {

			this._objCharaBoss.SetActive( ! this._objCharaBoss.activeSelf ) ;
		}
		left += BUTTON_WIDTH;
		
		if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), "JEKYLL" ) ) {

			this._objCharaJekyll.SetActive( ! this._objCharaJekyll.activeSelf ) ;
		}
		left += BUTTON_WIDTH;
		
		if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), "BROS" ) ) {

			this._objCharaBrother.SetActive( ! this._objCharaBrother.activeSelf ) ;
		}
		left += BUTTON_WIDTH;

		// リピート回数を設定
		if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), "CNT " + this._playCount ) ) {
			
			this._playCount ++ ;
			// Cycles 0, 1, … 5 and back to 0.
			this._playCount = this._playCount % 6 ;
		}
		left += BUTTON_WIDTH;
		

		// キャラをクリア
		if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), "CLEAR" ) ) {
			
			// Pauses and destroys every SsSprite object under _objChara, including ones not added
			// by addChara. It then unloads assets no longer referenced and restarts Z and depth at
			// -10 and 10.
			SsSprite[] sprites = this._objChara.GetComponentsInChildren<SsSprite>() ;
			foreach( SsSprite sprite in sprites ) {
				sprite.Pause();
				UnityEngine.Object.Destroy( sprite.gameObject );
			}

			// リソースの掃除
			UnityEngine.Resources.UnloadUnusedAssets() ;
			
			// 表示順をサポートするためのZポジ
			this._zPos = -10.0f ;
		}
		left += BUTTON_WIDTH;
	}
}
