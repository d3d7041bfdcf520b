/*
 * Success screen of the detect result flow. Init keeps the detect data, and Start writes added
 * points, total points and level into labels. Start then shows either a no-unlock object or
 * thumbnails of the unlocked stages, up to three, in fixed slots, plays BGM and opens a coin popup
 * when recommend info is present. OnMoveHome fades out to the story map.
 */
using UnityEngine;


public class csStoryResultDetectPerfect : csStoryResultBase {
	/// <summary>
	/// Indices into _texOpenFiles: 0 to 2 serve the single and triple layouts and 3 to 4 the pair
	/// layout, so the array needs five entries.
	/// </summary>
	private const int kSTAGE_LEFT			= 0;
	private const int kSTAGE_CENTER			= 1;
	private const int kSTAGE_RIGHT			= 2;
	private const int kSTAGE_TWIN_LEFT		= 3;
	private const int kSTAGE_TWIN_RIGHT		= 4;
	
	[SerializeField]
	private UITexture[]	_texOpenFiles;

	[SerializeField]
	private UILabel		_labelAddPoint;
	[SerializeField]
	private UILabel		_labelAllPoint;
	[SerializeField]
	private UILabel		_labelLevel;
	
	[SerializeField]
	private GameObject	_unlockObj;
	[SerializeField]
	private GameObject	_noUnlock;

	private csStoryResultSwapData.Detect	_data;
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
		
		_labelAddPoint.text = csGameManager.GetString("RT000006").Replace("@d", _data.AddPT.ToString() );
		_labelAllPoint.text = csGameManager.GetString("RT000007").Replace("@d", _data.CurPT.ToString() );
		_labelLevel.text = csGameManager.GetString("RT000009").Replace("@d", _data.CurLevel.ToString() );
		
		// lock stage visible
		if (_data.ResultStageList.Count == 0) {
			// An empty list shows the no-unlock object and hides the thumbnail group.
			_noUnlock.SetActive(true);
			_unlockObj.SetActive(false);
		} else { // at least one unlock stage			
			_noUnlock.SetActive(false);
			_unlockObj.SetActive(true);

			// show thumbnail
			if (_data.ResultStageList.Count == 1) {
				// center
				string fileName = "THUMB/" + _data.ResultStageList[0].Thumbnail;
				// A single stage goes only into the center slot, index 1.
				_texOpenFiles[kSTAGE_CENTER].mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(fileName );				
			} else if (_data.ResultStageList.Count == 2) {
				// left, right
				for( int j = 0; j < 2; j ++ ) {
					string fileName = "THUMB/" + _data.ResultStageList[j].Thumbnail;
					// For two stages, j 0 and 1 map to slots 3 and 4, e.g. the second stage lands
					// in slot 4.
					_texOpenFiles[j+kSTAGE_TWIN_LEFT].mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( fileName );
				}
			} else if (_data.ResultStageList.Count == 3) {
				// left, center, right
				for( int j = 0; j < 3; j ++ ) {
					string fileName = "THUMB/" + _data.ResultStageList[j].Thumbnail;
					// Three stages fill slots 0, 1 and 2 in list order.
					_texOpenFiles[j].mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( fileName );
				}
			} else {
				// More than three stages only logs; the unlock group stays active with no
				// thumbnail set here.
				Debug.Log ("!!!!!!over 3 stage!!!!!");
			}
		} // if
		
		GM.SoundMgr.playBGM("Project/Detect/Sound/bg_main");
		
		if (!object.ReferenceEquals(_data.RecommandInfo, null)) {
			csRecommandCoinDetectPopup info = csRecommandCoinDetectPopup.createInstanceFromPrefab ();
			info.setData (_data.RecommandInfo, _data.StageID, "_99_END");
		} // if
		
	}

	public override void Init(csStoryResultSwapData data)
	{
		base.Init(data);
		
		_data = data.DetectData;
	}
	#region action

	public void OnMoveHome() {
		moveHome();
	}
	#endregion
	
	private void moveHome() {
		csMoveSceneAnimation.FadeOutAlpha( (csMoveSceneAnimation anim) => {
			// The same swap data as the fail screen's OnCancel.
			csStoryMapDetectSwapData data = new csStoryMapDetectSwapData(csGameManager.SceneState.TOPPAGE, 5, 0);
			GM.MoveScene(csGameManager.SceneState.STORY_MAP, data);
		});
	}

}
