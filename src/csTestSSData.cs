using UnityEngine;
using System.Collections;

/// <summary>
/// Serves as the per-sprite debug record that csTestSS.addChara fills. Every 0.5 s it makes sure a
/// status label exists under its object and rewrites the label with the target name, index,
/// animation step, play count and play state of the sibling SsSprite.
/// </summary>
public class csTestSSData : MonoBehaviour {
	public GameObject	_target ;
	public int			_idx ;
	public string		_dir ;
	public string		_filename ;
	public int			_anim ;
	public UIFont		_font ;

	private UILabel 	_label 	= null;
	SsSprite _sprite = null;

	void Start () {

		// The sprite sits on the same object, where addChara added it.
		_sprite = this.gameObject.GetComponent<SsSprite>();		// アニメーション

		StartCoroutine ( this.UpdateView() );
	}

	/// <summary>
	/// UILabelを作成
	/// </summary>
	private void CreateInstance() {
		// 初回のみ処理されるようにしておく
		UILabel label = this.gameObject.GetComponentInChildren<UILabel>() ;
		// A new label is created only if none exists in the children. It is parented here, so
		// later passes find it and skip creation.
		if( label == null ) {

			GameObject labelInstance = new GameObject( "Label_stat") ;
			_label = labelInstance.AddComponent<UILabel>() ;			// ラベル
			
			_label.bitmapFont = this._font ;
			_label.fontSize = 25 ;				// 文字のフォントサイズ
			
			UIWidget widget = labelInstance.AddComponent<UIWidget>() ;	// ウィジェット
			widget.depth = 3 ;											// 深度(NGUI
			// The label is placed at y 250, 270, 290 or 310 (Random.Range(0,4) on ints gives 0 to
			// 3).
			labelInstance.transform.parent = this.gameObject.transform ;

			// 指定のポジションにLocalで反映
			labelInstance.transform.localPosition = new Vector3( 
		                 0.0f, 250.0f + 20.0f*Random.Range(0, 4 ), 1.0f);
		}
	}

	/// <summary>
	/// 表示更新
	/// </summary>
	IEnumerator UpdateView() {

		while( true ) {
			
			yield return new WaitForSeconds( 0.5f ) ;
			this.CreateInstance();

			if( _label.bitmapFont == null ) {
				_label.bitmapFont = this._font ;
			}
			
			// 文字情報
			string stat = null;
			if( _sprite != null ) {
				stat = _sprite.IsPlaying() ? "PLAY" : "STOP" ;
			}

			// A positive PlayCount is shown as the number and otherwise as "LOOP". Without a
			// sprite, both playCnt and stat are null and print as empty.
			string playCnt = ( _sprite == null ) ? null : ( 0 < _sprite.PlayCount ) ? string.Empty + _sprite.PlayCount : "LOOP";
			_label.text = "NAME:"+_target.name 
					+",IDX:"+ _idx
					+",ANIM:"+ this._anim
					+",PLAYCNT:"+ playCnt
						+",STATUS:"+ stat ;
		}
	}
}
