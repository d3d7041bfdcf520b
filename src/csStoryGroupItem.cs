/*
 * List entry for one scene group: Init stores the group, Start copies its title into the label,
 * and OnMoveStory hands the stored group to any evTouchItem subscriber.
 */
using UnityEngine;

public class csStoryGroupItem : MonoBehaviour {

	public delegate void TouchItem(StoryInfoDetect.SceneGroupInfo data);

	public event TouchItem evTouchItem;

	[SerializeField]
	private UILabel _labelTitle;

	private StoryInfoDetect.SceneGroupInfo _groupInfo;
	// Use this for initialization
	void Start () {
		// Init must run before Start for the title to be shown; otherwise the label keeps its
		// prefab text.
		if( _groupInfo != null)
		{
			this._labelTitle.text = _groupInfo.Title;
		}

	}

	public void Init(StoryInfoDetect.SceneGroupInfo info)
	{
		_groupInfo = info;

	}

	public void OnMoveStory()
	{
		if ( this.evTouchItem != null)
			evTouchItem(_groupInfo);
	}

}
