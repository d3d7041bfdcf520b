/*
 * A wheel label whose text comes from its stored number and display type. Each frame it tilts and
 * shifts by its vertical distance from a shared center object. Init must supply that center object
 * and type before Start renders the text and the first Update runs.
 */
using UnityEngine;

public class csPickerItem : MonoBehaviour {

	private GameObject _centerTarget;
	
	[SerializeField]
	private UILabel _label;
	
	[SerializeField]
	private bool isTEST;

	private Type _type;
	private int _number;
	public int Number{
		get{
			return _number;
		}
	}

	private void Start()
	{
		resetNumber(_number);
	}

	public void Init(int number, GameObject centerObj){
		Init(number, centerObj, Type.Number);
	}
	
	public void Init(int number, GameObject centerObj, Type type){
		_number = number;
		_centerTarget = centerObj;
		_type = type;
	}
	
	public void resetNumberStr(int number, string str){
		_number = number;
		_label.text = str;
	}
	
	public void resetNumber(int number){
		_number = number;
		switch(_type){
		case Type.Number:
			_label.text = _number.ToString();
			break;
		case Type.Year:
			_label.text = csGameManager.GetString("CM000020").Replace("@d", _number.ToString());
			break;
		case Type.Month:
			_label.text = csGameManager.GetString("CM000021").Replace("@d", _number.ToString());
			break;
		}
	}
	
	private void Update()
	{
		float theta = 90f / 0.7f;// デバイスサイズとの兼ね合いで調整
		float x = 0f;
		float y = 0f;
		// Within 0.7 units of the center, x = offsetY * 90/0.7. For example, offsetY 0.35 gives x
		// 45, easeOutCirc(0,1,0.5) ≈ 0.134 and y ≈ 45*0.134*0.5 ≈ 3.0. At 0.7 or beyond, the angle
		// is 90 with no shift.
		float offsetY = _centerTarget.transform.position.y - transform.position.y;
		if(offsetY == 0f){
			x = 0f;
			y = 0f;
		}
		else if(offsetY > 0f && offsetY < 0.7f || offsetY < 0f && offsetY > -0.7f){
			offsetY *= theta;
			x = offsetY;
			y = x;
			// Because |offsetY| < 0.7 here, y/90 stays strictly between -1 and 1, so the square
			// root stays real. The factor is the same for either sign, which gives y the sign of
			// x.
			y = easeOutCirc(0, 1, (y/90f));
			y = x * y * 0.5f;
		}
		else{
			x = 90f;
			y = 0f;
		}
		csAssistFunc.RotationformSetX(_label.transform, x);
		csAssistFunc.LocalTransformSetY(_label.transform, y);
	}
	
	private float easeOutCirc(float start, float end, float value){
		end -= start;
		return -end * (Mathf.Sqrt(1 - value * value) - 1) + start;
	}

	public enum Type{
		Number,
		Year,
		Month
	}
}
