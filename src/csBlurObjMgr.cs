/*
 * Drives depth-of-field blur and shader-property effects across the objects drawn by a story
 * scene: talking characters, background sprites, effect CG sprites, effect background sprites, and
 * optionally front effects. Start swaps each object's material to a shader found by name, zeroes
 * its _BlurSize, and then runs a pass at strength 0. setDOF reads a named entry from the blur
 * works table and either applies it at once or tweens it with iTween. The tween's per-frame
 * callbacks (updateBlurShow, updateBlurDOFZ, updateShaderValueObjVal) fan out to the per-object
 * updaters. Blur updates share _dofZ (focus depth) and _rate (strength), and setBlur turns these
 * together with object depth and width into a _BlurSize value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csBlurObjMgr : MonoBehaviour {

	private const string kTYPE_BLUR_ON    = "bluron";
	private const string kTYPE_BLUR_OFF   = "bluroff";
	private const string kTYPE_DEPTH      = "depth";
	private const string kTYPE_SHADER     = "shader";
	/// <summary>
	/// Depth span used to normalise distances in setBlur. Only its absolute value is used there, so
	/// the sign does not change results.
	/// </summary>
	private const float  kMaxRange        = -800.0f;
	/// <summary>
	/// Pixel scale for the width-dependent term in setBlur.
	/// </summary>
	private const int    kBlurPixel       = 80;

	/// <summary>
	/// Source of every object list iterated here. Start dereferences it, so it must be assigned
	/// before the component starts.
	/// </summary>
	[SerializeField] csStoryDraw _draw                  = null;

	/// <summary>
	/// Focus depth. In blur on/off mode it stays fixed while the strength animates, and show-mode
	/// updates read it.
	/// </summary>
	private float _dofZ                                 = 0;
	/// <summary>
	/// Current blur strength. updateBlurShow writes it, and the depth case raises it from 0 to 1.
	/// Depth-mode updates for characters use it as their strength.
	/// </summary>
	private float _rate                                 = 0;
	private csObjGotoBlur [] _objs                      = null;
	private bool _isAnimationNow                        = false;
	/// <summary>
	/// When true, SpriteFrontEFs are skipped. setDOF resets it to true on every call, so
	/// setDOFFontOn only affects updates that run after it is called following setDOF.
	/// </summary>
	private bool _isExceptFront                         = true;
	/// <summary>
	/// Shader file name and property name chosen by the last shader-type entry.
	/// updateShaderValueObjVal reads both on every tween frame.
	/// </summary>
	private string sdname                               = null;
	private string sdvalue                              = null;

	static Dictionary<string, int> ov = new Dictionary<string, int>(){
		{kTYPE_BLUR_OFF, 0},
		{kTYPE_BLUR_ON,  1},
		{kTYPE_DEPTH,    2},
		{kTYPE_SHADER,   3},
	};

	//--------------------------------------------------------------
	/// <summary> only read </summary>
	//--------------------------------------------------------------
	public bool IsAnimationNow{
		// Set when setDOF starts a tween. It is cleared only by finishDOFAni, which runs on
		// completion of non-looping tweens or on "NONE".
		get{ return _isAnimationNow; }
	}

	//--------------------------------------------------------------
	///  <summary>描画開始直後に設定するステータスです</summary>
	//--------------------------------------------------------------
	void Start(){
		// Front effects are not given the blur shader here; only these four groups are.
		foreach(csTalkChar c in _draw.TalkChars) {
			setBlurShaderTalkChar(c);
		}
		foreach(csStoryBGImg c in _draw.SpriteBGs) {
			setBlurShaderBGImg(c);
		}
		foreach(csStoryBGImg c in _draw.SpriteEFCGs) {
			setBlurShaderBGImg(c);
		}
		foreach(csStoryBGImg c in _draw.SpriteEFBGs) {
			setBlurShaderBGImg(c);
		}

		// setBlur multiplies by value, so a strength of 0 writes 0 to every _BlurSize found.
		updateBlurObjVal(0.0f, true);
	}

	//--------------------------------------------------------------
	/// <summary> DOBフォアグラウンド前面の演出を含めるか否か </summary>
	//--------------------------------------------------------------
	public void setDOFFontOn(){
		_isExceptFront = false;
	}

	//--------------------------------------------------------------
	/// <summary> DOBフォアグラウンド前面の演出を含めるか否か </summary>
	//--------------------------------------------------------------
	public void setDOF(string dof){

		_isExceptFront = true;	
		// A null or empty key leaves the current effect running, but the front flag has already
		// been reset.
		if (string.IsNullOrEmpty(dof)) {
			return;
		}
		if (dof.Equals("NONE")) {
			// "NONE" stops any tween, clears the animation flag, and sets _rate and all blur to 0
			// through the show path.
			iTween.Stop(this.gameObject);
			finishDOFAni();
			hideObjs();
			updateBlurShow(0.0f);	
			return;	
		}

		// Stops any running tween on this object first, so callbacks from an earlier effect do not
		// keep writing values over the new one.
		iTween.Stop (this.gameObject);
		// An unknown key yields null and nothing happens. The indexers below throw if the entry
		// lacks any of the listed keys.
		Dictionary<string, string> dofInfo = C.GM().StrMgr.BlurWorks.getDic(dof);

		if (null != dofInfo) {

			string type  = dofInfo ["type"];

			float curDof = csAssistFunc.ToFloat(dofInfo ["to"]);
			float lastDof = csAssistFunc.ToFloat(dofInfo ["from"]);
			float rate = csAssistFunc.ToFloat(dofInfo ["blur_rate"]);
			float duration = csAssistFunc.ToFloat(dofInfo ["duration"]);
			float delay = csAssistFunc.ToFloat(dofInfo ["delay"]);
			string ease_type = dofInfo ["ease_type"];
			string loop_type = dofInfo ["loop_type"];
			string shaderIdx = dofInfo ["shader_idx"];

			// A type matching none of the cases does nothing, apart from the stop done above.
			switch (type) {

			// Blur on/off keeps the focus depth fixed ("to" for on, "from" for off) and moves the
			// strength from the current _rate to blur_rate.
			case kTYPE_BLUR_ON:
			case kTYPE_BLUR_OFF:
				showObjs();
				// With no duration and no delay the value is applied immediately, and no
				// completion callback is needed.
				if (duration == 0 && delay == 0) {
					_dofZ = type.Equals (kTYPE_BLUR_ON) ? curDof : lastDof;
					updateBlurShow(rate);
				} else {
					_isAnimationNow = true;
					Hashtable ht = new Hashtable ();
					// Starts from the current _rate, so a new tween continues from the last
					// strength that was applied.
					ht.Add ("from", _rate);
					ht.Add ("to", rate);
					ht.Add ("time", duration);
					ht.Add ("delay", delay);
					ht.Add ("onupdate", "updateBlurShow");
					ht.Add ("easetype", ease_type);
					ht.Add ("looptype", loop_type);
					// Only non-looping tweens get oncomplete. Looping ones leave _isAnimationNow
					// true until a later "NONE".
					if( loop_type.Equals("none") ){
						ht.Add ("oncomplete", "finishDOFAni");
						ht.Add ("oncompletetarget", this.gameObject);
					}
					iTween.ValueTo (this.gameObject, ht);
				}
				// Stores the focus depth that show-mode updates read. In the immediate branch this
				// matches the value set above.
				if (type.Equals (kTYPE_BLUR_ON)) {
					_dofZ = curDof;
				} else {
					_dofZ = lastDof;					
				}
				break;
			// Depth mode animates the focus depth from "from" to "to" at a fixed strength. A
			// strength of 0 would give no blur at all, so it is lifted to 1.
			case kTYPE_DEPTH:
				if( _rate == 0.0f){
					_rate = 1.0f;
				}
				showObjs();
				if (duration == 0 && delay == 0) {
					// Characters use _rate as their strength here, while background images use a
					// fixed 1.0 (see updateBlurBGImg).
					updateBlurDOFZ(curDof);
				} else {
					_isAnimationNow = true;
					Hashtable ht = new Hashtable ();
					ht.Add ("from", lastDof);
					ht.Add ("to", curDof);
					ht.Add ("time", duration);
					ht.Add ("delay", delay);
					ht.Add ("onupdate", "updateBlurDOFZ");
					ht.Add ("easetype", ease_type);
					ht.Add ("looptype", loop_type);
					if( loop_type.Equals("none") ){
						ht.Add ("oncomplete", "finishDOFAni");
						ht.Add ("oncompletetarget", this.gameObject);
					}
					iTween.ValueTo (this.gameObject, ht);					
				}
				// Records the target depth. The tween's intermediate values go only to
				// updateBlurDOFZ and are never stored in _dofZ.
				_dofZ = curDof;
				break;
			// shader_idx selects a shader-value entry. Its "name" keys the shader table, which
			// gives the shader file name that is matched against each material's shader name, and
			// the property to set. This case leaves _rate and _dofZ untouched.
			case kTYPE_SHADER:
				Dictionary<string, string> dicShaderValue = C.GM().StrMgr.ShaderValues.getDic(shaderIdx);

				string shaderValueName = dicShaderValue["name"];
				Dictionary<string, string> dicShader = C.GM().StrMgr.Shaders.getDic( shaderValueName );
				sdname  = dicShader["file_name"];
				sdvalue = dicShaderValue["property"];

				if (duration == 0 && delay == 0) {
					// Writes "to" straight into the property, with no blur calculation.
					updateShaderValueObjVal(curDof);
				} else {
					_isAnimationNow = true;
					Hashtable ht = new Hashtable ();
					ht.Add ("from", lastDof);
					ht.Add ("to", curDof);
					ht.Add ("time", duration);
					ht.Add ("delay", delay);
					ht.Add ("onupdate", "updateShaderValueObjVal");
					ht.Add ("easetype", ease_type);
					ht.Add ("looptype", loop_type);
					if( loop_type.Equals("none") ){
						ht.Add ("oncomplete", "finishDOFAni");
						ht.Add ("oncompletetarget", this.gameObject);
					}
					iTween.ValueTo (this.gameObject, ht);
				}
				break;
			}
		}
	}

	//--------------------------------------------------------------
	///  <summary> DOF表示処理完了 </summary>
	//--------------------------------------------------------------
	private void finishDOFAni(){
		// Called by iTween through oncomplete and directly by the "NONE" path.
		_isAnimationNow = false;
	}

	//--------------------------------------------------------------
	///  <summary> DOFで使うオブジェクトの表示演出分処理を書く </summary>
	//--------------------------------------------------------------
	private void showObjs(){

	}

	//--------------------------------------------------------------
	///  <summary> DOFで使うオブジェクトを非表示に設定します </summary>
	//--------------------------------------------------------------
	private void hideObjs(){

	}

	//--------------------------------------------------------------
	///  <summary> DOFで使うオブジェクトの表示を更新し、且つ演出を含める </summary>
	//--------------------------------------------------------------
	private void updateBlurShow( float val ){
		// Keeps the strength so the next blur tween starts from it and depth mode reuses it for
		// characters.
		_rate = val;
		updateBlurObjVal(val,  true);
	}

	//--------------------------------------------------------------
	///  <summary> DOFで使うオブジェクトの表示を更新し、且つ演出を含めない </summary>
	//--------------------------------------------------------------
	private void updateBlurDOFZ( float val ){
		// Here val is a focus depth, not a strength.
		updateBlurObjVal(val,  false);
	}

	//--------------------------------------------------------------
	///  <summary> DOFで使うオブジェクトの表示を値に基づいて更新 </summary>
	//--------------------------------------------------------------
	/// <param name="isShowAnimation">表示する時は演出分処理を加え、消していく時は演出分処理を含めないように設定している</param>
	//--------------------------------------------------------------
	private void updateBlurObjVal( float val, bool isShowAnimation ){

		// Each object's blur is computed independently from its own depth and width, so the order
		// of the groups does not matter.
		foreach(csTalkChar c in _draw.TalkChars) {
			updateBlurTalkChar(c, val, isShowAnimation);
		}
		foreach(csStoryBGImg c in _draw.SpriteBGs) {
			updateBlurBGImg(c, val, isShowAnimation);
		}
		foreach(csStoryBGImg c in _draw.SpriteEFCGs) {
			updateBlurBGImg(c, val, isShowAnimation);
		}
		foreach(csStoryBGImg c in _draw.SpriteEFBGs) {
			updateBlurBGImg(c, val, isShowAnimation);
		}
		// Front effects are included only after setDOFFontOn.
		if (!_isExceptFront) {
			foreach (csStoryBGImg c in _draw.SpriteFrontEFs) {
				updateBlurBGImg (c, val, isShowAnimation);
			}
		}
	}

	//--------------------------------------------------------------
	///  <summary> シェーダーを使用している時の値更新処理 </summary>
	//--------------------------------------------------------------
	private void updateShaderValueObjVal(float val){

		// If sdname or sdvalue is empty, every per-object updater returns without changes.
		foreach(csTalkChar c in _draw.TalkChars) {
			updateShadersTalkChar(c, sdname, sdvalue, val);
		}
		foreach(csStoryBGImg c in _draw.SpriteBGs) {
			updateShaderValue(c, sdname, sdvalue, val);
		}
		foreach(csStoryBGImg c in _draw.SpriteEFCGs) {
			updateShaderValue(c, sdname, sdvalue, val);
		}
		foreach(csStoryBGImg c in _draw.SpriteEFBGs) {
			updateShaderValue(c, sdname, sdvalue, val);
		}
		if (!_isExceptFront) {
			foreach (csStoryBGImg c in _draw.SpriteFrontEFs) {
				updateShaderValue (c, sdname, sdvalue, val);
			}
		}
	}
		
	//-------------------------------------------------------------------------------
	/// <summary>
	/// シェーダーをblurに設定する
	/// </summary>
	//-------------------------------------------------------------------------------
	private void setBlurShaderTalkChar(csTalkChar obj){
		Material matW = obj.TexRear.material;
		Material matN = obj.TexFront.material;
		// Materials whose name is "Default" are left unchanged. Any other material gets the shader
		// named "Default" with _BlurSize set to 0.
		if (matW != null && !matW.name.Equals("Default")) {
			matW.shader = Shader.Find ("Default");
			matW.SetFloat ("_BlurSize", 0);
		}
		if (matN != null && !matN.name.Equals("Default")) {
			matN.shader = Shader.Find ("Default");
			matN.SetFloat ("_BlurSize", 0);
		}
	}

	//-------------------------------------------------------------------------------
	/// <summary>
	/// ぼかしを設定します
	/// </summary>
	//-------------------------------------------------------------------------------
	private void updateBlurTalkChar( csTalkChar obj, float val, bool isShowAnimation){
		float ratio = 0.0f;
		if( isShowAnimation ){
			// Show mode uses the stored focus depth with val as strength. Depth mode uses val as
			// focus depth with _rate as strength.
			ratio = setBlur( _dofZ, obj.transform.localPosition.z, kMaxRange, val, obj.getWidth());
		} else {
			ratio = setBlur( val, obj.transform.localPosition.z, kMaxRange, _rate, obj.getWidth());
		}

		Material matW = obj.TexRear.material;
		Material matN = obj.TexFront.material;

		// Materials whose shader has no _BlurSize property are skipped rather than written.
		if (matW != null && matW.HasProperty( "_BlurSize" )) {
			matW.SetFloat ("_BlurSize", ratio);
		}
		if (matN != null && matN.HasProperty( "_BlurSize" )) {
			matN.SetFloat ("_BlurSize", ratio);
		}

		//立ち絵表情差分
		UIUnityRenderer ur = obj.AniSpriteE.GetComponent<UIUnityRenderer>();
		// Every material returned by getMats gets the same ratio as the main textures.
		if(ur != null){
			Material[] rends = ur.getMats();
			foreach(Material m in rends){			
				if( m != null && m.HasProperty( "_BlurSize" ) ){
					m.SetFloat ("_BlurSize", ratio);
				}
			}			
		}

		//立ち絵モーション
		UIUnityRenderer urM = obj.AniSpriteM.GetComponent<UIUnityRenderer>();
		if(urM != null){
			Material[] rends = urM.getMats();
			foreach(Material m in rends){			
				if( m != null && m.HasProperty( "_BlurSize" ) ){
					m.SetFloat ("_BlurSize", ratio);
				}
			}			
		}

	}

	//-------------------------------------------------------------------------------
	/// <summary>
	/// シェーダーをblurに設定する
	/// </summary>
	//-------------------------------------------------------------------------------
	private void setBlurShaderBGImg(csStoryBGImg obj){
		Material mat = obj.Tex.material;
		// Same rule as for characters: a material named "Default" is left as it is.
		if (mat != null && !mat.name.Equals("Default")) {
			mat.shader = Shader.Find ("Default");
			mat.SetFloat ("_BlurSize", 0);
		}
	}


	//-------------------------------------------------------------------------------
	/// <summary>
	/// 特定のプロパティにシェーダー値を適用
	/// </summary>
	//-------------------------------------------------------------------------------
	private void updateShadersTalkChar(csTalkChar obj, string shaderName, string propertyName, float val){

		// Returns without changes when there is no object or no shader or property name, for
		// example before any shader-type entry has been read.
		if( obj == null || string.IsNullOrEmpty(shaderName) || string.IsNullOrEmpty(propertyName) ){
			return;
		}

		Material matW = obj.TexRear.material;
		Material matN = obj.TexFront.material;

		// Only materials currently using the named shader and exposing the property are changed,
		// so other objects keep their values.
		if ( matW != null && matW.shader != null && matW.shader.name.Equals(shaderName) && matW.HasProperty( propertyName )) {
			matW.SetFloat (propertyName, val);
		}
		if (matN != null && matN.shader != null && matN.shader.name.Equals(shaderName) &&  matN.HasProperty( propertyName )) {
			matN.SetFloat (propertyName, val);
		}

		//立ち絵表情差分
		UIUnityRenderer ur = obj.AniSpriteE.GetComponent<UIUnityRenderer>();
		if(ur != null){
			Material[] rends = ur.getMats();
			foreach(Material m in rends){			
				if( m != null && m.shader != null && m.shader.name.Equals(shaderName) && m.HasProperty( propertyName ) ){
					m.SetFloat ( propertyName, val );
				}
			}			
		}

		//立ち絵モーション
		UIUnityRenderer urM = obj.AniSpriteM.GetComponent<UIUnityRenderer>();
		if(urM != null){
			Material[] rends = urM.getMats();
			foreach(Material m in rends){			
				if( m != null && m.shader != null && m.shader.name.Equals(shaderName) && m.HasProperty( propertyName ) ){
					m.SetFloat ( propertyName, val );
				}
			}			
		}

	}

	//-------------------------------------------------------------------------------
	/// <summary>
	/// ぼかしを設定します
	/// </summary>
	//-------------------------------------------------------------------------------
	private void updateBlurBGImg( csStoryBGImg obj, float val, bool isShowAnimation){
		float ratio = 0.0f;
		if( isShowAnimation ){
			ratio = setBlur( _dofZ, obj.transform.localPosition.z, kMaxRange, val, obj.getWidth());
		} else {
			// Background images in depth mode always use a strength of 1.0, regardless of _rate.
			ratio = setBlur( val, obj.transform.localPosition.z, kMaxRange, 1.0f, obj.getWidth());
		}
		Material mat = obj.Tex.material;
		if (mat != null && mat.HasProperty( "_BlurSize" )) {
			mat.SetFloat ("_BlurSize", ratio);
		}
		UIUnityRenderer ur = obj.AniSprite.GetComponent<UIUnityRenderer>();
		if(ur != null){
			Material[] rends = ur.getMats();
			foreach(Material m in rends){			
				if( m != null && m.HasProperty( "_BlurSize" ) ){
					m.SetFloat ("_BlurSize", ratio);
				}
			}			
		}
	}

	//-------------------------------------------------------------------------------
	/// <summary>
	/// 特定のプロパティにシェーダー値を適用
	/// </summary>
	//-------------------------------------------------------------------------------
	private void updateShaderValue(csStoryBGImg obj, string shaderName, string propertyName, float val){

		// Same guards as updateShadersTalkChar.
		if( obj == null || string.IsNullOrEmpty(shaderName) || string.IsNullOrEmpty(propertyName) ){
			return;
		}
		Material mat = obj.Tex.material;
		if (mat != null && mat.shader != null && mat.shader.name.Equals(shaderName) && mat.HasProperty( propertyName )) {
			mat.SetFloat (propertyName, val);
		}
		UIUnityRenderer ur = obj.AniSprite.GetComponent<UIUnityRenderer>();
		if(ur != null){
			Material[] rends = ur.getMats();
			foreach(Material m in rends){			
				if( m != null && m.shader != null && m.shader.name.Equals(shaderName) && m.HasProperty( propertyName ) ){
					m.SetFloat ( propertyName, val );
				}
			}			
		}
	}

	//-------------------------------------------------------------------------------
	/// <summary>
	/// ぼかしの値を設定する
	/// </summary>
	//-------------------------------------------------------------------------------
	public float setBlur(float dofZ, float myZ, float maxZ, float value, float width){

		// Example: dofZ 0, myZ -200, maxZ -800, value 1, width 1000 gives distance 200, range 800,
		// distanceRatio 0.25, objRatio 0.036, depth factor 0.75, ratio 0.027, result 0.00675.
		float distance      = dofZ - myZ;
		distance            = Mathf.Abs(distance);
		float maxRange      = Mathf.Abs(maxZ);
		float unitDepth     = Mathf.Abs(myZ);
		float distanceRatio = distance / maxRange;
		// Pixel amount (width*80/5000+20) divided by width, so wider objects get a smaller ratio:
		// width 1000 gives 0.036, width 2000 gives 0.026.
		float objRatio      = (width / 5000.0f * kBlurPixel + 20) / width;
		// Depth factor is 1 at z 0 and falls to 0 at |z| 800, so objects closer to 0 blur more for
		// the same distance from focus.
		float ratio         = objRatio * ((maxRange - unitDepth) / maxRange);
		ratio               = Mathf.Abs(ratio);
		float retVal        = ratio * distanceRatio * value;
		return retVal;
	}

}
