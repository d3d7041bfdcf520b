using UnityEngine;
using System;


/// <summary>
/// Download screen view: a progress bar with a marker and a growing lamp, segment sprites, rate and
/// time-left labels, and a closing circle animation that signals its end through an event.
/// </summary>
public class csResourcesDownloadPage : MonoBehaviour {

	#region Constant variables

	public delegate void ResourcesDownloadAnimEnd();

	public const float MAX_SCALE_CIRCLE = 1.05f;
	/// <summary>
	/// 996 is MIN_PROG_WIDTH plus PROG_WIDTH, the full bar width when progress is 1.
	/// </summary>
	public const int MAX_PROG_WIDTH = 996;
	public const int MIN_PROG_WIDTH = 2;
	public const int PROG_WIDTH = 994;

	private const string KEY_TITLE = "LT000001";
	private const string KEY_PER_FORMAT = "LT000002";
	private const string KEY_HELP_MAIN = "LT000003";
	private const string KEY_HELP_MINUTES = "LT000004";
	private const string KEY_HELP_SECONDS = "LT000005";
	private const string KEY_NECESSARY_WAITING = "LT000006";
	
	//general notification message
	private const string KEY_WAITING = "LT000014";

	#endregion

	#region Referenced variables

	[SerializeField]
	private UIPanel 	_panelContens;								// Download ui contents panel
	[SerializeField]
	private UILabel		_labelDownloadFileCnt;						// Current downloading file count 
	[SerializeField]
	private UILabel		_labelDownloadFileName;						// Downloading file name 
	[SerializeField]
	private UILabel		_labelDownloadTitle;						// Downloading title
	[SerializeField]
	private UILabel		_labelDownloadProg;							// Download rate mesaage
	[SerializeField]
	private UILabel		_labelDownloadCurrentProg;					// Current file progress
	[SerializeField]
	private UILabel		_labelDownloadNecessary;                    // Time needed message
	[SerializeField]
	private UIPanel		_panelProgItemDefault;						// Plim icon panel
	[SerializeField]
	private UIPanel 	_panelProgItemFin;							// Shiny star pank
	[SerializeField]
	private UISprite	_spriteProgBarBG;							// Progress bar back
	[SerializeField]
	private UISprite 	_spriteProgBar;								// Progress bar
	[SerializeField]
	private UISprite	_spriteProgBarItem;							// Progress bar item
	[SerializeField]
	private GameObject	_objProgBarItem;							// Progrss bar item sprite object 
	[SerializeField]
	private GameObject	_objLampLight;								// Progress bar item light
	[SerializeField]	
	private UISprite[]	_spritesProgItem;                           // section progress bar by file count
	[SerializeField]
	private GameObject 	_objMessage;								// for no more use live message.
	[SerializeField]
	private UILabel		_labelWaiting;								// Waiting message
	[SerializeField]
	private UISprite	_spriteCircle;								// Spining circle
	[SerializeField]
	private UISprite	_spriteCircleFin;							// Shining circle
	[SerializeField]
	private GameObject	_objCircle;									// Spining circle + shining circle parent object
	[SerializeField]
	private Animation	_animationCircle;							// Circle animation
	#endregion




	#region Public variables

	public bool isHideProgress;
	public bool isUseAlpha = true;
	#endregion
	
	#region Private variables

	[SerializeField]
	private float _finDuration = 0.8f;

	#endregion

	#region Key events

	// End download event (Board cast circle animation end Delegate)
	public event ResourcesDownloadAnimEnd evResourcesDownloadAnimEnd;
	#endregion

	#region Unity methods

	void Start() {
		resetLabelsText();
	}

	/// <summary>
	/// Executes this object's OnDestroy event
	/// </summary>
	void OnDestroy() {
		// Drops subscribers so a tween that finishes after destroy calls nobody.
		evResourcesDownloadAnimEnd = null;
	}

