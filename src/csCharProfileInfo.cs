/*
 * Character profile data with two constructors that fill different field sets, plus a side-story
 * list fetched lazily from C.GM().StrMgr.SceStage. The list is cached on the first read of
 * SideMasterDataList. MergeSideStatuses writes per-stage status onto those cached objects, so
 * every later read sees the merged state.
 */
using System.Collections.Generic;

public class csCharProfileInfo
{
	private int _charNo;
	private string _unlockStageId;
	private string _thumbnail;
	private string _image;
	private string _imageName;
	private string _imageBackground;
	private string _name;
	private string _nameLast;
	private string _nameFirst;
	private string _furigana;
	private string _furiganaLast;
	private string _furiganaFirst;
	private string _listname;
	private string _codename;
	private string _constellations;
	private string _bloodType;
	private string _skill;
	private string _profile;
	private int _sort;

	private List<ThiefSideMasterData> _sideMasterDataList;

	//----------------------------------------------------------------
	public csCharProfileInfo(int charNo, string unlockStageid, string thumbnail, string image, string imageName, string imageBackground, string nameLast, string nameFirst, string furiganaLast, string furiganaFirst,string listname,string codename, string constellations, string bloodType, string skill, string profile, int sort)
	{
		_charNo = charNo;
		_unlockStageId = unlockStageid;
		_thumbnail = thumbnail;
		_image = image;
		_imageName = imageName;
		_imageBackground = imageBackground;

		// This constructor leaves _name and _furigana null, so Name and Furigana return null for
		// profiles built here.
		_nameLast = nameLast;
		_nameFirst = nameFirst;
		_furiganaLast = furiganaLast;
		_furiganaFirst = furiganaFirst;

		_listname = listname;
		_codename = codename;
		_constellations = constellations;
		_bloodType = bloodType;
		_skill = skill;
		_profile = profile;

		_sort = sort;
	}
	
	/// <summary>
	/// The short form sets only the number, thumbnail, name and profile; the other strings stay
	/// null and Sort returns 0.
	/// </summary>
	public csCharProfileInfo(int charNo, string thumbnail, string name, string profile)
	{
		_charNo = charNo;
		_thumbnail = thumbnail;
		_name = name;
		_profile = profile;
	}
	
	public int CharNo{
		get{
			return _charNo;
		}
	}

	/** 解禁StageID */
	public string UnlockStageId{
		get{
			return _unlockStageId;
		}
	}

	public string Thumbnail{
		get{
			return _thumbnail;
		}
	}

	//キャラ詳細画像
	public string Image{
		get{
			return _image;
		}
	}

	public string ImageName{
		get{
			return _imageName;
		}
	}

	//キャラ画面背景画像
	public string ImageBackground{
		get{
			return _imageBackground;
		}
	}

	public string Name{
		get{
			return _name;
		}
	}
	
	public string NameLast{
		get{
			return _nameLast;
		}
	}
	
	public string NameFirst{
		get{
			return _nameFirst;
		}
	}

	public string Furigana{
		get{
			return _furigana;
		}
	}

	public string FuriganaLast{
		get{
			return _furiganaLast;
		}
	}

	public string FuriganaFirst{
		get{
			return _furiganaFirst;
		}
	}

	public string Listname{
		get{
			return _listname;
		}
	}

	public string Codename{
		get{
			return _codename;
		}
	}

	public string Constellations{
		get{
			return _constellations;
		}
	}

	public string BloodType{
		get{
			return _bloodType;
		}
	}

	public string Skill{
		get{
			return _skill;
		}
	}

	public string Profile{
		get{
			return _profile;
		}
	}

	public int Sort{
		get{
			return _sort;
		}
	}

	public List<ThiefSideMasterData> SideMasterDataList
	{
		get
		{
			// The list is fetched on the first read and cached; if the lookup returns null, the
			// next read tries again.
			if (_sideMasterDataList == null) {
				_sideMasterDataList = C.GM().StrMgr.SceStage.getThiefSideListAtCharNo(_charNo);
			}

			return _sideMasterDataList;
		}
	}

	public List<ThiefSideMasterData> MergeSideStatuses(List<ThiefSideMasterData> sideStatusList)
	{
		List<ThiefSideMasterData> masterDataList = SideMasterDataList;

		// A null status list returns the cached list untouched.
		if(sideStatusList != null)
		{
			foreach (ThiefSideMasterData data in masterDataList) {
				// Entries are matched by StageId; if several statuses share one StageId, only the
				// first one found is merged.
				ThiefSideMasterData status = sideStatusList.Find((x)=>{return x.StageId.Equals(data.StageId);});

				if (status != null) {
					// Merging changes the cached master objects in place, so the returned list is
					// the same instance SideMasterDataList hands out and the effect persists
					// across calls.
					data.mergeSideStatus(status);
				}
			}
		}

		return masterDataList;
	}
}
