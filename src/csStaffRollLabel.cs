/*
 * Shows a title stacked above a text line as a staff-roll item. Each of the two lines has eight
 * shadow copies in the inverse colour, which form an outline. The nested info class parses the
 * parameter string into title, text, colour, font size and alignment. The component creates that
 * info in Awake, positions the text shadows there, and applies the info through SetLabel.
 * UpdateFrame then drives all label alphas from the shared fade value. Both shadow arrays are
 * indexed 0 to 7 directly, so each needs at least eight entries.
 */
using UnityEngine;
using System;

public class csStaffRollLabel : csStaffRollObject
{
	public class csStaffRollLabelInfo : csStaffRollBase
	{
		private Color _labelColor = Color.black;
		private float _fontSize = 0;
		private NGUIText.Alignment _alignment;
		private string _title = null;
		private string _text = null;
			
		public string Title{ get { return _title; } }
		public string Text{ get { return _text; } }
		public Color LabelColor { get { return _labelColor; } }
		public float FontSize { get { return _fontSize; } }
		public NGUIText.Alignment Alignment { get { return _alignment; } }
			
		public override void Copy(csStaffRollBase info)
		{
			base.Copy(info);
			csStaffRollLabelInfo labelInfo = (csStaffRollLabelInfo)info;
			if(labelInfo != null)
			{
				_labelColor = labelInfo.LabelColor;
				_fontSize = labelInfo.FontSize;
				_alignment = labelInfo.Alignment;
				_title = labelInfo.Title;
				_text = labelInfo.Text;
			}
		}

		public override void Init(float startFrame, string nnnname, float delay, float duration, Vector2 startPos, Vector2 vec, Vector2 startScale, Vector2 endScale, float startRotation, float endRotation, int depth, StaffRollTypeKind staffRollType, string parameters)
		{
			base.Init(startFrame, nnnname, delay, duration, startPos, vec, startScale, endScale, startRotation, endRotation, depth, staffRollType, parameters);

			// Empty parameters leave the label fields at their previous values.
			if(!string.IsNullOrEmpty(parameters))
			{
				string title = string.Empty;
				string text = string.Empty;
				float r = 1;
				float g = 1;
				float b = 1;
				float fontSize = 20;
				NGUIText.Alignment alignment = NGUIText.Alignment.Center;

				// Same colon-separated key:value format as images, for example
				// "title:Director:text:A:font_size:30". Keys left out default to white, size 20
				// and centred alignment.
				string[] parameter = parameters.Split(':');
				for(int i = 0; i < parameter.Length - 1; i += 2)
				{
					string key = parameter[i];
					string val = parameter[i + 1];
					switch(key)
					{
						case "title":
							title = val;
							break;

						case "text":
							text = val;
							break;

						case "r":
							r = csAssistFunc.ToFloat(val);
							break;

						case "g":
							g = csAssistFunc.ToFloat(val);
							break;

						case "b":
							b = csAssistFunc.ToFloat(val);
							break;

						case "font_size":
							fontSize = csAssistFunc.ToFloat(val);
							break;

						case "alignment":
							// Enum.Parse is case-sensitive and throws ArgumentException for a name
							// that is not an NGUIText.Alignment member.
							alignment = (NGUIText.Alignment)Enum.Parse(typeof(NGUIText.Alignment), val);
							break;
					}
				}
				SetLabel(title, text, new Color(r, g, b, 1f), fontSize, alignment);
			}
		}

		public void SetLabel(string title, string text, Color labelColor, float fontSize, NGUIText.Alignment alignment)
		{
			_labelColor = labelColor;
			_fontSize = fontSize;
			_alignment = alignment;
			_title = title;
			_text = text;
		}
	}

	public static string kKEY_PREFABS_NAME = "StaffRollLabel";

	[SerializeField]
	private UILabel _titleLabel = null;
	[SerializeField]
	private UILabel[] _titleShadowLabels = null;
	[SerializeField]
	private UILabel _label = null;
	[SerializeField]
	private UILabel[] _labelShadows = null;
	[SerializeField]
	private float _shadowDisX = 1f;
	[SerializeField]
	private float _shadowDisY = 1f;
	[SerializeField]
	private float _shadowAmount = 0.4f;
	[SerializeField]
	private float _shadowOutsideAmount = 2f;

