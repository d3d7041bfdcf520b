/*
 * Applies a preset font size, letter spacing and colour, chosen in the inspector, once at Start.
 * The target is the UILabel on this object, or the label of its UIInput when there is no UILabel.
 * Three lookup methods map each enum value to fixed numbers. None on either enum leaves that
 * aspect untouched.
 */
using UnityEngine;

public class csLabelStyler : MonoBehaviour
{
	public enum StyleType
	{
		None,
		SeasonTitle,	// should not use it !!
		PopupTitle,
		PopupMessage,
		Button,
		Heading5,
		Heading6,
		Heading7,
		Heading8,
	}
	
	public enum ColorType
	{
		None,
		BG_WHITE,
		BG_GREEN,
		BG_BLACK,
		BUTTON_NORMAL,
		BUTTON_HIGHLIGHTED,
		BUTTON_OFF
	}
	
	private UILabel _label;
	private UIInput _input;
	
	[SerializeField] private StyleType _style = StyleType.None;
	[SerializeField] private ColorType _color = ColorType.None;
	
	
	private void Awake()
	{
		if(_label == null)
		{
			_label = gameObject.GetComponent<UILabel>();
		}
		
		if(_input == null)
		{
			_input = gameObject.GetComponent<UIInput>();
		}
	}
	
	private void Start()
	{
		if(_label != null)
		{
			if(_color != ColorType.None)
			{
				_label.color = getFontColor(_color);
			}
			
			if(_style != StyleType.None)
			{
				_label.fontSize = getFontSize(_style);
				
				Vector2 space = getSpace(_style);
				
				// The spacing values are whole numbers, so CeilToInt passes them through
				// unchanged; for example, -3 stays -3.
				_label.spacingX = Mathf.CeilToInt(space.x);
				_label.spacingY = Mathf.CeilToInt(space.y);
			}
		}
		else if(_input != null)
		{
			if(_color != ColorType.None)
			{
				_input.activeTextColor = getFontColor(_color);
				_input.label.color = getFontColor(_color);
			}
			
			if(_style != StyleType.None)
			{
				_input.label.fontSize = getFontSize(_style);
				
				Vector2 space = getSpace(_style);
				
				_input.label.spacingX = Mathf.CeilToInt(space.x);
				_input.label.spacingY = Mathf.CeilToInt(space.y);
			}
		}
	}

	private int getFontSize(StyleType type)
	{
		// An unlisted value, which here can only be None, returns 0, but Start never calls this
		// method with None.
		int size = 0;
		
		switch(type)
		{
		case StyleType.SeasonTitle: size = 40; break;
			case StyleType.PopupTitle: size = 35; break;
			case StyleType.PopupMessage: size = 30; break;
			case StyleType.Button: size = 32; break;
			case StyleType.Heading5: size = 28; break;
			case StyleType.Heading6: size = 25; break;
			case StyleType.Heading7: size = 22; break;
			case StyleType.Heading8: size = 20; break;
		}

		return size;
	}
	
	private  Vector2 getSpace(StyleType type)
	{
		// x becomes spacingX, where a negative value tightens the letters. y, the line spacing, is
		// 0 for every style.
		Vector2 space = Vector2.zero;

		switch(type)
		{
			case StyleType.SeasonTitle: space = new Vector2(-3, 0); break;
			case StyleType.PopupTitle: space = new Vector2(-3, 0); break;
			case StyleType.PopupMessage: space = new Vector2(-1, 0); break;
			case StyleType.Button: space = new Vector2(-2, 0); break;
			case StyleType.Heading5: space = new Vector2(-2, 0); break;
			case StyleType.Heading6: space = new Vector2(-1, 0); break;
			case StyleType.Heading7: space = new Vector2(0, 0); break;
			case StyleType.Heading8: space = new Vector2(-1, 0); break;
		}

		return space;
	}
	
	private Color getFontColor(ColorType type)
	{
		// None falls back to white. Every other value maps to a constant held in C.
		Color color = Color.white;

		switch(type)
		{
			case ColorType.BG_BLACK: color = C.kCOLOR_LABEL_BG_BLACK; break;
			case ColorType.BG_GREEN: color = C.kCOLOR_LABEL_BG_GREEN; break;
			case ColorType.BG_WHITE: color = C.kCOLOR_LABEL_BG_WHITE; break;
			case ColorType.BUTTON_HIGHLIGHTED: color = C.kCOLOR_LABEL_BUTTON_HIGHLIGHTED; break;
			case ColorType.BUTTON_NORMAL: color = C.kCOLOR_LABEL_BUTTON_NORMAL; break;
			case ColorType.BUTTON_OFF: color = C.kCOLOR_LABEL_BUTTON_OFF; break;
		}

		return color;
	}
}
