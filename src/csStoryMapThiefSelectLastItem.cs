/*
 * Stage tile for the last-stage choice: it starts hidden and untouchable, fades in its played
 * marker when the stage has a play count, and reports whether a tap repeats an existing selection.
 */
using UnityEngine;

public class csStoryMapThiefSelectLastItem : MonoBehaviour
{
	[SerializeField]
	private ThiefStageData _data;

	[SerializeField]
	private csColorUpdater _colorPlayed;

	[SerializeField]
	private UISprite _playSprite;

	[SerializeField]
	private UISprite _filterSprite;

	[SerializeField]
	private BoxCollider _box;

	private bool _isSelected;

	public ThiefStageData Data
	{
		get
		{
			return this._data;
		}
	}

	private void Awake()
	{
		this._filterSprite.enabled = false;
		this._playSprite.enabled = false;
		this._box.enabled = false;
		this._colorPlayed.a = 0f;
	}

	public void setData(ThiefStageData data)
	{
		this._data = data;
	}

	public void setTouchEnable()
	{
		this._box.enabled = true;
		this.setPlayRecord();
	}

	public void setPlayRecord()
	{
		if (this.Data.PlayCount > 0)
		{
			iTweenManager.PlayWithHashTable(0f, 1f, 0.3f, 0f, "updateAlpha", "linear", this._colorPlayed.gameObject);
		}
	}

	/// <summary>
	/// Returns true only when the tile was already selected and is selected again, which is the
	/// confirming second tap; otherwise it stores the flag and returns false.
	/// </summary>
	public bool setSelected(bool flag)
	{
		this._playSprite.enabled = flag;
		this._filterSprite.enabled = flag;
		if (this._isSelected && flag)
		{
			return true;
		}
		this._isSelected = flag;
		return false;
	}
}
