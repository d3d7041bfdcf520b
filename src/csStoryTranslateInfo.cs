/*
 * Holds one tween step's parameters (timing, easing, loop mode, position, Z rotation, scale,
 * alpha) for iTween, filled either directly through Init or from a string dictionary parsed by
 * SetDictionary. The first dictionary applied is kept as _dictionary and any later one as
 * _subValues, and ContainToPos and ContainFromPos consult both to decide whether a position was
 * given. AdjustPosition turns the end point into an offset from the target's local position and
 * fills in a missing start point. For chain and chainLoop, the loop_type string supplies sub-keys
 * that NextSubKey walks, wrapping only for chainLoop.
 */
using UnityEngine;
using System.Collections.Generic;

public class csStoryTranslateInfo {
	public enum TranslateLoopType{
		none,
		loop,
		pingPong,
		chain,
		chainLoop
	}
	// メンバー変数群.
	protected string _animationKey;
	protected float _duration;
	protected float _delay;
	protected iTween.EaseType _easeType;
	// ループタイプはchainとchainLoopの場合が有り、String配列で処理する為にStringを持つ.
	protected string _loopTypeStr;
	// ループタイプがchainとchainLoopの場合のみ使用する.
	protected int _currentIndex;
	protected string _currentSubKey;
	protected List<string> _loopTypeSubKeys;
	// 上記以外のタイプの値が入る.
	protected TranslateLoopType _loopType;
	protected Vector3 _toPos;
	protected Vector3 _fromPos;
	protected float _toRotateZ;
	protected float _fromRotateZ;
	protected Vector3 _toScale;
	protected Vector3 _fromScale;
	protected float _toAlpha;
	protected float _fromAlpha;
	/// <summary>
	/// _dictionary holds the first dictionary applied after Clear; _subValues holds a copy of each
	/// later one, replacing the previous copy.
	/// </summary>
	protected Dictionary<string, string> _dictionary;
	protected Dictionary<string, string> _subValues;



	/////////////////////////////////////////////////
	// プロパティ.
	/////////////////////////////////////////////////
	public string AnimationKey { get{ return this._animationKey; } set{ this._animationKey = value; } }
	public float Duration { get{ return this._duration; } set{ this._duration = value; } }
	public float Delay { get{ return this._delay; } set{ this._delay = value; } }
	public iTween.EaseType EaseType { get{ return this._easeType; } }
	protected string LoopTypeStr { get{ return this._loopTypeStr; } set{ this._loopTypeStr = value; } }
	public string CurrentSubKey { get{ return this._currentSubKey; } }
	public List<string> LoopTypeSubKeys { get{ return this._loopTypeSubKeys; } }
	public TranslateLoopType OriginalLoopType { get{ return this._loopType; } }
	/// <summary>
	/// chain and chainLoop map to iTween none so a single step never repeats; every other value is cast straight
	/// across, which relies on none, loop and pingPong sharing their numeric values with
	/// iTween.LoopType.
	/// </summary>
	public iTween.LoopType LoopType {
		get{
			if( _loopType == TranslateLoopType.chain || _loopType == TranslateLoopType.chainLoop ){
				return iTween.LoopType.none;
			} else {
				return (iTween.LoopType)_loopType;
			}
		}
		// The setter casts the other way, so from an iTween value it can only produce none, loop
		// or pingPong, never a chain mode.
		set{ this._loopType = (TranslateLoopType)value; }
	}
	public Vector3 ToPos {
		get{ return this._toPos; }
		set{ this._toPos = value; }
	}
	public Vector3 FromPos {
		get{ return this._fromPos; }
		set{ this._fromPos = value; }
	}
	public float ToRotateZ { get{ return this._toRotateZ; } set{ this._toRotateZ = value; } }
	public float FromRotateZ { get{ return this._fromRotateZ; } set{ this._fromRotateZ = value; } }
	public Vector3 ToScale { get{ return this._toScale; } set{ this._toScale = value; } }
	public Vector3 FromScale { get{ return this._fromScale; } set{ this._fromScale = value; } }
	public float ToAlpha { get{ return this._toAlpha; } set{ this._toAlpha = value; } }
	public float FromAlpha { get{ return this._fromAlpha; } set{ this._fromAlpha = value; } }
	public Dictionary<string, string> Dictionary { get{ return this._dictionary; } }
	public Dictionary<string, string> SubValues { get{ return this._subValues; } }



