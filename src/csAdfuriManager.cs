/*
 * Tracks the reward-movie lifecycle as a state machine over AdfuriStatus. setMovie moves Ready to
 * ReadyProc and asks the reward utility to reload, MovieRewardCallback advances the state on
 * status codes sent back to this GameObject, and playMovie is accepted only from PlayForReady.
 * Each finish or failure returns the state to Ready and calls the delegate stored by the request
 * that started it. Starting a new request clears the other delegate, so at most one is held at a
 * time.
 */
using UnityEngine;


public class csAdfuriManager : SingletonMonoBehaviour<csAdfuriManager> {
	public enum AdfuriStatus{
		None,
		Ready,		//準備可能状態(adfの準備は行ってない)
		ReadyProc,	//準備中
		PlayForReady,	//再生可能状態
		PlayProc,	//再生準備中
		Playing,	//再生中
	};
	//delegates
	public delegate void ReadyFinished(bool isSuccess);			//成功の場合true
	public delegate void PlayFinished(bool isSuccess);

	private ReadyFinished _evReadyFinished;
	private PlayFinished _evPlayFinished;
	private AdfuriStatus _status;

	private AdfurikunMovieRewardUtility getAdfuri{
		get{return AdfurikunMovieRewardUtility.instance;}
	}


	override protected void Awake(){
		base.Awake();
		DontDestroyOnLoad(base.gameObject);
	}
	
	// Use this for initialization
	void Start () {
		_status = AdfuriStatus.Ready;
		// Registers this GameObject as the target the utility sends MovieRewardCallback messages
		// to.
		getAdfuri.setMovieRewardSrcObject(this.gameObject);
	}

	public bool isEnableMoviePlay(){
		//再生呼び出し可能
		return (_status == AdfuriStatus.PlayForReady);
	}

	/// <summary>
	/// Queries the utility directly and, if the movie is no longer prepared while the state says
	/// PlayForReady, drops back to Ready so setMovie can be called again.
	/// </summary>
	public bool isPreprePlay(){
		bool ret = getAdfuri.isPreparedMovieReward();
		//状態を調整
		if((!ret) && (_status == AdfuriStatus.PlayForReady)){
			_status = AdfuriStatus.Ready;
		}
		return ret;
	}

	//adfuri用 動画を再生準備する
	public void setMovie(ReadyFinished ev){
		MyDebug.Log("ADFURI ======  SETMOVIE");
		if(_status != AdfuriStatus.Ready){
			return;		//再生状態中は、先読み処理はできない
		}
		MyDebug.Log("ADFURI ======  SETMOVIE2");
		_status = AdfuriStatus.ReadyProc;
		getAdfuri.reloadMovieReward();
		// Only one delegate is held at a time: the ready callback replaces any earlier play
		// callback.
		_evPlayFinished = null;
		_evReadyFinished  = ev;
	}

	//adfuri用 動画を再生する
	public void playMovie(PlayFinished ev){
		if(!isEnableMoviePlay()){
			return;		//再生可能状態ではない
		}
		
		_status = AdfuriStatus.PlayProc;
		getAdfuri.playMovieReward();
		_evReadyFinished = null;
		_evPlayFinished = ev;
	}
	
	//adfuri用 デリゲートを消す
	public void resetDelegates(){
		_evPlayFinished = null;
		_evReadyFinished = null;
	}

	//ADFURI用　GameObject宛
	//動画の再生、再生終了を延長する処理
	//設定：adfurmanager_info.prefabにて
	//	Game Object→MovieRewardCallback(ArrayList vars)
	private void MovieRewardCallback(System.Collections.ArrayList vars) {
		//i/o
		if ((vars == null) || (vars.Count == 0)) {
			// if no message -> return
			return;
		}
		// The first element is the status code, cast to the utility's ADF_MovieStatus; any other
		// elements are ignored.
		int res = (int)vars[0];
		MyDebug.Log("ADFURI ======  MovieRewardCallback = "+res);


		switch((AdfurikunMovieRewardUtility.ADF_MovieStatus)res){
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPreload:
			MyDebug.Log("ADFURI ======  STARTREADY");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.PrepareSuccess:
			MyDebug.Log("ADFURI ======  READY SUCCESS!!");
			// State checks make each status act only in the phase it belongs to, so a late or
			// repeated code for an earlier request changes nothing.
			if( this._status == AdfuriStatus.ReadyProc ) {
                MyDebug.Log("ADFURI ======  READY SUCCESS!!2");
				this._status = AdfuriStatus.PlayForReady;
                if (_evReadyFinished != null) {
                    _evReadyFinished(true);
                }
			}
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FailurePreload:
			// try another movie
			// or return to prepare the movie

			if( this._status == AdfuriStatus.ReadyProc ) {
				this._status = AdfuriStatus.Ready;
                if (_evReadyFinished != null) {
                    _evReadyFinished(false);
                }
			}
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPlaying:
			// Playing movie started
			if( this._status == AdfuriStatus.PlayProc ) {
				this._status = AdfuriStatus.Playing;
			}
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying:
			// Playing movie finished

			if( this._status == AdfuriStatus.Playing ) {
				this._status = AdfuriStatus.Ready;
                if (_evPlayFinished != null) {
                    _evPlayFinished(true);
                }
			}
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying:
			// Failed movie playing
			// do another playing function or continue the app
			if( (this._status == AdfuriStatus.Playing) || (this._status == AdfuriStatus.PlayProc) ) {
				this._status = AdfuriStatus.Ready;
                if (_evPlayFinished != null) {
                    _evPlayFinished(false);
                }
			}
			break;
		}
	}

	//adfuriを呼び出しチェックするか
	public bool isNeedCheckAdfuri(int coin) {
        //動画消費100コイン超はadfuri動画不要
        if (coin > 100) {
            return false;
        }
		return true;
    }
}
