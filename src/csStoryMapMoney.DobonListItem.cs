/*
 * Shows one MoneySceneData as a titled button in the money story map list. GetItem loads the
 * prefab under a parent and stores the data through Init. That must happen before Unity calls
 * Start, because Start reads the data to choose either the real title and subtitle with the normal
 * sprite, or placeholder strings with the gray sprite. OnDobon passes the stored data to
 * evSelectedDobonListItem subscribers.
 */
using UnityEngine;

public class csStoryMapMoneyDobonListItem : MonoBehaviour
{
	#region serialize field.
	[SerializeField]
	private UIButton _buttonDobon;
	[SerializeField]
	private UISprite _spriteDobon;
	[SerializeField]
	private UILabel _labelTitle;
	#endregion

	public delegate void SelectedDobonListItem(MoneySceneData sceneData);

	public event SelectedDobonListItem evSelectedDobonListItem;

	#region other field.
	private MoneySceneData _currentData;
	
	public MoneySceneData CurrentData {
		get {
			return _currentData;
		}
	}
	private const string kSPRITENAME_DOBON_ENABLE = "btn_dbn";
	private const string kSPRITENAME_DOBON_DISABLE = "btn_dbn_gray";
	#endregion

	#region static method.
	public static csStoryMapMoneyDobonListItem GetItem(GameObject parent, MoneySceneData sceneData)
	{
		const string kRESFILENAME_PLAY = "Project/Thief/Prefabs/StoryMap/StoryMapMoneyDobonListItem";
		GameObject o = csAssistFunc.LoadResObj(parent,kRESFILENAME_PLAY);
		var item = o.GetComponent<csStoryMapMoneyDobonListItem>();
		// If the loaded object has no such component, null is returned without Init, so callers
		// must check the result.
		if (item != null)
		{
			item.Init(sceneData);
		}
		return item;
	}
	#endregion

	#region unity event.
	
	private void Start ()
	{
		bool clear = (_currentData.Status == ClearStatus.Clear);
		string title = clear ? _currentData.Title : csGameManager.GetString("SM000006");
		string subTitle = clear ? _currentData.SubTitle : csGameManager.GetString("SM000007");
		_labelTitle.text = title + "\n" + subTitle;
		// An uncleared scene gets a disabled button, and both the button's normal sprite and the
		// separate sprite get the gray name, so the two always match.
		_buttonDobon.enabled = clear;

		_buttonDobon.normalSprite = (clear ? kSPRITENAME_DOBON_ENABLE : kSPRITENAME_DOBON_DISABLE);
		_spriteDobon.spriteName = (clear ? kSPRITENAME_DOBON_ENABLE : kSPRITENAME_DOBON_DISABLE);
	}
	#endregion
	
	public void Init(MoneySceneData sceneData)
	{	
		_currentData = sceneData;
	}

	public void OnDobon()
	{
		// With no subscriber, a tap does nothing.
		if(evSelectedDobonListItem != null)
		{
			evSelectedDobonListItem(_currentData);
		}
	}
}