	public UILabel TitleLabel { get { return _titleLabel; } }
	public UILabel[] TitleShadowLabels { get { return _titleShadowLabels; } }
	public UILabel Label { get { return _label; } }
	public UILabel[] LabelShadows { get { return _labelShadows; } }

	/// <summary>
	/// Text shadows are placed once, relative to the label's position at this point. With shadow
	/// distance 1 and outside amount 2, the offsets are (1,1), (1,-1), (-1,1), (-1,-1), then (2,1),
	/// (-2,-1), (0,2) and (0,-2).
	/// </summary>
	void Awake()
	{
		StaffRollData = new csStaffRollLabelInfo();

		Vector3 position = _label.transform.localPosition;
		_labelShadows[0].gameObject.transform.localPosition = new Vector3(position.x + _shadowDisX, position.y + _shadowDisY, 0);
		_labelShadows[1].gameObject.transform.localPosition = new Vector3(position.x + _shadowDisX, position.y - _shadowDisY, 0);
		_labelShadows[2].gameObject.transform.localPosition = new Vector3(position.x - _shadowDisX, position.y + _shadowDisY, 0);
		_labelShadows[3].gameObject.transform.localPosition = new Vector3(position.x - _shadowDisX, position.y - _shadowDisY, 0);
		_labelShadows[4].gameObject.transform.localPosition = new Vector3(position.x + _shadowDisX * _shadowOutsideAmount, position.y + _shadowDisY, 0);
		_labelShadows[5].gameObject.transform.localPosition = new Vector3(position.x - _shadowDisX * _shadowOutsideAmount, position.y - _shadowDisY, 0);
		_labelShadows[6].gameObject.transform.localPosition = new Vector3(position.x, position.y + _shadowDisY * _shadowOutsideAmount, 0);
		_labelShadows[7].gameObject.transform.localPosition = new Vector3(position.x, position.y - _shadowDisY * _shadowOutsideAmount, 0);
	}

	public override void Copy(csStaffRollBase info)
	{
		base.Copy(info);
		SetLabel((csStaffRollLabelInfo)info);
	}

	/// <summary>
	/// Same rule as images: data is reapplied only for a null info or a different name.
	/// </summary>
	public override void Init(csStaffRollBase info)
	{
		// データがあっても名称が違うなら差し替える.
		csStaffRollLabelInfo labelInfo = StaffRollData as csStaffRollLabelInfo;
		if(info == null || labelInfo != null && !info.Name.Equals(labelInfo.Name))
		{
			base.Init(info);
			SetLabel((csStaffRollLabelInfo)info);
		}
	}
	