	// メソッド群.
	/**
	 * Toopのデバッグ情報を取得する.
	 */
	public virtual string Description(){
		// Reads through the public properties, so LOOPTYPE shows the iTween mapping (none for
		// chain modes) rather than the original type.
		string description = "DURATION:"+Duration+",DELAY:"+Delay+",EASETYPE:"+EaseType.ToString()+",LOOPTYPE:"+LoopType.ToString()+
			",TOPOS:"+ToPos+",FROMPOS:"+FromPos+",TOROTATEZ:"+ToRotateZ+",FROMROTATEZ:"+FromRotateZ+
			",TOSCALE:"+ToScale+",FROMSCALE:"+FromScale+",TOALPHA:"+ToAlpha+",FROMALPHA:"+FromAlpha+",SUBVALUES:";
		// Only the sub-values are listed; the first dictionary is not printed.
		if( SubValues != null && 0 < SubValues.Count ){
			foreach( string key in SubValues.Keys ){
				description += key+"="+SubValues[key]+",";
			}
		} else {
			description += "NONE";
		}
		return description;
	}
	/**
	 * このインスタンスのメンバー変数を初期化する.
	 */
	public virtual void Clear(){
		this._duration = 0;
		this._delay = 0;
		// Scale and alpha default to 1, while positions and rotation default to zero.
		this._easeType = iTween.EaseType.linear;
		this._loopType = TranslateLoopType.none;
		this._toPos = Vector3.zero;
		this._fromPos = Vector3.zero;
		this._toRotateZ = 0;
		this._fromRotateZ = 0;
		this._toScale = Vector3.one;
		this._fromScale = Vector3.one;
		this._toAlpha = 1;
		this._fromAlpha = 1;
		// Nulling _dictionary makes the next SetDictionary call store its input as the primary
		// dictionary rather than as sub-values.
		this._dictionary = null;
		this._subValues = null;
	}
	/**
	 * 情報を直接セットする.
	 */
	public void Init( float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType,
			Vector3 toPos, Vector3 fromPos, float toRotateZ, float fromRotateZ,
			Vector3 toScale, Vector3 fromScale, float toAlpha, float fromAlpha){
		// Clear runs first, so both dictionaries are null and ContainFromPos falls back to
		// comparing the stored start position with zero.
		this.Clear();
		this._duration = duration;
		this._delay = delay;
		this._easeType = easeType;
		// Goes through the LoopType setter, so the iTween loop type is cast into
		// TranslateLoopType.
		this.LoopType = loopType;
		this._toPos = toPos;
		this._fromPos = fromPos;
		this._toRotateZ = toRotateZ;
		this._fromRotateZ = fromRotateZ;
		this._toScale = toScale;
		this._fromScale = fromScale;
		this._toAlpha = toAlpha;
		this._fromAlpha = fromAlpha;
	}
	/**
	 * 情報を設定する(全情報を使用する場合).
	 */
	public void Init( Dictionary<string, string> dic ){
		this.Clear();
		this.SetDictionary( dic );
	}
	/**
	 * 辞書をセットする.
	 */
	public virtual void SetDictionary( Dictionary<string, string> dic ){
		// A null or empty dictionary changes nothing, not even the stored copies.
		if( dic == null || dic.Count == 0 ){
			return;
		}
		if( dic.ContainsKey("duration") ){
			this._duration = csAssistFunc.ToFloat( dic["duration"] );
		}
		if( dic.ContainsKey("delay") ){
			this._delay = csAssistFunc.ToFloat( dic["delay"] );
		}
		if( dic.ContainsKey("ease_type") ){
			// Enum.Parse here is case-sensitive and throws on a name that is not an
			// iTween.EaseType member.
			this._easeType = (iTween.EaseType)System.Enum.Parse( typeof(iTween.EaseType), dic["ease_type"] );
		}
		if( dic.ContainsKey("loop_type") ){
			this._loopTypeStr = dic["loop_type"];
			// Only the text before the first '(' names the mode, and a value with no '(' is used
			// whole; for chain modes the full string is passed to csAssistFunc.GetSubKeys.
			string loopType = this._loopTypeStr.Split('(')[0];
			if( loopType.Equals("chain") || loopType.Equals("chainLoop") ){
				this._loopTypeSubKeys = csAssistFunc.GetSubKeys( this._loopTypeStr );
				this._loopType = (TranslateLoopType)System.Enum.Parse( typeof(TranslateLoopType), loopType );
				if( 0 < this._loopTypeSubKeys.Count ){
					this._currentIndex = 0;
					this._currentSubKey = this._loopTypeSubKeys[0];
				}
			} else {
				this._loopType = (TranslateLoopType)System.Enum.Parse( typeof(TranslateLoopType), loopType );
			}
		}
		// Each axis is set separately, so a missing key leaves that component at its earlier value
		// (zero after Clear).
		if( dic.ContainsKey("to_pos_x") ){
			this._toPos.x = csAssistFunc.ToFloat( dic["to_pos_x"] );
		}
		if( dic.ContainsKey("to_pos_y") ){
			this._toPos.y = csAssistFunc.ToFloat( dic["to_pos_y"] );
		}
		if( dic.ContainsKey("to_pos_z") ){
			this._toPos.z = csAssistFunc.ToFloat( dic["to_pos_z"] );
		}
		if( dic.ContainsKey("from_pos_x") ){
			this._fromPos.x = csAssistFunc.ToFloat( dic["from_pos_x"] );
		}
		if( dic.ContainsKey("from_pos_y") ){
			this._fromPos.y = csAssistFunc.ToFloat( dic["from_pos_y"] );
		}
		if( dic.ContainsKey("from_pos_z") ){
			this._fromPos.z = csAssistFunc.ToFloat( dic["from_pos_z"] );
		}
		if( dic.ContainsKey("to_rotate_z") ){
			this._toRotateZ = csAssistFunc.ToFloat( dic["to_rotate_z"] );
		}
		if( dic.ContainsKey("from_rotate_z") ){
			this._fromRotateZ = csAssistFunc.ToFloat( dic["from_rotate_z"] );
		}
		// Scale takes only x and y; z keeps its earlier value.
		if( dic.ContainsKey("to_scale_x") ){
			this._toScale.x = csAssistFunc.ToFloat( dic["to_scale_x"] );
		}
		if( dic.ContainsKey("to_scale_y") ){
			this._toScale.y = csAssistFunc.ToFloat( dic["to_scale_y"] );
		}
		if( dic.ContainsKey("from_scale_x") ){
			this._fromScale.x = csAssistFunc.ToFloat( dic["from_scale_x"] );
		}
		if( dic.ContainsKey("from_scale_y") ){
			this._fromScale.y = csAssistFunc.ToFloat( dic["from_scale_y"] );
		}
		if( dic.ContainsKey("to_alpha") ){
			this._toAlpha = csAssistFunc.ToFloat( dic["to_alpha"] );
		}
		if( dic.ContainsKey("from_alpha") ){
			this._fromAlpha = csAssistFunc.ToFloat( dic["from_alpha"] );
		}
		// Every field read above is written into the fields before this point; this step only
		// decides which slot keeps a copy, and _dictionary keeps the first copy unchanged.
		if( this._dictionary == null ){
			this._dictionary = new Dictionary<string, string>( dic );
		} else {
			this._subValues = new Dictionary<string, string>( dic );
		}
	}
	/**
	 * 移動位置を調整する.
	 */
	public void AdjustPosition( GameObject target ){
		this.AdjustToPos( target );
		this.AdjustFromPos( target );
	}
	/**
	 * 移動位置の終点を調整する.
	 */
	protected virtual void AdjustToPos( GameObject target ){
		// ToPos is treated as an offset: local position (1,2,0) plus ToPos (0,3,0) becomes
		// (1,5,0). Calling this twice adds the offset twice.
		Vector3 newPos = target.transform.localPosition;
		newPos.x += this.ToPos.x;
		newPos.y += this.ToPos.y;
		newPos.z += this.ToPos.z;
		this.ToPos = newPos;
	}
	/**
	 * 移動位置の始点を調整する.
	 */
	protected virtual void AdjustFromPos( GameObject target ){
		// A start point that was never supplied becomes the target's current local position, so
		// the tween begins where the object is.
		if( this.ContainFromPos() == false ){
			this.FromPos = target.transform.localPosition;
		}
	}
	/** ゲストToPos保持確認 */
	public bool ContainToPos(){
		bool isToPos = false, isSubToPos = false;
		if( this._dictionary != null ){
			// In the primary dictionary all three axes must be present and non-empty; the
			// sub-values need only the keys.
			isToPos = this._dictionary.ContainsKey("to_pos_x") && !string.IsNullOrEmpty( this._dictionary["to_pos_x"] ) &&
				this._dictionary.ContainsKey("to_pos_y") && !string.IsNullOrEmpty( this._dictionary["to_pos_y"] ) &&
				this._dictionary.ContainsKey("to_pos_z") && !string.IsNullOrEmpty( this._dictionary["to_pos_z"] );
		}
		if( this._subValues != null ){
			isSubToPos = this._subValues.ContainsKey("to_pos_x") &&
				this._subValues.ContainsKey("to_pos_y") &&
				this._subValues.ContainsKey("to_pos_z");
		}
		if( isToPos || isSubToPos ){
			return true;
		}
		// With neither dictionary naming all three axes, a nonzero stored vector counts as set, so
		// an explicit (0,0,0) given through Init reads as absent.
		return !this._toPos.Equals(Vector3.zero);
	}
	/** ゲストFromPos保持確認 */
	public bool ContainFromPos(){
		bool isFromPos = false, isSubFromPos = false;
		if( this._dictionary != null ){
			isFromPos = this._dictionary.ContainsKey("from_pos_x") && !string.IsNullOrEmpty( this._dictionary["from_pos_x"] ) &&
				this._dictionary.ContainsKey("from_pos_y") && !string.IsNullOrEmpty( this._dictionary["from_pos_y"] ) &&
				this._dictionary.ContainsKey("from_pos_z") && !string.IsNullOrEmpty( this._dictionary["from_pos_z"] );
		}
		if( this._subValues != null ){
			isSubFromPos = this._subValues.ContainsKey("from_pos_x") &&
				this._subValues.ContainsKey("from_pos_y") &&
				this._subValues.ContainsKey("from_pos_z");
		}
		if( isFromPos || isSubFromPos ){
			return true;
		}
		// Same rule as ContainToPos: a start of exactly zero set through Init is treated as
		// missing, and AdjustFromPos will replace it.
		return !this._fromPos.Equals( Vector3.zero );
	}
	/**
	 * サブキーの次のキー名を取得する.
	 */
	public string NextSubKey(){
		// Example with keys [a,b,c]: from index 2, chainLoop wraps to a at index 0, while chain
		// returns null and leaves the index at 2. The key list is only assigned by SetDictionary
		// for chain modes and is null otherwise.
		int nextIndex = this._currentIndex + 1;
		if( nextIndex < this._loopTypeSubKeys.Count ){
			this._currentIndex = nextIndex;
			this._currentSubKey = this._loopTypeSubKeys[nextIndex];
		} else {
			if( this.OriginalLoopType == TranslateLoopType.chainLoop ){
				this._currentIndex = 0;
				this._currentSubKey = this._loopTypeSubKeys[0];
			} else {
				this._currentSubKey = null;
			}
		}
		return this._currentSubKey;
	}
}
