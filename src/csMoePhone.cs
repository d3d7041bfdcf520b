/*
 * Plays a scripted chat conversation inside a single phone window, one entry at a time.
 * createInstanceFromPrefab builds the window, or reuses the one already open. Play loads the entry
 * list for a talk type and makes the first entry current. Each frame, Update checks a timer
 * against that entry's Delay and fades in the input label. When the delay has passed, Update
 * either shows the send button or calls AddItem, which places a chat item and moves to the next
 * entry. Network replies in receiveData add items or restart playback with another talk type, and
 * closing plays the open animation in reverse.
 */
using UnityEngine;
using System.Collections.Generic;

public class csMoePhone : MonoBehaviour 
{
	public delegate void CloseMoePhone( ThiefSideMasterData data );
	private CloseMoePhone _evClosemoePhone;
	public delegate void NeedRefreshData( ThiefSideMasterData data );
	private NeedRefreshData _evNeedRefreshData;

	[SerializeField]
	protected  Animation _anim;
	[SerializeField]
	protected  UIScrollView _scrollView;
	[SerializeField]
	protected  csMoePhoneGrid _grid;
	[SerializeField]
	protected  UIWidget _widgetDammy;
	[SerializeField]
	protected  UILabel _labelInputLabel;
	[SerializeField]
	protected  UISprite _spriteButtonDammy;
	[SerializeField]
	protected  UIButton _buttonSendMoe;
	[SerializeField]
	protected  UISprite _spriteButtonCakeDammy;
	[SerializeField]
	protected  UIButton _buttonCake;
	[SerializeField]
	protected  UIPanel _panelCake;
	private bool _isClose = false;
	private float _time = 0.0f;
	protected static readonly float kVALUE_PHONE_WIDTH = 640.0f;
	protected static readonly float kVALUE_INPUTLABEL_WIDTH = 400.0f;
	protected static readonly int kVALUE_SCROLL_MINIMUM_HEIGHT = 2;
	/// <summary>
	/// The one live window; IsOpen is true while this is set, and evMoePhoneOpenStart clears it
	/// when the window closes.
	/// </summary>
	private static csMoePhone _instance;
	public static bool IsOpen{
		get{ return _instance != null;}
	}

	private List<csMoePhoneInfo> _talkList;
	private csMoePhoneInfo _currentTalkInfo;

	private string _remainTime;
	private csPopup _popupReady;
	
	public string RemainTime
	{
		get{ return string.Empty; }
	}

	// Use this for initialization
	public static	csMoePhone createInstanceFromPrefab( ThiefSideMasterData data, CloseMoePhone evClosemoePhone,  NeedRefreshData evNeedRefreshData )
	{
		// An already open window is returned as it is, with only its two callbacks replaced; no
		// second prefab is loaded.
		if( _instance != null )
		{
			_instance._evClosemoePhone = null;
			_instance._evClosemoePhone = evClosemoePhone;
			_instance._evNeedRefreshData = null;
			_instance._evNeedRefreshData = evNeedRefreshData;
			return _instance;
		}
		
		csMoePhone instance = csAssistFunc.LoadTargetProjectPrefab<csMoePhone> ( C.MAINROOT (), "MoePhone", "MoePhone" );
		// Stacks the panels above the current foreground, e.g. a foreground depth of 10 gives
		// phone 11, scroll view 12 and cake panel 13.
		int depth = csAssistFunc.getForegroundDepth();
		instance.gameObject.GetComponent<UIPanel>().depth = ++depth;
		instance._scrollView.panel.depth = ++depth;
		// Scrolling stays off until AddItem has shrunk the spacer widget to its minimum height.
		instance._scrollView.enabled = false;
		instance._panelCake.depth = ++depth;
		instance._buttonSendMoe.gameObject.SetActive( false );
		instance._buttonSendMoe.enabled = false;
		instance._buttonCake.gameObject.SetActive( false );
		instance._buttonCake.enabled = false;
		
		instance._evClosemoePhone = evClosemoePhone;
		instance._evNeedRefreshData = evNeedRefreshData;
		
		_instance = instance;
		return instance;
	}

