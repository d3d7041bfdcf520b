/*
 * Shows one mission card: an item thumbnail, a character thumbnail and a typed message, with the
 * images and message chosen by whether the user owns the mission's needed item. setMissionData may
 * arrive before or after Start, and the view is drawn only once Start has run. Buying the item
 * asks for confirmation and sends a shop purchase. Its reply updates items, coins and HP, then
 * sends the mission-end request, whose reply plays the clear popup and then moves into the
 * mission's stage. Before clearing, tapping the message switches to another start message.
 */
using UnityEngine;

public class csStoryMapThiefMission : MonoBehaviour {
    [SerializeField]
    private UITexture _texMissionItem;
    [SerializeField]
    private GameObject _objBuyMissionItem;
	[SerializeField]
	private GameObject _objBtnClearMission;

    [SerializeField]
    private UITexture _texMissionThumbnail;
    [SerializeField]
    private TypeEffect _typeEffect;
    [SerializeField]
    private UISprite _spriteMissionStamp;

    private ThiefMissionData _data;
    /// <summary>
    /// Until Start sets this, setMissionData only stores the data, because refreshView needs the
    /// scene objects ready.
    /// </summary>
    private bool _isStarted = false;
    private bool _isCleared = false;

	/// <summary>
	/// Starting at -1 means the first random pick can land on any index.
	/// </summary>
	private int _showMessageIndex = -1;	// 1 이상일때: startContent 가 배열로 2개 이상일때 하나 출력

	void Start()
	{
		_isStarted = true;
		refreshView();
	}
	public void setMissionData(ThiefMissionData data)
	{
		_data = data;
		if(_isStarted == true)
		{
			refreshView();
		}

	}
	public void OnBuyMissionItem()
	{
		csItemInfo missionItemInfo = C.GM().StrMgr.Items.getThiefMissionItemInfoAtItemId(_data.NeedItemId);
		string strPopup = csGameManager.GetString("ST000043"); // 'XX' 아이템을 @d 코인에 구입합니다.
		strPopup = strPopup.Replace("@s", missionItemInfo.Name);
		strPopup = strPopup.Replace("@d", missionItemInfo.Coin.ToString());
		csPopup.showPopupYESNO(string.Empty, string.Empty, strPopup, 
		                       delegate(string key)
			{
					sendBuyGeneralItem(missionItemInfo);
			},
			delegate(string key)
			{
					
			});
	}
	public void OnClearMission()
	{
		sendClearMission();
	}
	public void OnChangeMessage ()
	{
		// Only before clearing: with two or more start messages, each tap shows a different one
		// from the current message.
		if ( false == _isCleared )
		{
			changeMessage(_data.StartContent);
		}
	}
	private void refreshView()
	{
		if(_data != null)
		{
			ItemInfoThief userItemInfo = C.GM().GameInfo.getItemInfo<ItemInfoThief>();
			csItemInfo missionItemInfo = C.GM().StrMgr.Items.getThiefMissionItemInfoAtItemId(_data.NeedItemId);
			
			if (missionItemInfo != null)
			{
				//thief_item_01_0001 -> THUMB/thief_item_01_0001
				string texItemStr = "THUMB/" + missionItemInfo.Thumbnail;
				_texMissionItem.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( texItemStr );
				if (_texMissionItem.mainTexture == null)
				{
					MyDebug.Log( "FAIL LOAD MISSION ITEM THUMBNAIL = " + texItemStr );
				}
			}
			
			string texStr = null;
			// The mission counts as cleared when the user holds at least one needed item. A count
			// of 0 shows the start image and message with the buy button, and hides the clear
			// button and stamp.
			_isCleared  = userItemInfo.getItemCount(_data.NeedItemId) > 0; // 사는 경우는 클리어 하였음
			if (_isCleared)
			{
				texStr = "THUMB/" + _data.EndImg;
				changeMessage(_data.EndContent);
			}
			else
			{
				texStr = "THUMB/" + _data.StartImg;
				changeMessage(_data.StartContent);
			}
			_objBuyMissionItem.SetActive(!_isCleared);
			_objBtnClearMission.SetActive(_isCleared);
			_spriteMissionStamp.gameObject.SetActive(_isCleared);
			//thief_00001_0006 -> THUMB/thief_00001_0006
			
			_texMissionThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(texStr);
			if ( _texMissionThumbnail.mainTexture == null )
			{
				MyDebug.Log( "FAIL LOAD MISSION CHARA THUMBNAIL = " + texStr );
			}
			else 
			{
				// Sizes the texture to its native pixels, and only when it loaded.
				_texMissionThumbnail.MakePixelPerfect();
			}

		}
		
	}


