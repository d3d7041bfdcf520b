/*
 * One line of monologue text. Awake hides the widget and sets typing to 10 characters per second.
 * The Start coroutine then fades the widget in. setText sizes the label from the measured text,
 * makes the widget 40 taller than the label and starts typing with a black color tag in front.
 * checkTypeEffectDone returns whether typing was already done and, if it was not, raises the speed
 * to 60 and stops it. A line-icon row expands on its first touch. Touches are forwarded to the
 * owner's callback.
 */
using UnityEngine;
using System.Collections;

public class csStoryMonologRowItem : MonoBehaviour
{
	public delegate void TouchItem(csStoryMonologRowItem item);
	TouchItem _evTouch;
	
	[SerializeField] csUIHorizonLabel _labelText;
	[SerializeField] TypeEffect _typeEffect;
	
	[SerializeField] GameObject _objContentForLineIcon;
	
	
	UIWidget _widget;
	
	[SerializeField] UISprite _spriteLineIcon;
	[SerializeField] GameObject _objectTapContents;
	
	public UIWidget Widget
	{
		get { return _widget; }
	}
	
	bool _isLineIcon;
	public bool isLineIcon
	{
		get { return _isLineIcon; }
	}
	
	void Awake()
	{
		_widget = gameObject.GetComponent<UIWidget>();
		
		_typeEffect.charsPerSecond = 10; 
		
		_widget.alpha = 0; 
	}
	
	bool _isTouchedLineIcon;
	
	IEnumerator Start()
	{
		float alpha = 0f;

		while (alpha < 1f)
		{
			// At 2 per second, the fade takes about 0.5 s. The alpha is set to exactly 1
			// afterward, because the loop can overshoot.
			alpha += Time.deltaTime * 2f;
			_widget.alpha = alpha;
			yield return null;
		}
		
		_widget.alpha = 1f;
	}
	
	public void setEvent(TouchItem ev)
	{
		_evTouch = ev;
	}
	
	public void setLineIconFlag()
	{
		_isLineIcon = true;
	}
	
	public void setText(string str, int fontSize)
	{
		// 기존 - 타입이펙트 이슈로 기본칼라 (검정)을 항상 붙여줌;;;;
		_labelText.fontSize = fontSize;
		_labelText.UpdateNGUIText();
		Vector2 size = csNGUIHorizonText.CalculatePrintedSize(str);
		// A printed height of 52.4 gives a label height of 52 and a widget height of 92.
		_labelText.height = Mathf.RoundToInt(size.y);
		_widget.height = _labelText.height + 40;
		csAssistFunc.LocalTransformSetY(_labelText.transform, _widget.transform.localPosition.y + _labelText.height * 0.5f);

		str = "[000000]" + str;
		_typeEffect.SetText(str, 0);
	}
	
	public bool isTypeEffectDone()
	{
		// Reads the state without changing it, unlike checkTypeEffectDone.
		return _typeEffect.boolDon;
	}
	
	public bool checkTypeEffectDone()
	{
		bool don = _typeEffect.boolDon;
		
		if (!_typeEffect.boolDon)
		{
			_typeEffect.charsPerSecond = 60;
		    _typeEffect.Stop();
		}
		
		return don;
	}
	
	public void OnTouchItem()
	{
		// After the first line-icon touch, every later touch is ignored, including the callback.
		if (_isTouchedLineIcon)
		{
			return;
		}
			
		if (isLineIcon)
		{
			if (_spriteLineIcon != null)
			{
				_spriteLineIcon.spriteName = "img_as_chaticon";
				_spriteLineIcon.MakePixelPerfect();
			}
			
			_isTouchedLineIcon = true;
			// The row grows to 150. Its content moves down 75 and the row moves up 75.
			_widget.height = 150;
			csAssistFunc.LocalTransformSetY(_objContentForLineIcon.transform, -75f);
			csAssistFunc.LocalTransformSetY(transform, transform.localPosition.y + 75f);
			
			_objectTapContents.SetActive(false);
		}
		
		if (_evTouch != null)
		{
			_evTouch(this);
		}
	}
}
