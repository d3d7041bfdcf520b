/*
 * Loads the mission clear popup from its prefab under the main root and sets it one depth above
 * the current foreground popup. Its animation plays on Start. When the animation calls
 * evAniFinishedAnimation, the stored callback runs first and then the popup closes.
 */
using UnityEngine;

public class csStoryMapThiefMissionClearPopup : csPopupComponentBase 
{
    [SerializeField]
	private Animation _ani;

	private FinishedAnimation _evFinished;

	public delegate void FinishedAnimation();

	/// <summary>
	/// 클리어 팝업 표시하기
	/// </summary>
	public static void ShowClearAnimation(FinishedAnimation ev )
	{
		csStoryMapThiefMissionClearPopup pop = csAssistFunc.LoadTargetProjectPrefab<csStoryMapThiefMissionClearPopup>(C.MAINROOT(), "StoryMap", "MissionClearPopup");
		if (pop != null)
		{
			pop._evFinished = ev;
		}
		
		int fore_depth = csPopup.getForegroundDepth();
		UIPanel panel = pop.GetComponent<UIPanel>();
		// One above the foreground depth, so it draws over any popup already showing.
		panel.depth = fore_depth + 1;
	}


    /// <summary>
    /// Empty override, so the base class Awake does not run for this popup.
    /// </summary>
    protected override void Awake()
	{

	}

    protected override void Start ()
    {
        _ani.Play();
    }

    /// <summary>
    /// The callback runs before close, so it sees the popup still open.
    /// </summary>
    public void evAniFinishedAnimation()
    {
        if (_evFinished != null)
        {
            _evFinished();
        }

        close();
    }
}
