/*
 * Provides a lighting test panel over a sprite character and two alternative backgrounds. Start
 * applies every current setting once through the setters so the scene matches the initial flags.
 * In the panel, each button flips a flag or increments an index and then calls the matching
 * setter. The setters swap shaders between Sprites/Diffuse and Sprites/Default, switch between
 * spot and point light, move the character in Z, and pick light colours and intensities from
 * serialized arrays. Each index wraps to 0 inside its setter.
 */
using UnityEngine;
using Prime31;

public class csTestLightMove : MonoBehaviourGUI {

	[SerializeField] private SsSprite		_bg ;
	[SerializeField] private UITexture		_texture ;
	[SerializeField] private SsSprite		_ch ;
	[SerializeField] private Light			_spotLight ;
	[SerializeField] private Light 			_pointLight ;
	[SerializeField] private Light 			_directionalLight ;

	/// <summary>
	/// True while the button column is shown; "change" sets it and the test animation or "CLOSE"
	/// clears it.
	/// </summary>
	private bool _isChangeMode		= false ;

	private bool _isChDiffuse		= true;
	private bool _isBGDiffuse		= true;
	private bool _isBacklighting 	= false;

	[SerializeField] private Color[] 	_lightColor ;
	/// <summary>
	/// Index into _lightColor. The start value 1 selects the second colour, or wraps to 0 if the
	/// array is shorter.
	/// </summary>
	private byte _byLightColor			= 1 ;
	[SerializeField] private float[] 	_lightIntensitys ;
	/// <summary>
	/// Index into _lightIntensitys. It starts at 4, which is the fifth entry, or 0 if fewer than
	/// five exist.
	/// </summary>
	private byte _byLightIntensity		= 4 ;
	[SerializeField] private float[]	_directionLightIntensitys ;
	private byte _byDirectionLightIntensity		= 1 ;