	/// <summary>
	/// Reset labels text 
	/// </summary>
	private void resetLabelsText() {

		if(_panelContens != null) {
			_panelContens.alpha = 0f;
		}
		if(_labelDownloadFileCnt != null) {
			_labelDownloadFileCnt.text = string.Empty;
		}
		if(_labelDownloadFileName != null) {
			_labelDownloadFileName.text = string.Empty;
		}
		if(_labelDownloadTitle != null) {
			_labelDownloadTitle.text = string.Empty;
		}
		if(_labelDownloadProg != null) {
			_labelDownloadProg.text = string.Empty;
		}
		if(_labelDownloadCurrentProg != null) {
			_labelDownloadCurrentProg.text = string.Empty;
		}
		if(_labelDownloadNecessary != null) {
			_labelDownloadNecessary.text = string.Empty;
		}

		if(_spriteProgBarBG != null) {
			// With isUseAlpha set, the bar stays hidden until the first SetDownloadStatus call;
			// otherwise it shows from the start.
			_spriteProgBarBG.alpha = isUseAlpha ? 0f : 1f;
		}
		if(_spriteProgBar != null) {
			_spriteProgBar.alpha = isUseAlpha ? 0f : 1f;
		}
		if(_spriteProgBarItem != null) {
			_spriteProgBarItem.alpha = isUseAlpha ? 0f : 1f;
		}

		if(_labelWaiting != null) {
			_labelWaiting.text = csGameManager.GetLocalString(KEY_WAITING);
		}

		if(_objLampLight != null) {
			_objLampLight.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
		}
	}
	#endregion
	
	#region Class methods
	/// <summary>
	/// Sets the download status ( progress bar, progress bar item, progress sprites ) 
	/// </summary>
	/// <param name="prog">All file progress.</param>
	/// <param name="currentProg">Current file progress.</param>
	/// <param name="rate">Download speed</param>
	/// <param name="minutes">Complete download time of minutes.</param>
	/// <param name="seconds">Complete download time of seconds.</param>
	public void SetDownloadStatus( float prog, float currentProg, string rate, string minutes, string seconds ) {

		#region Show
		// _panelContens is not null-checked on this branch, unlike the other.
		if(isHideProgress) {
			_panelContens.alpha = 0f;
		} else {
			if(_panelContens != null && _panelContens.alpha != 1f) {
				_panelContens.alpha = 1f;
			}
		}

		if(_labelDownloadTitle != null && _labelDownloadTitle.alpha != 1f) {
			_labelDownloadTitle.alpha = 1f;
		}
		if(_labelDownloadProg != null && _labelDownloadProg.alpha != 1f) {
			_labelDownloadProg.alpha = 1f;
		}
		#endregion

		// Progress above 98% shows as full, since the last bit may never be reported exactly.
		if(currentProg > 0.98f) {
			currentProg = 1f;
		}
		if(prog > 0.98f) {
			prog = 1f;
		}

		#region ProgressBar, ProgressBarItem
		if(_spriteProgBar != null && _spriteProgBarBG != null) {
			if(_spriteProgBar.alpha != 1f) {
				_spriteProgBar.alpha = 1f;
			}
			if(_spriteProgBarBG.alpha != 1f) {
				_spriteProgBarBG.alpha = 1f;
			}
			// For example, progress 0.5 gives 2 + 994 × 0.5 = 499 px wide. The width is never
			// below 2.
			float progWidth = MIN_PROG_WIDTH + (PROG_WIDTH * prog);

			_spriteProgBar.width = (int)progWidth;
			if(_spriteProgBarItem != null) {
				if(_spriteProgBarItem.alpha != 1f) {
					_spriteProgBarItem.alpha = 1f;
				}
				Vector3 pos = _spriteProgBar.transform.localPosition;
				// Puts the marker's centre on the bar's right end, so half its width is taken off.
				pos.x += progWidth;
				pos.x += -(_spriteProgBarItem.width * 0.5f);
				_objProgBarItem.transform.localPosition = pos;  
			}
			if(_objLampLight != null) {
				// The lamp grows from scale 0.4 at 0% to 1.6 at 100%.
				float lightScale = 0.4f + (1.2f * prog);
				_objLampLight.transform.localScale = new Vector3(lightScale, lightScale, 1f);
			}
		}
		#endregion

		#region ProgressSprites
		if(_spritesProgItem != null && 0 < _spritesProgItem.Length) {
			for(int i = 0; i < _spritesProgItem.Length; i++) {
				UISprite spriteProgItem = _spritesProgItem[i];
				// Segment i lights once progress passes i/n. With 4 segments, progress 0.3 lights
				// segments 0 and 1, and segment 0 lights as soon as progress is above zero.
				float alpha = (i * (1f / _spritesProgItem.Length)) < prog ? 1f : 0f;				
				spriteProgItem.alpha = alpha;
			}
		}
		#endregion

		#region Label
		if(_labelDownloadCurrentProg != null) {
			_labelDownloadCurrentProg.text = currentProg.ToString("0%");
		}
		_labelDownloadProg.text = csGameManager.GetLocalString(KEY_PER_FORMAT).Replace("@d",rate);

		string downloadNecessaryMsg = string.Empty; 
		// The time text shows only when both parts are given, and the minutes part is left out
		// when it is "0".
		if(!string.IsNullOrEmpty(minutes) && !string.IsNullOrEmpty(seconds)) {
			downloadNecessaryMsg = csGameManager.GetLocalString(KEY_HELP_MAIN);
			if(!minutes.Equals("0")) {
				downloadNecessaryMsg += csGameManager.GetLocalString(KEY_HELP_MINUTES).Replace("%d", minutes);
			}
			downloadNecessaryMsg += csGameManager.GetLocalString(KEY_HELP_SECONDS).Replace("%d", seconds);
		}		
		
		_labelDownloadNecessary.text = downloadNecessaryMsg;
		#endregion
	}