	public void SetLabel(string title, string text, Color labelColor, float fontSize, NGUIText.Alignment alignment)
	{
		// Inverts the label colour, so white text gets black shadows. Alpha starts at 0 and is set
		// later in UpdateFrame.
		Color borderColor = new Color(1f - labelColor.r, 1f - labelColor.g, 1f - labelColor.b, 0f);
		csStaffRollLabelInfo labelInfo = StaffRollData as csStaffRollLabelInfo;
		labelInfo.SetLabel(title, text, labelColor, fontSize, alignment);
		// タイトル.
		_titleLabel.text = title;
		_titleLabel.color = labelColor;
		// Labels start invisible until the next UpdateFrame assigns BaseAlpha.
		_titleLabel.alpha = 0f;
		_titleLabel.depth = labelInfo.Depth;
		// テキスト.
		_label.text = text;
		_label.color = labelColor;
		_label.alpha = 0f;
		_label.depth = labelInfo.Depth;
		
		// タイトルのフォントサイズはテキストの0.6倍.
		_titleLabel.fontSize = (int)(fontSize * 0.6);
		// テキストのフォントサイズはここ.
		_label.fontSize = (int)fontSize;
		// Resizing to the content first makes the heights used below reflect the new text and font
		// size.
		_titleLabel.MakePixelPerfect();
		_label.MakePixelPerfect();
		
		// タイトルの位置を調整.
		Vector3 titlePosition = Vector3.zero;
		// Centres the title at x 0 directly above the text: with the label at y 0, label height 30
		// and title height 18, y = round(0 + 15 + 9) = 24.
		titlePosition.y = Mathf.Round(_label.gameObject.transform.localPosition.y + (_label.height * 0.5f) + (_titleLabel.height * 0.5f));
		_titleLabel.gameObject.transform.localPosition = titlePosition;
		
		// タイトル影.
		foreach(UILabel label in _titleShadowLabels)
		{
			label.text = title;
			label.color = borderColor;
			label.alpha = 0;
			// One depth below the labels, so shadows draw behind them.
			label.depth = labelInfo.Depth - 1;
			label.fontSize = _titleLabel.fontSize;
			label.MakePixelPerfect();
		}
		// Title shadows are repositioned on every SetLabel because the title position depends on
		// the new label sizes.
		Vector3 titleShadowPosition = _titleLabel.transform.localPosition;
		_titleShadowLabels[0].gameObject.transform.localPosition = new Vector3(titleShadowPosition.x + _shadowDisX, titleShadowPosition.y + _shadowDisY, 0);
		_titleShadowLabels[1].gameObject.transform.localPosition = new Vector3(titleShadowPosition.x + _shadowDisX, titleShadowPosition.y - _shadowDisY, 0);
		_titleShadowLabels[2].gameObject.transform.localPosition = new Vector3(titleShadowPosition.x - _shadowDisX, titleShadowPosition.y + _shadowDisY, 0);
		_titleShadowLabels[3].gameObject.transform.localPosition = new Vector3(titleShadowPosition.x - _shadowDisX, titleShadowPosition.y - _shadowDisY, 0);
		_titleShadowLabels[4].gameObject.transform.localPosition = new Vector3(titleShadowPosition.x + _shadowDisX * _shadowOutsideAmount, titleShadowPosition.y + _shadowDisY, 0);
		_titleShadowLabels[5].gameObject.transform.localPosition = new Vector3(titleShadowPosition.x - _shadowDisX * _shadowOutsideAmount, titleShadowPosition.y - _shadowDisY, 0);
		_titleShadowLabels[6].gameObject.transform.localPosition = new Vector3(titleShadowPosition.x, titleShadowPosition.y + _shadowDisY * _shadowOutsideAmount, 0);
		_titleShadowLabels[7].gameObject.transform.localPosition = new Vector3(titleShadowPosition.x, titleShadowPosition.y - _shadowDisY * _shadowOutsideAmount, 0);
		
		// テキスト影.
		foreach(UILabel label in _labelShadows)
		{
			label.text = text;
			label.color = borderColor;
			label.alpha = 0;
			label.depth = labelInfo.Depth - 1;
			label.fontSize = _label.fontSize;
			label.MakePixelPerfect();
		}
	}

	public void SetLabel(csStaffRollLabelInfo info)
	{
		if(info == null)
		{
			// Null clears both texts and uses font size 0.
			SetLabel(string.Empty, string.Empty, Color.black, 0f, NGUIText.Alignment.Automatic);
		}
		else
		{
			SetLabel(info.Title, info.Text, info.LabelColor, info.FontSize, info.Alignment);
		}
	}
	
	public override void UpdateFrame(float f)
	{
		base.UpdateFrame(f);
		
		_titleLabel.alpha = BaseAlpha;
		for(int i = 0; i < _titleShadowLabels.Length; i++)
		{
			UILabel label = _titleShadowLabels[i];
			// The four diagonal shadows get _shadowAmount times the label alpha and the outer four
			// get half of that: with BaseAlpha 1 and amount 0.4, that is 0.4 and 0.2.
			if(i < 4)
			{
				label.alpha = _titleLabel.alpha * _shadowAmount;
			}
			else
			{
				label.alpha = _titleLabel.alpha * _shadowAmount * 0.5f;
			}
		}
		
		_label.alpha = BaseAlpha;
		for(int i = 0; i < _labelShadows.Length; i++)
		{
			UILabel label = _labelShadows[i];
			if(i < 4)
			{
				label.alpha = _label.alpha * _shadowAmount;
			}
			else
			{
				label.alpha = _label.alpha * _shadowAmount * 0.5f;
			}
		}
	}
}
