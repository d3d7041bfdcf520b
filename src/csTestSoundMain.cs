/*
 * Runs a sound test scene. The title shows the current name from _filenames. Every sound in
 * _playSounds is set to that name, while _playSoundNext is set to the following name, wrapping
 * around the list. OnNext advances the index, updates all three targets and always shows an OK
 * popup. OnMoveToHome leaves to the home scene.
 */
using UnityEngine;

public class csTestSoundMain : csSceneBase {

	[SerializeField] private UILabel _labelTitle ;
	[SerializeField] private csPlaySound _playSoundNext ;		// 再生予約中サウンド
	[SerializeField] private csPlaySound[] _playSounds ;		// 再生中サウンド

	// リスト
	[SerializeField] private string[] _filenames = new string[] { 
				"se01",
				"se02",
				"se03",
				"se04",
				"se05",
				"se06",
				"se07",
				"se08",
				"se09",
				"se10",
				"se11",
				"se12",
				"se13",
				"se14",
				"se15"
	}  ;

	private uint _idx = 0 ;

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected  override void Start () {

		base.Start() ;

		csLabelCountupEffect label = _labelTitle.gameObject.GetComponent<csLabelCountupEffect>() ;
		// The title's count-up effect runs from 0 to 1000 over 5 s with easeInBounce and
		// ping-pongs.
		label.Play( 0,1000, 5.0f, iTween.EaseType.easeInBounce, iTween.LoopType.pingPong ) ;

		// タイトルに表示名を
		this._idx = 0 ;

		if( 0 < this._filenames.Length ) {
			_labelTitle.text = this._filenames[ this._idx ] ;
			
			foreach( csPlaySound playSound in this._playSounds ) {
				playSound.Filename = this._filenames[ this._idx ] ;
			}
			
			// The next name wraps. For example, with 15 names, index 14 gives (14+1)%15 = 0, which
			// is "se01".
			this._playSoundNext.Filename = this._filenames[ ( this._idx+1 ) % this._filenames.Length ] ;
		}
	}

	public void OnMoveToHome() {

		GM.MoveSceneHome() ;
	}

	/// <summary>
	/// The index advances modulo the list length and the same three targets are updated. With an
	/// empty list, only the popup is shown.
	/// </summary>
	public void OnNext() {

		//  メッセージテスト
		if( 0 < this._filenames.Length ) {
			
			// タイトルに表示名を
			this._idx = (uint)( ( this._idx + 1 ) % this._filenames.Length ) ;
			_labelTitle.text = this._filenames[ this._idx ] ;
			
			foreach( csPlaySound playSound in this._playSounds ) {
				playSound.Filename = this._filenames[ this._idx ] ;
			}

			this._playSoundNext.Filename = this._filenames[ ( this._idx+1 ) % this._filenames.Length ] ;
		}

		csPopup.showPopup( ePOPUP_TYPE.OK, "title", "message" ) ;
	}
}
