using UnityEngine;

/// <summary>
/// Shows the title of the season centered on the story map. The label is only rewritten when
/// the season changes, since the map calls this again on every centering.
/// </summary>
public class csStoryMapSeasonTitleLabelChanger : MonoBehaviour
{
	[SerializeField] private UILabel _labelTitle;

	private string _sceSeasonId;

	public void setSeasonId(string sceSeasonId, string title)
	{
		if (sceSeasonId == _sceSeasonId)
		{
			return;
		}
		_sceSeasonId = sceSeasonId;
		_labelTitle.text = title;
	}
}