	void Update()
	{
		// Nothing runs before Play sets an entry, or after the last entry has been added.
		if ( _currentTalkInfo == null)
			return;
		_time = _time + Time.deltaTime;

		if ( 0 < _currentTalkInfo.Delay )
		{
			// The fade starts after half a second and ends after a further Delay/1.5 seconds. With
			// Delay 2: at _time 0.5 the rate is 0, at 1.5 it is 0.75, and from about 1.83 it is 1.
			// The label width grows from 0 to 400 along with it.
			float rate = Mathf.Clamp01 ( ( _time  - 0.5f ) * 1.5f / _currentTalkInfo.Delay );
			_labelInputLabel.alpha = rate;
			_labelInputLabel.width = (int)(kVALUE_INPUTLABEL_WIDTH * rate);
		}		
		// A send entry stays current, so once its delay has passed the send button is re-enabled
		// every frame. Any other entry is added, and AddItem resets the timer.
		if( _currentTalkInfo.Delay < _time ){
			if( _currentTalkInfo.ContentType == csMoePhoneInfo.ContentTypeKind.send )
			{
				setSendButtonEnable( true );
			}
			else
			{
				AddItem( _currentTalkInfo );
			}
		}
		// While a ready popup exists, its text is rebuilt every frame with "@s" replaced by
		// GetMoeTimeLeft.
		if( _popupReady != null )
		{
			string message = csGameManager.GetString( "MP000005" ).Replace( "@s", GetMoeTimeLeft() );
			_popupReady.SetMessage( message );
		}
	}

	private void AddItem(csMoePhoneInfo info)
	{
		csMoePhoneItem item = csMoePhoneItem.createInstanceFromPrefab( info );
		// Places the new item 2.5 item heights below the origin before the grid takes it.
		item.transform.localPosition = new Vector3( 0.0f, -item.height*2.5f, 0.0f );
		// Each item shrinks the spacer by 1.5 item heights, clamped between 2 and the current
		// height, so it never grows. A spacer of 300 with items 100 high goes to 150, then to 2.
		_widgetDammy.height = Mathf.Clamp( (int)(_widgetDammy.height-(item.height*1.5f)), kVALUE_SCROLL_MINIMUM_HEIGHT, _widgetDammy.height );
		if (  _widgetDammy.height == kVALUE_SCROLL_MINIMUM_HEIGHT )
		{
			_scrollView.enabled = true;
		}
		
		_grid.AddChild( item.transform );
		
		if( _talkList != null )
		{
			// IndexOf returns the first match. An entry not in the list gives -1, so the index
			// becomes 0 and the first entry is played again.
			int index = _talkList.IndexOf( info ) + 1;
			if( index < _talkList.Count )
			{
				setCurrentTalkInfo( _talkList[ index ] );
			}
			else
			{
				// After the last entry the talk ends, so Update adds nothing more.
				setCurrentTalkInfo( null );
			}
		}
		else
		{
			// Without a list there is no next entry, so playback stops.
			setCurrentTalkInfo( null );
		}
	}

	private void setCurrentTalkInfo( csMoePhoneInfo info )
	{
		_currentTalkInfo = info;
		// Resetting the timer makes each entry's Delay count from the moment it became current.
		_time = 0;
		if( info != null )
		{
			bool isSend = info.ContentType == csMoePhoneInfo.ContentTypeKind.talk || info.ContentType == csMoePhoneInfo.ContentTypeKind.send;
			// Only talk or send entries whose CharNo is 100 fill the input label (the same test
			// csMoePhoneItem uses for _isHeroine). All other entries clear it. Alpha 0 lets Update
			// fade it in.
			string text = (info.CharNo.Equals( 100 ) && isSend)?_currentTalkInfo.Content : string.Empty;
			_labelInputLabel.text = text;
			_labelInputLabel.alpha = 0;
		}
	}

	public void Play( csMoePhoneInfo.TalkTypeKind talkType )
	{
		// Both buttons are reset to their placeholder sprites before the new list starts.
		setSendButtonEnable( false );
		setCakeButtonEnable( false );
		Debug.Log( "talkType = " + talkType );
		_talkList = C.GM().StrMgr.MoePhone.GetMoePhoneInfo( talkType );
		if( _talkList != null && 0 < _talkList.Count )
		{
			setCurrentTalkInfo( _talkList[ 0 ] );
		}
		else
		{
			// When there are no entries, the current entry and timer are left as they were.
			Debug.Log( "csMoePhone Data Not Found." );
		}
	}

	/// <summary>
	/// Need refresh moe phone
	/// </summary>
	public void NeedRefreshMoePhone( ThiefSideMasterData ssData )
	{
	}

	private void setSendButtonEnable( bool isEnable )
	{
		// The placeholder sprite shows whenever the real button is hidden, so exactly one of the
		// two is active.
		_spriteButtonDammy.gameObject.SetActive( !isEnable );
		_buttonSendMoe.gameObject.SetActive( isEnable );
		_buttonSendMoe.enabled = isEnable;
	}

	private void setCakeButtonEnable( bool isEnable )
	{
		_spriteButtonCakeDammy.gameObject.SetActive( !isEnable );
		_buttonCake.gameObject.SetActive( isEnable );
		_buttonCake.enabled = isEnable;
		
		// Turning the cake button off also closes its panel.
		if( !isEnable )
		{
			_panelCake.gameObject.SetActive( false );
		}
	}

