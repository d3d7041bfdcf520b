using UnityEngine;

/// <summary>
/// One side-story tile of the side-story page. initData draws it from the data; refresh draws
/// it again after the page has merged a new status into the same data.
/// </summary>
public class csSideStoryPageItem : MonoBehaviour
{
	public delegate void ItemSelect(ThiefSideMasterData data);
	public delegate void NeedRefresh(ThiefSideMasterData data);

	[SerializeField]
	private UILabel _labelTitle;

	[SerializeField]
	private UILabel _labelSubTitle;

	[SerializeField]
	private UISprite _spriteStatus;

	[SerializeField]
	private GameObject _objLock;

	[SerializeField]
	private UITexture _texThumbnail;

	private ThiefSideMasterData _data;

	public event ItemSelect evItemSelect;
	public event NeedRefresh evNeedRefresh;

	public ThiefSideMasterData Data
	{
		get { return _data; }
	}

	/// <summary>
	/// idx is the tile's place in the page's list; the page names the object from its own counter.
	/// </summary>
	public void initData(ThiefSideMasterData data, int idx)
	{
		_data = data;
		refresh();
	}

	/// <summary>
	/// A locked tile shows the lock and no badge; otherwise New wins over Unread, as on the season
	/// map's side tiles.
	/// </summary>
	public void refresh()
	{
		if (_data == null)
		{
			return;
		}
		_labelTitle.text = _data.StageTitle;
		_labelSubTitle.text = _data.StageSubTitle;
		_objLock.SetActive(_data.IsLocked);

		if (!_data.IsLocked && _data.IsNew)
		{
			_spriteStatus.spriteName = "img_home_ssbadge_new";
			_spriteStatus.gameObject.SetActive(true);
		}
		else if (!_data.IsLocked && _data.IsUnRead)
		{
			_spriteStatus.spriteName = "img_home_ssbadge_non";
			_spriteStatus.gameObject.SetActive(true);
		}
		else
		{
			_spriteStatus.gameObject.SetActive(false);
		}

		if (_texThumbnail.mainTexture == null && !string.IsNullOrEmpty(_data.ThumbnailForSeasonMap))
		{
			_texThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _data.ThumbnailForSeasonMap);
		}
	}

	/// <summary>
	/// A tap on an open tile selects it. A tap on a locked tile asks the page to fetch the tile's
	/// status again, since it may have been unlocked on the server since the list was loaded.
	/// </summary>
	public void OnTapItem()
	{
		if (_data == null)
		{
			return;
		}
		if (_data.IsLocked)
		{
			if (evNeedRefresh != null)
			{
				evNeedRefresh(_data);
			}
			return;
		}
		if (evItemSelect != null)
		{
			evItemSelect(_data);
		}
	}
}
