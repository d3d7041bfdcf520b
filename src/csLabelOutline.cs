/*
 * Every frame, including in edit mode, copies the main label's text and size onto its outline
 * labels, so the copies follow edits without extra wiring.
 */
using UnityEngine;

[ExecuteInEditMode]
public class csLabelOutline : MonoBehaviour
{
	private UILabel _label;
	[SerializeField] private UILabel[] _labelOutline;
	
	private csUIVerticalLabel _vLabel;
	[SerializeField] private csUIVerticalLabel[] _vLabelOutline;
	
	public Color _color;
	
	private void Awake()
	{
		if(_label == null)
		{
			_label = gameObject.GetComponent<UILabel>();
		}
		
		if(_vLabel == null)
		{
			_vLabel = gameObject.GetComponent<csUIVerticalLabel>();
		}
	}
	
	private void Update()
	{
		if(_label != null && _labelOutline != null)
		{
			foreach(UILabel label in _labelOutline)
			{
				// Outline copies take the shared _color rather than the source label's colour.
				// Only the listed properties are copied.
				label.color = _color;
				label.text = _label.text;
				label.fontSize = _label.fontSize;
				label.width = _label.width;
			}
		}
		
		if(_vLabel != null && _vLabelOutline != null)
		{
			foreach(csUIVerticalLabel label in _vLabelOutline)
			{
				label.color = _color;
				label.text = _vLabel.text;
				label.fontSize = _vLabel.fontSize;
				// The vertical variant also copies its height limits and horizontal draw offset.
				label._maxHeight = _vLabel._maxHeight;
				label._minHeight = _vLabel._minHeight;
				label.width = _vLabel.width;
				label._offsetDrawPosX = _vLabel._offsetDrawPosX;
			}
		}
	}
}
