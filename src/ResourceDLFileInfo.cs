using UnityEngine;

/// <summary>
/// リソースDLのファイル情報を保持するクラス
/// </summary>
public class ResourceDLFileInfo
{
	/// <summary>
	/// The download size fields hold MB values, from ResourceFile.FinishDownloadSize and file_size.
	/// </summary>
	float _fCurrentProgress;			//!< DL中の現在のバーセンテージ.
	
	int _iDownloadCnt;					//!< DLの総ファイル数.
	
	int _iDownloadFinishCnt;			//!< DLした総ファイル数.
	
	double _iDownloadTotalSize;			//!< DLする総サイズ.
	
	double _iDownloadFinishSize;		//!< DL完了した総サイズ.
	
	double _iDownloadingTotalSize;		//!< DL中の総サイズ
	
	float _waitTime;					//!< DL中の待ち時間
	
	double _currentDataTransferRate;	//!< DL中の現在のDL速度.
	
	double _dataTransferRate;			//!< DL中の現在のDL速度.

	int _updateTransferRateCnt;			//!< 転送レート更新カウント

	int _disconnectCnt;					//!< DL中の切断カウント
	float _disconnectStartTime;			//!< DL中の切断開始時刻。

	bool _isUnzipping;					//!< 解凍中フラグ
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		_fCurrentProgress = 0.0f;
		_iDownloadCnt = 0;
		_iDownloadFinishCnt = 0;
		_iDownloadTotalSize = 0;
		_iDownloadFinishSize = 0;
		_iDownloadingTotalSize = 0;
		_currentDataTransferRate = 0;
		_dataTransferRate = 0;
		_updateTransferRateCnt = 0;
		_disconnectCnt = 0;
		_disconnectStartTime = 0.0f;
		_isUnzipping = false;
	}

	/// <summary>
	/// Sets the f current progress.
	/// </summary>
	/// <value>The f current progress.</value>
	public float FCurrentProgress
	{
		set
		{
			this._fCurrentProgress = value;
		}
		get
		{
			return this._fCurrentProgress;
		}
	}

	/// <summary>
	/// Sets the i download cnt.
	/// </summary>
	/// <value>The i download cnt.</value>
	public int IDownloadCnt
	{
		set
		{
			this._iDownloadCnt = value;
		}
		get
		{
			return this._iDownloadCnt;
		}
	}
	
	/// <summary>
	/// Sets the i download finish cnt.
	/// </summary>
	/// <value>The i download finish cnt.</value>
	public int IDownloadFinishCnt
	{
		set
		{
			this._iDownloadFinishCnt = value;
		}
		get
		{
			return this._iDownloadFinishCnt;
		}
	}
	
	/// <summary>
	/// Sets the i download finish size.
	/// </summary>
	/// <value>The i download finish size.</value>
	public double IDownloadFinishSize
	{
		set
		{
			this._iDownloadFinishSize = value;
		}
		get
		{
			return this._iDownloadFinishSize;
		}
	}

	/// <summary>
	/// Sets the i downloading total size.
	/// </summary>
	/// <value>The i downloading total size.</value>
	public double IDownloadingTotalSize
	{
		set
		{
			this._iDownloadingTotalSize = value;
		}
		get
		{
			return this._iDownloadingTotalSize;
		}
	}
	
	/// <summary>
	/// Sets the i download total size.
	/// </summary>
	/// <value>The i download total size.</value>
	public double IDownloadTotalSize
	{
		set
		{
			this._iDownloadTotalSize = value;
		}
		get
		{
			return this._iDownloadTotalSize;
		}
	}

	/// <summary>
	/// Sets the current data transfer rate.
	/// </summary>
	/// <value>The current data transfer rate.</value>
	public double CurrentDataTransferRate
	{
		set
		{
			this._currentDataTransferRate = value;
		}
		get
		{
			return this._currentDataTransferRate;
		}
	}

	/// <summary>
	/// Gets the data transfer rate.
	/// </summary>
	/// <value>The data transfer rate.</value>
	public double DataTransferRate
	{
		get
		{
			return this._dataTransferRate;
		}
	}

	/// <summary>
	/// 転送レートアップデートカウンタを取得する。値がUpdateTransferRateDiv未満だと転送レートの計算が不安定となる。
	/// </summary>
	/// <value>The update transfer rate cnt.</value>
	public int UpdateTransferRateCnt
	{
		get
		{
			return this._updateTransferRateCnt;
		}
	}

	/// <summary>
	/// 切断カウントを取得する
	/// </summary>
	/// <value>The disconnec cnt.</value>
	public int DisconnecCnt
	{
		get
		{
			return this._disconnectCnt;
		}
	}

	/// <summary>
	/// 切断時刻を取得する
	/// </summary>
	/// <value>The disconnect start time.</value>
	public float DisconnectStartTime
	{
		get
		{
			return this._disconnectStartTime;
		}
	}

	/// <summary>
	/// Sets a value indicating whether this <see cref="ResourceDLFileInfo"/> is unzipping.
	/// </summary>
	/// <value><c>true</c> if is unzipping; otherwise, <c>false</c>.</value>
	public bool IsUnzipping
	{
		set
		{
			this._isUnzipping = value;
		}
		get
		{
			return this._isUnzipping;
		}
	}
	
	/// <summary>
	/// 転送レートの算出を行う。算出するにはUpdateTransferRateDivの数だけこのメソッドが呼ばれる必要がある。
	/// </summary>
	/// <returns>The transfer rate.</returns>
	/// <param name="waitTime">Wait time.</param>
	public double UpdateTransferRate(float waitTime)
	{
		// When no bytes arrived since the last call, the average, wait time and counter stay
		// unchanged.
		if(_currentDataTransferRate != 0.0)
		{
			if(_dataTransferRate == 0.0)
			{
				_dataTransferRate = _currentDataTransferRate;
			}
			else
			{
				// Exponential moving average with weight 0.12 on the new sample. For example, an
				// old value of 10 and a new one of 20 give 11.2.
				_dataTransferRate = _currentDataTransferRate * 0.12 + _dataTransferRate * 0.88;
			}
			
			_waitTime = waitTime;
			// The accumulator is cleared so that the next interval sums only new progress.
			_currentDataTransferRate = 0.0;
			_updateTransferRateCnt++;
		}
		
		return _dataTransferRate;
	}
	
	
	/// <summary>
	/// リソースDLした総ファイル数、総ファイルサイズを算出する
	/// </summary>
	public void SetFileInfo(int cnt, double totalSize)
	{
		this._iDownloadCnt = cnt;
		this._iDownloadTotalSize = totalSize;
	}
	
	
	/// <summary>
	/// DL中の進捗状況を更新する
	/// </summary>
	/// <param name="finSize">Fin size.</param>
	/// <param name="curCnt">Current count.</param>
	/// <param name="curSize">Current size.</param>
	public void UpdateDownloadingTotalSize(float finSize, int curCnt, float curSize)
	{
		this._iDownloadFinishSize = finSize;
		// curCnt is the number of files still pending, so the finished count is the total minus
		// that.
		this._iDownloadFinishCnt = this._iDownloadCnt - curCnt;

		double preDownloadingTotalSize = _iDownloadingTotalSize;
		_iDownloadingTotalSize = _iDownloadFinishSize + curSize;
		// The rate accumulates the growth in downloaded size since the previous call, until
		// UpdateTransferRate consumes it.
		_currentDataTransferRate += (_iDownloadingTotalSize - preDownloadingTotalSize);
		
		//切断判定の情報を更新する。
		if(!_isUnzipping && _currentDataTransferRate == 0.0)
		{
			//ダウンロード速度が０の場合は、切断とみなす。
			if(_disconnectCnt == 0 )
			{
				// The stall start time is recorded only on the first zero sample, so the elapsed
				// stall keeps growing until progress resumes.
				_disconnectStartTime = Time.time;
			}
			_disconnectCnt = 1;
		}
		else
		{
			//切断時刻をリセット。
			_disconnectStartTime = 0.0f;
			_disconnectCnt = 0;
		}
	}
	
	/// <summary>
	/// Fs the total progress.
	/// </summary>
	/// <returns>The total progress.</returns>
	public float FTotalProgress()
	{
		float progress = 0.0f;
		if(_iDownloadTotalSize != 0)
		{
			progress = (float)(_iDownloadingTotalSize / _iDownloadTotalSize);
		}
		
		// Progress is clamped to 1, because a size reported at completion can exceed the server's
		// listed total.
		return (progress > 1.0f)? 1.0f : progress;
	}
	
	/// <summary>
	/// 1秒あたりのデータ転送速度を返す
	/// </summary>
	/// <returns>The transfer rate per sec.</returns>
	public double GetTransferRatePerSec()
	{
		if(_waitTime == 0.0f)
		{
			// Before the first rate update, the interval defaults to TRANSRATE_INTERVAL to avoid
			// dividing by zero.
			_waitTime = ResourceFileManager.TRANSRATE_INTERVAL;
		}
		
		return _dataTransferRate / _waitTime;
	}
	
	/// <summary>
	/// 残り転送量を返す
	/// </summary>
	/// <returns>The residual byte count.</returns>
	public double GetResidualByteCount()
	{
		double result = _iDownloadTotalSize - _iDownloadingTotalSize;
		if(result < 0.0f)
		{
			result = 0.0;
		}
		
		return result;
	}
	
	/// <summary>
	/// 残り必要秒数を返す
	/// </summary>
	/// <returns>The necessary time.</returns>
	public double GetNecessaryTime()
	{
		double dataTransferRate = GetTransferRatePerSec();
		// A zero rate returns 0 seconds rather than infinity, so "unknown" and "done" look the
		// same.
		if(dataTransferRate == 0.0)
		{
			return 0.0;
		}
		
		double residualByteCount = GetResidualByteCount();
		
		return (double)(GetResidualByteCount() / GetTransferRatePerSec());
	}
}