	/// <summary>
	/// Start()
	/// </summary>
	void Start () {

		this.Init ();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Init() {

		// マテリアルをDIFFUSEにセット
		this.setChMaterial() ;
		// Only the background that is active at this moment has its shader set.
		this.setBGMaterial() ;

		// バックライトを設定
		this.setChBackLighting() ;

		this.setLightColor() ;
		this.setLightIntensity() ;
		this.setDirectionLightIntensity() ;
	}

	/// <summary>
	/// 設定ボタン表示
	/// </summary>
	void OnGUI() {

		// These are two separate ifs, so a click on "change" also draws the full column in the
		// same OnGUI pass.
		if( ! this._isChangeMode ) {

			if( GUI.Button( new Rect (0, 0, 100, 80), "change") ) {
				this._isChangeMode = true ;
			}
		}
		if( this._isChangeMode ) {

			beginColumn();
			if( GUILayout.Button( ( _isChDiffuse ) ? "CH DIFFUSE ON" 	: "CH DIFFUSE OFF" ) ) {

				_isChDiffuse = ! _isChDiffuse ;
				this.setChMaterial() ;
			}

			if( GUILayout.Button( ( _isBGDiffuse ) ? "BG DIFFUSE ON" 	: "BG DIFFUSE OFF" ) ) {
				
				_isBGDiffuse = ! _isBGDiffuse ;
				this.setBGMaterial() ;
			}

			if( GUILayout.Button( ( _isBacklighting ) ? "BACKLIGHT ON" 	: "BACKLIGHT OFF" ) ) {

				_isBacklighting = ! _isBacklighting ;
				this.setChBackLighting() ;
			}

			// 切り替え
			if( GUILayout.Button( "Change BG" ) ) {

				// The texture and the sprite background are flipped independently. Shaders are not
				// reapplied here; the next BG diffuse toggle affects whichever one is then active.
				this._texture.gameObject.SetActive(
					! this._texture.gameObject.activeSelf
				) ;
				this._bg.gameObject.SetActive(
					! this._bg.gameObject.activeSelf
				) ;
			}

			// ライトカラー
			if( GUILayout.Button( "CHANGE COLOR= " + _byLightColor ) ) {

				// The byte is only incremented here; setLightColor performs the wrap. For example,
				// with 3 colours, 2 becomes 3 and is then reset to 0.
				_byLightColor ++ ;
				this.setLightColor() ;
			}

			// ライトの光度
			if( GUILayout.Button( "CHANGE LIGHT INTENSITY = " + _byLightIntensity) ) {

				_byLightIntensity ++ ;
				this.setLightIntensity() ;
			}

			// 平行光源の光度
			if( GUILayout.Button( "CHANGE DIRECTION LIGHT INTENSITY = " + _byDirectionLightIntensity ) ) {
				
				_byDirectionLightIntensity ++ ;
				this.setDirectionLightIntensity() ;
			}

			// テスト実行
			if( GUILayout.Button( "ANIMATION 01" ) ) {

				// ライトを対象に設定
				Light target =_isBacklighting ? _spotLight : _pointLight ;

				// Whichever light is active is placed at x -2.540255, y 0. Its "MoveLeftToRight"
				// iTween event is then played, and the panel closes.
				csAssistFunc.LocalTransformSetXAndY( target.gameObject.transform, -2.540255f, 0.0f ) ;

				// テスト用アニメーションセット
				iTweenEvent tween = iTweenEvent.GetEvent( target.gameObject, "MoveLeftToRight" ) ;
				tween.Play() ;

				this._isChangeMode = false ;
			}

			if( GUILayout.Button( "CLOSE" ) ) {
				this._isChangeMode = false ;
			}

			endColumn() ;



		}
	}

	/// <summary>
	/// マテリアルを変更
	/// </summary>
	private void setChMaterial() {

		// キャラ
		for( int i=0; i < this._ch._materials.Length; i++ ) {

			// The shader is changed on each material object the character sprite holds.
			Material mat = this._ch._materials[ i ] ;

			// マテリアルをDIFFUSEにする
			if( this._isChDiffuse ) {
				mat.shader 	= Shader.Find("Sprites/Diffuse");
			}
			else {
				mat.shader = Shader.Find("Sprites/Default");
			}
		}
	}

	/// <summary>
	/// マテリアルを変更
	/// </summary>
	private void setBGMaterial() {
		
		// 背景
		if( this._texture.gameObject.activeSelf ) {

			// In the texture branch, only the UITexture's single material is switched.
			Material mat = this._texture.material ;

			// マテリアルをDIFFUSEにする
			if( this._isBGDiffuse ) {
				mat.shader 	= Shader.Find("Sprites/Diffuse");
			}
			else {
				mat.shader = Shader.Find("Sprites/Default");
			}
		}
		else if( this._bg.gameObject.activeSelf ) {
			for( int i=0; i < this._bg._materials.Length; i++ ) {
				
				Material mat = this._bg._materials[ i ] ;

				// マテリアルをDIFFUSEにする
				if( this._isBGDiffuse ) {
					mat.shader 	= Shader.Find("Sprites/Diffuse");
				}
				else {
					mat.shader = Shader.Find("Sprites/Default");
				}
			}

		}
	}

	/// <summary>
	/// バックライト 表示
	/// </summary>
	private void setChBackLighting() {

		// on/offする（スポットライト）
		this._spotLight.gameObject.SetActive( this._isBacklighting ) ;
		// The spot light and point light are always in opposite states. Backlight mode uses the
		// spot light and moves the character to Z -400; otherwise the character sits at Z -1.
		this._pointLight.gameObject.SetActive( ! this._isBacklighting ) ;

		// オブジェクトの位置変更
		if( this._isBacklighting ) {

			// Z位置変更
			csAssistFunc.LocalTransformSetZ( this._ch.gameObject.transform, -400.0f ) ;

			// ライトを付ける
			this._spotLight.gameObject.SetActive( true ) ;
		}
		else {

			// Z位置変更
			csAssistFunc.LocalTransformSetZ( this._ch.gameObject.transform, -1.0f ) ;
		}
	}

	/// <summary>
	/// ライトカラーを設定
	/// </summary>
	private void setLightColor() {

		// The wrap happens before indexing, so an index past the end is shown as entry 0 from then
		// on.
		if( this._byLightColor >= this._lightColor.Length ) {
			this._byLightColor = 0 ;
		}

		this._spotLight.color  = this._lightColor[ this._byLightColor ] ;
		this._pointLight.color = this._lightColor[ this._byLightColor ] ;
	}

	/// <summary>
	/// 光度の値を設定
	/// </summary>
	private void setLightIntensity() {

		if( this._byLightIntensity >= this._lightIntensitys.Length ) {
			this._byLightIntensity = 0 ;
		}
		
		this._spotLight.intensity  = this._lightIntensitys[ this._byLightIntensity ] ;
		this._pointLight.intensity = this._lightIntensitys[ this._byLightIntensity ] ;
	}

	/// <summary>
	/// 平行光源の光度を設定
	/// </summary>
	private void setDirectionLightIntensity() {
		
		// The directional light has its own intensity array and index, wrapped the same way.
		if( this._byDirectionLightIntensity >= this._directionLightIntensitys.Length ) {
			this._byDirectionLightIntensity = 0 ;
		}
		
		this._directionalLight.intensity = this._directionLightIntensitys[ this._byDirectionLightIntensity ] ;
	}
}
