/*
 * Shows a popup that reports three gained counts. showPopup instantiates the GetCharaInfoPopup
 * prefab under the object tagged MainRoot and stores the counts and the close callback through
 * setData. Start later writes each count into the localized ST000031 text in place of "@d".
 * showPopup returns null when the prefab or its component is missing.
 */
using UnityEngine;

public class csStoryThiefCharaInfoGetPopup : csStoryThiefGetPopupBase
{

	[SerializeField]
	private UILabel _labelCharaInfo;

	[SerializeField]
	private UILabel _labelTestimony;

	[SerializeField]
	private UILabel _labelMemory;

	private int _infoCharaCnt;
	private int _infoTestimonyCnt;
	private int _infoMemoryCnt;


	public static csStoryThiefCharaInfoGetPopup showPopup(int infoCharaCnt, int infoTestimonyCnt, int infoMemoryCnt, ClosePopup ev)
	{
		GameObject popupObj = getPopup();
		csStoryThiefCharaInfoGetPopup component = null;
		if (popupObj != null)
		{
			component = popupObj.GetComponent<csStoryThiefCharaInfoGetPopup>();
			if (component != null)
			{
				component.setData(infoCharaCnt, infoTestimonyCnt, infoMemoryCnt, ev);
			}
		}
		return component;
	}

	private static GameObject getPopup()
	{
		GameObject parent = GameObject.FindWithTag("MainRoot");
		string path = string.Format(@"Project/Thief/Prefabs/Story/{0}", "GetCharaInfoPopup");
		return createInstance(parent, path, 0f, false);
	}
	

	protected override void Awake ()
	{
		// Set before base.Awake runs, so the base sees the value during its own Awake.
		this._isMustOnlyOne = false;
		base.Awake ();
	}

	protected override void Start ()
	{
		base.Start ();
		// Start runs after showPopup's setData call has returned, so the three counts are already
		// stored here.
		string baseText = csGameManager.GetString ("ST000031");
		_labelCharaInfo.text = baseText.Replace("@d", _infoCharaCnt.ToString());
		_labelTestimony.text = baseText.Replace("@d", _infoTestimonyCnt.ToString());
		_labelMemory.text = baseText.Replace("@d", _infoMemoryCnt.ToString());
	}

	private void setData(int infoCharaCnt, int infoTestimonyCnt, int infoMemoryCnt, ClosePopup ev)
	{
		_infoCharaCnt = infoCharaCnt;
		_infoTestimonyCnt = infoTestimonyCnt;
		_infoMemoryCnt = infoMemoryCnt;
		_evClosePopup = ev;
	}

}