	/// <summary>
	/// Sets the downloading file name and count
	/// </summary>
	/// <param name="filename">Filename.</param>
	/// <param name="filecount">Filecount.</param>
	public void SetDownloadFilename( string filename, string filecount ) {
 
		if(_labelDownloadFileName != null) {
			_labelDownloadFileName.text = filename;
		}
		if(_labelDownloadFileCnt != null) {
			_labelDownloadFileCnt.text = filecount;
		}
	}

	/// <summary>
	/// Sets the finish download.
	/// </summary>
	public void SetFinishDownload(ResourcesDownloadAnimEnd anim) {

		if(_animationCircle != null) {
			evResourcesDownloadAnimEnd = anim;
			// Speeds up the circle clip for the end effect.
			_animationCircle[_animationCircle.clip.name].speed = 1.4f;

			// Tweens 0 to 1 over _finDuration, calling evUpdateCircleFin each step and
			// evEndCircleFin at the end.
			iTweenManager.PlayWithHashTable(0, 1, _finDuration, 0.0f,
			                                "evUpdateCircleFin",
			                                iTween.EaseType.easeOutCubic.ToString(),
			                                iTween.LoopType.none,
			                                gameObject,
			                                "evEndCircleFin",
			                                gameObject); 
		} else {
			// With no animation, the callback fires at once so the caller is never left waiting.
			evResourcesDownloadAnimEnd = anim;
			if(evResourcesDownloadAnimEnd != null) {
				evResourcesDownloadAnimEnd();
			}
		}       
	}
	#endregion



	
	
	#region Private methods

	/// <summary>
	/// IDownload callback function for value update ( shining circle )
	/// </summary>
	/// <param name="v">Tween value.</param>
	private void evUpdateCircleFin(float v)	{

		if(_spriteCircle != null) {
			_spriteCircle.alpha = (1.0f - v);
		}
		if(_spriteCircleFin != null) {
			_spriteCircleFin.alpha = v;
		}
		if(_panelProgItemDefault != null) {
			_panelProgItemDefault.alpha = (1.0f - v);
		}
		if(_panelProgItemFin != null) {
			_panelProgItemFin.alpha = v;
		}
		// The circle scale grows from 1 to MAX_SCALE_CIRCLE as the cross-fade goes on.
		csAssistFunc.ScaleformSetXAndY(_objCircle.transform, 1f + ((MAX_SCALE_CIRCLE - 1f) * v), 1f + ((MAX_SCALE_CIRCLE - 1f) * v));
	}
	
	/// <summary>
	/// IDownload callback function for shining cirlce end animation
	/// </summary>
	void evEndCircleFin() {

		if(evResourcesDownloadAnimEnd != null) {
			evResourcesDownloadAnimEnd();
		}
	}
	#endregion
}