	void changeMessage ( string str )
	{
		if (str == null)
		{
			Debug.Log( "NO MISSION MESSAGE" );
		}
		else
		{
			_typeEffect.SetText(str);
		}
	}

	void changeMessage ( string[] strs )
	{
		// Null or empty input returns early and keeps the previous index.
		if (null == strs || strs.Length == 0)
		{
			Debug.Log( "NO MISSION MESSAGE" );
			return;
		}
		else if ( 1 == strs.Length )
		{	
			// A single message is always index 0.
			_showMessageIndex = 0;
		}
		else
		{	
			// The draw repeats until it differs from the last index. For example, with 3 messages
			// and index 1 shown before, it repeats until it gets 0 or 2.
			int randInt = UnityEngine.Random.Range(0, strs.Length);		// 이전 출력 메시지와 다른 값

			while ( randInt == _showMessageIndex )
			{
				randInt = UnityEngine.Random.Range(0, strs.Length);
			}

			_showMessageIndex = randInt;
		}

		if ( _showMessageIndex >= 0 )
		{
			changeMessage( strs[_showMessageIndex] );
		}
	}

	/// <summary>
	/// 서버 통신
	/// </summary>

	void moveToStory()
	{
		// Enters the stage with the mission's stage id and needed door key.
		GameHandlerThief.moveMainStory(csGameManager.SceneState.STORY_MAP, _data.StageId, _data.NeedDoorKey);
	}
	/// <summary>
	/// Buys one unit of the given sale and item. Failures go to receiveErrorData, which shows the
	/// server message.
	/// </summary>
	private void sendBuyGeneralItem(csItemInfo info)
	{
		string[] _params = {"sale_id", info.SaleId,
							"item_id", info.ItemId,
							"cnt", "1"
		}; 
		C.GM().NetMgr.SendPacket(_params,
		                         csNetManager.Url_Type.ShopBuyGeneralItem,
		                         base.gameObject,
		                         receiveData,
		                         receiveErrorData);
	}
	/// <summary>
	/// No error handler is passed, so this class shows nothing on failure.
	/// </summary>
	private void sendClearMission()
	{
		string[] _params = { };
		C.GM().NetMgr.SendPacket(_params,
		                         csNetManager.Url_Type.MissionEndMission,
		                         base.gameObject,
		                         receiveData);
	}

    public bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        if (jsonStr == null || jsonStr.Equals(string.Empty)) { return false; }

        JSONObject jso = new JSONObject(jsonStr);
        
        if (jsoUtil.jsoResultCheck(jso))
        {
            switch (type)
            {
                case csNetManager.Url_Type.MissionEndMission:
                    {
						csStoryMapThiefMissionClearPopup.ShowClearAnimation( () => {
							moveToStory();
						}
						);
                    }
					break;
                case csNetManager.Url_Type.ShopBuyGeneralItem:
                    {
						// 구입/감사 문구 메시지
						csGameManager.jsoParsingUserItem(jso);
						string msg = jsoUtil.jsoStringRead(jso, "res_data", "paid_message");
						
						//코인 갱신
						csGameManager.parsingCoin(jso);
						csGameManager.SendEvent("kobcoinrefresh");
						
						//하트 갱신
						
						string hp = jsoUtil.jsoStringRead(jso, "res_data", "hp");
						string nextTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
						string maxTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_max_time");
						
						// HP is converted to an int; the recovery times are stored as the strings
						// received.
						C.GM().GameInfo.StatusInfo.HP = csAssistFunc.ToInt(hp);
						C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime = nextTime;
						C.GM().GameInfo.StatusInfo.FullHPRecoveryDateTime = maxTime;

						// A successful purchase goes straight on to ending the mission, chaining
						// the two requests.
						sendClearMission();

                    }
                    break;
            }
        }
        return true;
    }

	private bool receiveErrorData(csNetManager.Url_Type type, string jsonStr)
	{
		// An empty reply returns false; otherwise the server's res_message is shown in an OK
		// popup.
		if(string.IsNullOrEmpty(jsonStr))
		{
			return false;
		}
		
		JSONObject jso = new JSONObject(jsonStr);
		string resMsg = jsoUtil.jsoStringRead(jso, "res_message");
		
		csPopup.showPopupOK(string.Empty, string.Empty, resMsg, null);
		return true;
	}
}
