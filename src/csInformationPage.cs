/*
 * Loads the information page from a prefab, stores the side status list passed in, and on Start
 * fades in and shows that list through the serialized person view. Closing raises
 * evInformationPage with the page, then fades out and, once the fade-out callback runs, calls
 * OnBack and fades back in. Create pages through createInstanceFromPrefab, because Init runs there
 * before Unity calls Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class csInformationPage : csFullSCComponentBase
{
	public delegate void InformationPage(csInformationPage page);

	[SerializeField]
	private csInformationPerson _informationPerson;

	private List<ThiefSideMasterData> _sideStatusList;

	public event csInformationPage.InformationPage evInformationPage;

	public List<ThiefSideMasterData> SideStatusList
	{
		get
		{
			return this._sideStatusList;
		}
	}

	public static csInformationPage createInstanceFromPrefab(List<ThiefSideMasterData> sideStatusList)
	{
		csInformationPage csInformationPage = csAssistFunc.LoadTargetProjectPrefab<csInformationPage>(C.MAINROOT(), string.Empty, "InformationPage");
		csInformationPage.Init(sideStatusList);
		UIPanel component = csInformationPage.gameObject.GetComponent<UIPanel>();
		if (component != null)
		{
			int foregroundDepth = csAssistFunc.getForegroundDepth();
			// Pre-increment puts the panel one above the current foreground depth; for example, 10
			// becomes 11.
			component.depth = ++foregroundDepth;
		}
		return csInformationPage;
	}

	private void Start()
	{
		csMoveSceneAnimation.FadeInAlpha(null);
		this._informationPerson.gameObject.SetActive(true);
		this._informationPerson.ShowInformationPersion(this._sideStatusList);
	}

	private void Init(List<ThiefSideMasterData> sideStatusList)
	{
		this._sideStatusList = sideStatusList;
	}

	private void OnDestroy()
	{
		// Clearing the event drops subscriber references when the page is destroyed.
		this.evInformationPage = null;
	}

	public void OnClose()
	{
		if (this.evInformationPage != null)
		{
			// Listeners are notified before the fade starts, not after OnBack runs.
			this.evInformationPage(this);
		}
		csMoveSceneAnimation.FadeOutAlpha(delegate(csMoveSceneAnimation anim)
		{
			this.OnBack();
			csMoveSceneAnimation.FadeInAlpha(null);
			if (anim != null)
			{
				anim.Remove();
			}
		});
	}
}
