/*
 * Shared scene setup. Awake finds or creates the game manager, loads the configured page prefab
 * and runs the tutorial check for the loaded scene. Update turns an Escape key release into an
 * OnPrevView message.
 */
using UnityEngine;

/// シーンベースクラス
/// 
/// 全てのシーンに共通する処理
/// （指定フォルダ・ページの読み込み、戻るボタンの処理追加など）
public class csSceneBase : MonoBehaviour
{
    #region member & property

    [HideInInspector] private csGameManager _gm = null;
    public csGameManager GM { get { return _gm; } }

    [HideInInspector] private GameObject _mainpanel = null;
    public GameObject MAINPANEL { get { return _mainpanel; } }

    // 表示ページフォルダ名
    [SerializeField] private string _pageFolder = null;
    protected string PageFolder { get { return _pageFolder; } }
    
    // 読み込みページのプレファブ名
    [SerializeField] private string _pageFileName = null;
    protected string PageFileName { get { return _pageFileName; } }

    // 読み込んだページのGameObject
    private GameObject _objectPage = null;
    protected GameObject ObjectPage { get { return _objectPage; } }

    #endregion

    #region Initialize & OnEvents
    protected virtual void Awake()
    {
		// A tagged GameManager already in the scene is reused. If none exists, one is built from
		// the template prefab only when the current scene may start directly. Otherwise control
		// moves to the scene that creates the manager, the rest of Awake is skipped and GM stays
		// null.
		GameObject gm = GameObject.FindGameObjectWithTag("GameManager");
		if( null == gm ) {
			if( C.IsStartCurrentScene ) {
				// プレファブからGameManagerを生成
				GameObject g = Instantiate( Resources.Load( "Prefabs/Template/GameManager") , new Vector3( 0f, 0f, 0f ) , Quaternion.identity ) as GameObject;
				_gm = g.GetComponent<csGameManager>();
			} else {
				csGameManager.MoveToGameManagerCreateScene();
				return;
			}
		} else {
			_gm = gm.GetComponent<csGameManager>();
		}
		
        // 指定ページを読み込む
        if( !string.IsNullOrEmpty( _pageFileName ) ) {
            // Skipped when no file name is set, which leaves ObjectPage null.
            _objectPage = csAssistFunc.LoadTargetProjectPrefab( C.MAINROOT(), _pageFolder, _pageFileName );
        }
        
        csTutorialManager.CheckTutorial( csTutorialMasterInfo.StartType.Scene, Application.loadedLevelName );
    }

    protected virtual void Start()
    {
    }

    
    protected virtual void Update()
    {        
        // Escボタンで戻る
        if (Input.GetKeyUp("escape"))
        {
            // Sent to every component on this object; DontRequireReceiver keeps it silent when
            // none of them handles OnPrevView.
            gameObject.SendMessage("OnPrevView", SendMessageOptions.DontRequireReceiver);
        }
    }
    
    #endregion
    #region virtual function

    // 戻るボタン処理（各シーンで必要に応じて処理を記述する）
    protected virtual void OnBack()
    {
    }

    #endregion
}