/// <summary>
/// 時間計測用クラス
/// </summary>
public class ResourceTimeWatcher
{
	private const float kINVALID_TIME = -1.0f;

	private float _seconds;

	private float _startTime = kINVALID_TIME;

	private float _endTime = kINVALID_TIME;

	/// <summary>
	/// Gets or sets the seconds.
	/// </summary>
	/// <value>The seconds.</value>
	public float Seconds
	{
		get
		{
			return _seconds;
		}
		set
		{
			_seconds = value;
		}
	}

	/// <summary>
	/// 秒数を初期化する
	/// </summary>
	public void InitializeSeconds()
	{
		_seconds = 0.0f;
	}

	/// <summary>
	/// 時間計測を開始する
	/// </summary>
	public float StartWatch()
	{
		_startTime = Time.time;

		return _startTime;
	}

	/// <summary>
	/// 時間計測を終了する
	/// </summary>
	public float EndWatch()
	{
		_endTime = Time.time;

		// Ending without a start measures zero rather than time since -1.
		if(_startTime == kINVALID_TIME)
		{
			_startTime = _endTime;
		}

		return GetElapsedTime();
	}

	/// <summary>
	/// 計測した時間を取得する
	/// </summary>
	/// <returns>The elapsed time.</returns>
	public float GetElapsedTime()
	{
		// The end time sits before the start when StartWatch is called again after an EndWatch; 0
		// is reported then.
		if(_endTime < _startTime)
		{
			return 0.0f;
		}

		return _endTime - _startTime;
	}
}
