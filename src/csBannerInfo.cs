/// <summary>
/// Holds one banner entry received as strings. The constructor turns the status into an enabled
/// flag and the OS and action-type codes into enums, and keeps the other values as given. Read-only
/// properties expose the result.
/// </summary>
public class csBannerInfo
{
	//----------------------------------------------------------------
	#region 설정

	public enum OS
	{
		ALL = 0,
		IOS = 1, 
		ANDROID = 2,
	}

	public enum Type
	{
		Nothing = 0, // アクションなし
		Link = 1, 
		Item = 2,
		Page = 3,
	}

	#endregion
	//----------------------------------------------------------------
	private string _bannerId;
	private bool _isEnable;
	private string _imageName;
	private OS _os = OS.ALL;
	private Type _bannerType;
	private string _content;
	private string _startDate;
	private string _endDate;
	//----------------------------------------------------------------
	public csBannerInfo(string bannerId, string status, string imageName, string os, string bannerType, string content, string startDate, string endDate)
	{
		this._bannerId = bannerId;
		// Only the exact status "R" enables the banner; any other value, including lower-case "r",
		// gives false.
		this._isEnable = status.Equals("R");
		this._imageName = imageName;

		//画像のOS設定を取得
		switch(os)
		{
			case "0":
			this._os = OS.ALL;
			break;
			case "1":
			this._os = OS.IOS;
			break;
			case "2":
			this._os = OS.ANDROID;
			break;
			// An unrecognised or null OS code is treated the same as "0" and becomes ALL.
			default:
			this._os = OS.ALL;
			break;
		}
		
		// Codes outside 0 to 3 match no case and leave _bannerType at its default value 0, which
		// is Type.Nothing.
		switch(csAssistFunc.ToInt(bannerType))
		{
			case 0:
			this._bannerType = Type.Nothing;
			break;
			case 1:
			this._bannerType = Type.Link;
			break;
			case 2:
			this._bannerType = Type.Item;
			break;
			case 3:
			this._bannerType = Type.Page;
			break;
		}
		
		//バナー押したときのアクション方法が入る
		this._content = content;
		// The dates stay unparsed strings, and nothing here checks their format or order.
		this._startDate = startDate;
		this._endDate = endDate;
	}
	
	//----------------------------------------------------------------
	public string BannerId
	{
		get{
			return this._bannerId;
		}
	}
	
	public bool IsEnable
	{
		get{
			return this._isEnable;
		}
	}
	
	public string ImageName
	{
		get{
			return this._imageName;
		}
	}

	public OS OSType
	{
		get{
			return this._os;
		}
	}

	public Type BannerType
	{
		get{
			return this._bannerType;
		}
	}

	public string Content
	{
		get{
			return this._content;
		}
	}

	public string StrStartDate
	{
		get{
			return this._startDate;
		}
	}

	public string StrEndDate
	{
		get{
			return this._endDate;
		}
	}
}
