/*
 * Loads one SpriteStudio animation from an asset bundle at start and assigns it to both sprites of
 * the talk character. Each sprite gets its own UI renderer. Two on-screen buttons each spawn a
 * doubt prefab, either the DoubtTrue or the DoubtFalse variant, under _objAnim. The spawned
 * prefab's csDoubtAnimation is handed the same talk character, so the spawned animation and the
 * character share that reference.
 */
using UnityEngine;

/// <summary>
/// 心情表現表示テストのスクリプト
/// </summary>
public class csTestDoubtAnimation : MonoBehaviour {

	[SerializeField] private GameObject _objAnim ;
	[SerializeField] private csTalkChar _talkChar ;

	// Use this for initialization
	void Start () {

		// キャラのロード
		ResourcesLoadFromLocal loader = this.gameObject.AddComponent<ResourcesLoadFromLocal>();
		// The callback does nothing unless a bundle arrives. The obj argument is then overwritten
		// by loading the named animation from that bundle.
		loader.LoadFile( "SpriteStudioPrefabs/", "boss07_talk_ssa", typeof( SsAnimation ), delegate( System.Object obj, AssetBundle bundle ) {
			if ( bundle != null ) {
				obj = bundle.Load( "boss07_talk_ssa", typeof( SsAnimation ) );
				SsAnimation ani = obj as SsAnimation;

				// スプライト & ユニティ描画 を設定
				_talkChar.AniSpriteE.Animation = ani;
				// Each sprite gets a separate UIUnityRenderer with allowSharedMaterial off. Both
				// renderers use depth 121, so neither draws above the other by depth.
				UIUnityRenderer uiRenderer = _talkChar.AniSpriteE.gameObject.AddComponent<UIUnityRenderer>();
				uiRenderer.allowSharedMaterial = false;
				uiRenderer.depth = 121;

				// スプライト & ユニティ描画 を設定
				_talkChar.AniSpriteM.Animation = ani;
				uiRenderer = _talkChar.AniSpriteM.gameObject.AddComponent<UIUnityRenderer>();
				uiRenderer.allowSharedMaterial = false;
				uiRenderer.depth = 121;

				// Unload(false) releases the bundle while keeping the animation already loaded
				// from it, so both sprites keep using ani.
				bundle.Unload( false );
			}
		});
	}

	/// <summary>
	/// テスト用ボタンを表示する
	/// </summary>
	void OnGUI() {

		float screenWidth = Screen.width;
		float BUTTON_WIDTH = 100.0f;
		float BUTTON_HEIGHT = 90.0f;
		float left = 0;
		float top = 0;
		
		left = 0.0f;
		top = 0 ;

		// The buttons are 100x90 and sit side by side from the top-left corner. Every click adds
		// another instance, so repeated clicks stack prefabs under _objAnim.
		if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), "DOUBT T" )  ) {
			createDoubtTrueInstance( _objAnim, _talkChar ) ;
		}
		
		left += BUTTON_WIDTH;
		
		if ( GUI.Button( new Rect( left, top, BUTTON_WIDTH, BUTTON_HEIGHT ), "DOUBT F" ) ) {
			createDoubtFalseInstance( _objAnim, _talkChar ) ;
		}
		
		left += BUTTON_WIDTH;
		
		top += BUTTON_HEIGHT;
	}

	/// <summary>
	/// 疑問のインスタンスを作成(YES)
	/// </summary>
	private static GameObject createDoubtTrueInstance( GameObject parent, csTalkChar talk ) {

		// Resources path of the prefab, without extension; it is loaded fresh on each button
		// click.
		string path       = "Prefabs/Story/Animation/DoubtTrue";

		// プレハブ作成
		GameObject instance = NGUITools.AddChild( parent, Resources.Load( path ) as GameObject );

		// ポジション
		instance.transform.localPosition = new Vector3( 0, 0, 0 );

		// コンポーネント
		csDoubtAnimation comp = instance.GetComponent<csDoubtAnimation>() ;
		// Gives the new doubt animation the talk character that OnGUI passed in.
		comp.SetChar( talk ) ;

		return instance;
	}
	
	/// <summary>
	/// 疑問のインスタンスを作成(NO)
	/// </summary>
	private static GameObject createDoubtFalseInstance( GameObject parent, csTalkChar talk ) {

		string path       = "Prefabs/Story/Animation/DoubtFalse";

		// プレハブ作成
		GameObject instance = NGUITools.AddChild( parent, Resources.Load( path ) as GameObject );

		// ポジション
		instance.transform.localPosition = new Vector3( 0, 0, 0 );

		// コンポーネント
		csDoubtAnimation comp = instance.GetComponent<csDoubtAnimation>() ;
		comp.SetChar( talk ) ;

		return instance;
	}
}