	public void evMoePhoneOpenStart()
	{
		// This acts only after OnClose has set _isClose. It then clears the singleton, so IsOpen
		// becomes false, and destroys the window.
		if( _isClose )
		{
			_instance = null;
			GameObject.Destroy( gameObject );
		}
	}

	public void evMoePhoneOpenEnd()
	{
		if( _isClose )
		{
		}
	}

	public void OnClose()
	{
		// A second call is ignored, so the reverse animation is not restarted.
		if( _isClose )
		{
			return;
		}
		_isClose = true;
		// Plays the opening clip backwards from its end, so it serves as the closing animation.
		_anim[ "Anim_MoePhoneOpen" ].speed = -1;
		_anim[ "Anim_MoePhoneOpen" ].time = _anim[ "Anim_MoePhoneOpen" ].length;
		_anim.Play();
	}

	public void OnSendMoe()
	{
		setSendButtonEnable( false );
		sendInquireToMoe();
	}

	public void OnShowCakeWindo()
	{
		// Toggles the cake panel open or closed.
		_panelCake.gameObject.SetActive( !_panelCake.gameObject.activeSelf );
	}

	public void OnCloseCakeWindo()
	{
		_panelCake.gameObject.SetActive( false );
	}

	public void OnUseCake()
	{
		setCakeButtonEnable( false );
		sendUseSkipRequestMoe();
	}

	private void sendInquireToMoe()
	{
	}

	private void sendBuyDirectItem( string sceMasterid, csItemInfo info )
	{
		// Flat key/value pairs, with a purchase count of 1.
		string[] parameters = new string[]
		{
			"sce_master_id", sceMasterid,
			"sale_id", info.SaleId,
			"item_id", info.ItemId,
			"cnt", "1"
		};
		// Replies come back to receiveData or receiveErrorData tagged ShopBuyDirectItem.
		C.GM().NetMgr.SendPacket( parameters, csNetManager.Url_Type.ShopBuyDirectItem, this.gameObject, receiveData, receiveErrorData, null );
	}

	private void sendUseSkipRequestMoe()
	{
	}

	private void sendClearInquire()
	{
	}

	#region net

	private bool receiveData( csNetManager.Url_Type type, string jsonStr ){
		
		// no data
		if( jsonStr == null || jsonStr.Equals(string.Empty)  )
		{
			// An empty reply returns false, and no result is handled.
			return false;
		}
		
		JSONObject jso = new JSONObject ( jsonStr );
		
		// Replies that fail the result check fall through, yet still return true.
		if( jsoUtil.jsoResultCheck ( jso ) )
		{	
			switch( type )
			{
				case csNetManager.Url_Type.SSInquireToMoe:
				{
					string remainTime = jsoUtil.jsoStringRead( jso, "res_data", "remain_time" );
					_remainTime = remainTime;
					// Adds the current send entry as a chat item, then replaces the conversation
					// with the Ready talk.
					AddItem( _currentTalkInfo );
					setSendButtonEnable( false );
					Play( csMoePhoneInfo.TalkTypeKind.Ready );
				}
				break;

				case csNetManager.Url_Type.ShopBuyDirectItem:
				{
					// A successful purchase starts the Cake talk and passes the reply to the
					// shared item parser.
					Play( csMoePhoneInfo.TalkTypeKind.Cake );
					csGameManager.jsoParsingDirectItemCommonParameter(jso);
				}
				break;
				
				case csNetManager.Url_Type.SSClearInquire:
				{
					// Shows a confirmation popup and turns the cake button off, which also closes
					// the cake panel.
					csPopup.showFitPopupOK(string.Empty,string.Empty, csGameManager.GetString("MP000004"), delegate (string key){}, null);
					setCakeButtonEnable( false );
				}
				break;
			}
		}
		else
		{	
		}
		
		return true;
	}
	
	private bool receiveErrorData( csNetManager.Url_Type type, string jsonStr )
	{
		if( string.IsNullOrEmpty( jsonStr ) )
		{
			return false;
		}
		JSONObject jso = new JSONObject ( jsonStr );
		// The server's res_message is shown as it is in an OK popup.
		string errnmessage = jsoUtil.jsoStringRead( jso, "res_message" );
		
		csPopup.showPopupOK(string.Empty,string.Empty, errnmessage, null , string.Empty );
		return true;
	}

	#endregion
	
	public static string GetMoeTimeLeft()
	{
		// Returns a localized string; Update puts it into the ready popup's message.
		return csGameManager.GetString( "MP000002" );
	}
	
	public static float GetMoeProgress()
	{
		return 0.0f;
	}
}
