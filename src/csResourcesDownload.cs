/*
 * Drives the resource download screen, which runs when the scene starts or from the start and skip
 * buttons. StartDownload adds a ResourceFileManager to this object. Update polls that manager
 * every frame to draw progress, remaining time and file counts on the page, and reloads the scene
 * when the connection drops. NextScene turns the manager's final phase into a quit popup or a
 * finish sequence. The finish sequence reloads strings, may wait for a terms popup, then raises
 * evResourcesDownloadFinished or moves to login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 리소스 다운로드 씬
/// </summary>
public class csResourcesDownload : csSceneBase
{
	/// <summary>
	/// Seconds a disconnection may last, measured against Time.time in Update, before the scene is
	/// reloaded.
	/// </summary>
	public const float TIMEOUT_TIME = 10f;
    /// <summary>
    /// Localized string key for the popup shown when NextScene receives the Error phase.
    /// </summary>
    private const string KEY_ERROR = "LT000007";

	// 다운로드 씬 페이지
	private csResourcesDownloadPage		_resourcesDownlaodPage;
	public csResourcesDownloadPage ResourcesDownloadPage {
		get { return _resourcesDownlaodPage;}
	}

	// 리소스 파일 매니져
	private ResourceFileManager		_resourceFileManager;

	// 리소스 다운로드 진행도
	private float _downloadProg;


    /// <summary>
    /// Set by NextScene's finishing branch, which stops Update's disconnect timeout from firing.
    /// </summary>
    private bool _isFinished = false;

    /// <summary>
    /// Latches after the first timeout reload or network popup, so each runs once, and it also
    /// suppresses the Error-phase popup in NextScene.
    /// </summary>
    private bool isEnableNetErrorPop = false;


	// 리소스 다운로드 완료 이벤트
	public delegate void ResourcesDownloadFinished(csResourcesDownload resourcesDownload);
	public event ResourcesDownloadFinished evResourcesDownloadFinished;

    /// <summary>
    /// When false, Start stops here and nothing runs until OnDownloadStart or OnSkipDownload is
    /// called.
    /// </summary>
    public bool playAutomatically = true;

    protected override void Awake()
	{
		base.Awake();
        _isFinished = false;
		if( null != ObjectPage )
		{
			_resourcesDownlaodPage = ObjectPage.GetComponent<csResourcesDownloadPage>();
		}
	}

    protected override void Start() {
        base.Start();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Below 200 MB only a warning popup appears; the download still goes ahead.
        if (Extras.GetFreeSpaceAtMB() < 200)
        {
            csPopup.showFitPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetLocalString("ER000015"));
        }
        
        if (playAutomatically) {
            if (C.IsResourceDownloadSkip)
            {
                OnSkipDownload();
            }
            else
            {
                StartDownload();
            }
        }
    }

    private void OnDestroy() {
        this.evResourcesDownloadFinished = null;
    }

	/// <summary>
	/// 다운로드 시작 버튼 이벤트
	/// </summary>
	public void OnDownloadStart()
	{
		StartDownload();
	}

    /// <summary>
    /// 다운로드 넘기기 버튼 이벤트
    /// </summary>
    public void OnSkipDownload()
    {
        // ComparingFiles is neither Error nor DiskFull, so NextScene goes straight to its
        // finishing branch without creating a manager.
        NextScene(ResourceFileManager.Phase.ComparingFiles);
    }

	/// <summary>
	/// 다운로드 시작
	/// </summary>
	public void StartDownload()
	{
		/*** 다음 단계로 ***/
		_resourceFileManager = (ResourceFileManager)gameObject.AddComponent(typeof(ResourceFileManager));
		// Passes the names of NextScene and showErrorPop below as strings, so those method names
		// and these strings must stay identical.
		_resourceFileManager.setFunctionName("NextScene", "showErrorPop");
		_resourceFileManager.Init(GM, gameObject, C.getDevice(), Extras.GetAppVersion());
	}

    protected override void Update() {
        base.Update();
        if(null == _resourceFileManager) {
            return;
        }


        // _downloadProg never goes down, so a report of 0.40 after 0.42 still shows 0.42.
        if(_resourceFileManager.FTotalProgress() != 0) {
            float prog = _downloadProg;
            if(prog < _resourceFileManager.FTotalProgress()) {
                prog = _downloadProg = _resourceFileManager.FTotalProgress();
            }
            float progForPercent = prog;
            // Rounds to a whole percent, e.g. 0.426 becomes "43".
            string      strPercent      = (progForPercent * 100.0f).ToString("0");
            string      strMinute       = string.Empty;
            string      strSecond       = string.Empty;
            int         nTime           = (int)_resourceFileManager.GetNecessaryTime();
            // Time is shown only after at least two transfer-rate updates; 125 seconds gives "2"
            // and "5", with no zero padding.
            if(0 <= nTime  && 2 <= _resourceFileManager.UpdateTransferRateCnt()) {
                strMinute           = (nTime / 60).ToString();
                strSecond           = (nTime % 60).ToString();

            }

            _resourcesDownlaodPage.SetDownloadStatus(prog, progForPercent, strPercent, strMinute, strSecond);
		}

        // timeout 회선이 불량한 경우
        if(!isEnableNetErrorPop) {
            // A positive disconnect start time means the link is down; after more than 10 seconds
            // without finishing, the scene reloads once.
            if (!_isFinished && 0 < _resourceFileManager.DisconnectStartTime() && TIMEOUT_TIME < Time.time - _resourceFileManager.DisconnectStartTime()) {
                isEnableNetErrorPop = true;
                evReloadScene(string.Empty);
            }
            if(!GM.NetMgr.IsNetWorkOn)
            {
				MyDebug.Log("NET WORK NOT ON");
                showErrorPop();
            }

        }

        string      strFilename     = _resourceFileManager.StrCurrentStatus;
        string      strStackCount   = string.Empty;

        if(_resourceFileManager.IDownloadCnt() > 0) {
            string      strFinishCount  = _resourceFileManager.IDownloadFinishCnt().ToString();
            string      strTotalCount   = _resourceFileManager.IDownloadCnt().ToString();
            // At full progress the count reads total/total, e.g. 12/12, even if the finish count
            // lags behind.
            if(_downloadProg == 1.0f) {
                strStackCount = strTotalCount + "/" + strTotalCount;
            } else {
                strStackCount = strFinishCount + "/" + strTotalCount;
            }
        }

        _resourcesDownlaodPage.SetDownloadFilename(strFilename, strStackCount);
    }

    private void showErrorPop() {
        // Only the first call shows the popup; both OK and back reload to login.
        if(!isEnableNetErrorPop) {
            isEnableNetErrorPop = true;
            csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetLocalString("ER000002"),
                new csPopup.PopupActionOk(this.evReloadScene),
                new csPopup.PopupActionBack(this.evReloadScene), null);
        }
    }

	private void evReloadScene(string key) {
        this.GM.MoveSceneNoStack(csGameManager.SceneState.LOGIN, new csSceneSwapData(csGameManager.SceneState.OPENING, 0, 0));
    }

	/// <summary>
	/// 리소스 다운로드 완료 처리
	/// </summary>
	/// <param name="phase">Phase.</param>
    private void NextScene(ResourceFileManager.Phase phase)
	{
		// No close-app popup appears if a network error popup or timeout reload has already
		// happened.
		if( phase == ResourceFileManager.Phase.Error ) {
            if(!isEnableNetErrorPop) {
                csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetLocalString(KEY_ERROR), new csPopup.PopupActionOk(this.evCloseApp), new csPopup.PopupActionBack(this.evCloseApp), null);
            }
        }  else if(phase == ResourceFileManager.Phase.DiskFull) {
            csPopup.showPopupOK(string.Empty, string.Empty, GM.GetLocalStringFromXML("ER000012"),
                new csPopup.PopupActionOk((string key) =>
                { Application.Quit(); }), null);
        } else {
            // The flag is set first so the timeout check in Update cannot reload the scene while
            // the finish sequence runs.
            _isFinished = true;
            GM.resetString();
            GM.loadStrings();

			// The coroutine starts only when the page calls back after its finish display.
			_resourcesDownlaodPage.SetFinishDownload(() => {
				StartCoroutine(waitingLoadString());
			});
		}
	}

    /// <summary>
    /// app 종료
    /// </summary>
    /// <param name="key"></param>
    private void evCloseApp(string key) {
        Application.Quit();
    }

	private IEnumerator waitingLoadString()
	{

        // Without subscribers the download scene moves straight to login.
        if (evResourcesDownloadFinished != null) {
            bool isWait = false;

            // 약관 시작 여부에 따라 약관 이벤트 시작 여부 결정
            if (csCheckTermPopup.IsNeedTerms()) {
                // 약관 이벤트 시작하고 waiting
                isWait = true;
                csCheckTermPopup comp = csCheckTermPopup.createFromFrefab();
                comp.evClosedPopup += () => {
                    isWait = false;
                };
            }

            // 다운로드 씬은 종료
            if(_resourcesDownlaodPage != null) {
                this._resourcesDownlaodPage.gameObject.SetActive(false);
            }

            // When a terms popup is needed, the wait lasts until its close event clears isWait.
            // Otherwise the loop is skipped.
            while (isWait) {
                yield return null;
            }

            evResourcesDownloadFinished(this);
		}
        else {
			GM.MoveSceneNoStack(csGameManager.SceneState.LOGIN, new csSceneSwapData());
		}

		yield return null;
	}
}
