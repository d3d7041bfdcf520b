/*
 * A list entry for one part. Init stores a title and scenario id, Start copies a non-empty title
 * to the label, and a click raises evTouchPartItem with the stored id. Init must run before Start,
 * or the title never shows.
 */
using UnityEngine;

public class csStoryMapThiefPartListItem : MonoBehaviour 
{
	[SerializeField]
	private UILabel _labelTitle;

	private string _title;
	private string _sceId;

	public delegate void TouchItem( string sceId );
	public event TouchItem evTouchPartItem;


	void Start () 
	{
		if (_title != null && _title.Length > 0 && _labelTitle != null )
		{
			_labelTitle.text = _title;
		}
	}

	public void Init(string title, string sceId)
	{
		_title = title;
		_sceId = sceId;
	}

	void OnClick()
	{
		if (evTouchPartItem != null)
		{
			evTouchPartItem( _sceId );
		}
	}
	
}
