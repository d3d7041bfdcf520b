/*
 * Holds the player's game-wide information on a Unity component: sound and play settings, the
 * user, status, share, item, notice, login bonus and current story objects, and the market type.
 * Most boolean settings are read not from their serialized fields but from PlayerPrefs, under keys
 * made by csAssistFunc.EncriptString, with a default for each setting when the key is missing;
 * setters write PlayerPrefs and copy the value into the field. Awake assigns the UUID kept in
 * PlayerPrefs and sets the market type from the device code. ClearGameInfo wipes all PlayerPrefs
 * and resets the info objects and settings fields.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

public class csGameInfo : MonoBehaviour
{

#pragma warning disable 414
		[SerializeField]
		private float _bgm = 0.5f;
		
		[SerializeField]
		private float _se = 0.5f;
	
		[SerializeField]
		private bool _vibe = true;
		
		[SerializeField]
		private bool _push = true;
	
		[SerializeField]
		private bool _playSpeed = false;
	
		[SerializeField]
		private bool _autoUseTicket = true;	
		
		[SerializeField]
		private bool _autoPlay = true;
	
		public string _debugLastPlayIdx = string.Empty;


    [SerializeField]
    private UserInfo _userinfo = new UserInfo();

    [SerializeField]
    private StatusInfo _statusInfo = new StatusInfo();
	
		[SerializeField]
		private ShareInfo _shareInfo = new ShareInfo();

    /// <summary>
    /// Defaults are the Thief variants; the generic getters below cast with "as", which yields null
    /// whenever the held object is not a T.
    /// </summary>
    [SerializeField]
    private ItemInfo _itemInfo = new ItemInfoThief();

    [SerializeField]
    private NoticeInfo _noticeInfo = new NoticeInfo();
	
		private LoginBonusInfo _loginbonusInfo = new LoginBonusInfo();

    [SerializeField]
    private StoryInfo _currentStoryInfo = new StoryInfoThief();

    [SerializeField]
    public MaketType marketType;

#pragma warning restore 414
	
		private int _movieRewardLimitCount = 0;
	
		public int TestIdx
		{
			get { return csAssistFunc.ToInt(_debugLastPlayIdx); }
		}
	
		/// <summary>
		/// Maps the debug index 1, 2 and 3 to 6, 8 and 11; every other value gives -1.
		/// </summary>
		public int MockIdx
		{
			get
			{
				int testStageId = csAssistFunc.ToInt(_debugLastPlayIdx);
				if (testStageId == 1) {
					return 6;
				}
				else if (testStageId == 2) {
					return 8;
				}
				else if (testStageId == 3) {
					return 11;
				}
				return -1;
			}
		}
	
		public float Bgm
		{
			get
			{
				return _bgm;
			}
			
			// Only Bgm notifies the sound manager, and only when both the manager and its SoundMgr
			// exist; Se changes just the field. Neither volume is written to PlayerPrefs here.
			set
			{
				_bgm = value;
				
				var gm = csGameManager.ShareInstance<csGameManager>();
				if (gm != null && gm.SoundMgr != null) {
					gm.SoundMgr.changedVolume();
				}
			}
		}
	
		public float Se
		{
			get
			{
				return _se;
			}
			set
			{
				_se = value;
			}
		}
		
		public bool Vibe
		{
			// Missing-key defaults: Vibe, Push and AutoPlay read true, PlaySpeed reads false. Any
			// stored value other than 0 reads as true.
			get
			{
				string keyVibe = csAssistFunc.EncriptString("kuserkeysettingvibe");
				if (PlayerPrefs.HasKey(keyVibe) == true) {
					return ((PlayerPrefs.GetInt(keyVibe) == 0) ? false : true);
				}
                return true;
			}
			
			set
			{
				bool setValue = (bool)value;
				string keyVibe = csAssistFunc.EncriptString("kuserkeysettingvibe");
				PlayerPrefs.SetInt(keyVibe, setValue ? 1 : 0);
				
				_vibe = setValue;
			}
		}
	
		public bool Push
		{
			get
			{
				string keyPush = csAssistFunc.EncriptString("kuserkeypush");
				if (PlayerPrefs.HasKey(keyPush) == true) {
					return ((PlayerPrefs.GetInt(keyPush) == 0) ? false : true);
				}
                return true;
			}
			
			set
			{
				bool setValue = (bool)value;
	
				string keyPush = csAssistFunc.EncriptString("kuserkeypush");
				PlayerPrefs.SetInt(keyPush, setValue ? 1 : 0);
								
				_push = setValue;
			}
		}
	
		public bool PlaySpeed
		{
			get
			{
				string keyPlaySpeed = csAssistFunc.EncriptString("kuserkeysettingplayspeed");
				if (PlayerPrefs.HasKey(keyPlaySpeed) == true) {
					return ((PlayerPrefs.GetInt(keyPlaySpeed) == 0) ? false : true);
				}
				return false; 
			}
			
			set
			{
				bool setValue = (bool)value;
	
				string keyPlaySpeed = csAssistFunc.EncriptString("kuserkeysettingplayspeed");
				PlayerPrefs.SetInt(keyPlaySpeed, setValue ? 1 : 0);
								
				_playSpeed = setValue;
			}
		}
	
		/// <summary>
		/// With PlaySpeed on this picks 35, and CurrentAutoPlaySpeed picks 0.5; otherwise 20 and
		/// 1.5. Both read PlayerPrefs through PlaySpeed on every access.
		/// </summary>
		public int CurrentTextSpeed
		{
			get
			{
				return (PlaySpeed) ? 35 : 20;
			}
		}
	
		public float CurrentAutoPlaySpeed
		{
			get
			{
				return (PlaySpeed) ? 0.5f : 1.5f;
			}
		}
	
		public bool AutoPlay
		{
			get
			{
				string keyautoplay = csAssistFunc.EncriptString("kuserkeysettingautoplay");
				if (PlayerPrefs.HasKey(keyautoplay) == true) {
					return ((PlayerPrefs.GetInt(keyautoplay) == 0) ? false : true);
				}
				return true; 
			}
			
			set
			{
				bool setValue = (bool)value;
	
				string keyAutoplay = csAssistFunc.EncriptString("kuserkeysettingautoplay");
				PlayerPrefs.SetInt(keyAutoplay, setValue ? 1 : 0);
								
				_autoPlay = setValue;
			}
		}
		
		public bool AutoUseTicket
		{
			get
			{
				string keyAutoticket = csAssistFunc.EncriptString("kuserkeysettingautouseticket");
				if (PlayerPrefs.HasKey(keyAutoticket) == true) {
					//ユーザ情報が設定されていれば、それを返す
					return ((PlayerPrefs.GetInt(keyAutoticket) == 0) ? false : true);
				}
				//そうでなければデフォルト値（最初はONにする）
				return true; 
			}
			
			set
			{
				bool setValue = (bool)value;
	
				string keyAutoticket = csAssistFunc.EncriptString("kuserkeysettingautouseticket");
				PlayerPrefs.SetInt(keyAutoticket, setValue ? 1 : 0);
								
				_autoUseTicket = setValue;
			}
		}
		
		//レポートパートでスキップがＯＮになっているか。
		public bool SkipON
		{
			//ＰＬＡＹＥＲＰＲＦＦＳから保存していたものを、返す。
			//もしもなければ、OFFを返す。
			get {
				string keySkip = csAssistFunc.EncriptString("kuserkeysettingskip");
				if (PlayerPrefs.HasKey(keySkip) == true) {
					return ((PlayerPrefs.GetInt(keySkip) == 0) ? false : true);
				}
				return false; 
			}
			//OFF（０）、ON（１）の値で設定する。
			set {
				string keySkip = csAssistFunc.EncriptString("kuserkeysettingskip");
				PlayerPrefs.SetInt(keySkip, value ? 1 : 0);
			}
		}
		
		//オートセーブするかどうかを返す
		public bool AutoSaveInfo
		{
			//ＰＬＡＹＥＲＰＲＦＦＳから保存していたものを、返す。
			//もしもなければ、ONを返す。
			get {
				string keyAutoSave = csAssistFunc.EncriptString("kuserkeysettingautosaveinfo");
				if (PlayerPrefs.HasKey(keyAutoSave) == true) {
					return ((PlayerPrefs.GetInt(keyAutoSave) == 0) ? false : true);
				}
				return true; 
			}
			//OFF（０）、ON（１）の値で設定する。
			set {
				string keyAutoSave = csAssistFunc.EncriptString("kuserkeysettingautosaveinfo");
				PlayerPrefs.SetInt(keyAutoSave, value ? 1 : 0);
			}
		}
	
		/// <summary>
		/// Reverse of the Awake mapping: ANDROID gives "A", IPHONE gives "I", and PC or any other
		/// value falls back to "P".
		/// </summary>
		public string MargetTypeStr {

			get {
	
				string ret = "P";
	
				switch (marketType) {

					case MaketType.ANDROID:
						ret = "A";
						break;

					case MaketType.IPHONE:
						ret = "I";
						break;
					
					default:
						break;

				}

				return ret;
			}
		}
	
		public UserInfo UserInfo {
			get{ return _userinfo; }
		}
	
		public StatusInfo StatusInfo {
			get { return _statusInfo; }
		}
	
		public T getStatusInfo<T>()where T: class
		{
			return _statusInfo as T;
		}
	
		//シェアに関するプロパティ
		public ShareInfo Share {
			get{ return _shareInfo; }
		}
	
		//アイテムプロパティ
		public ItemInfo ItemInfo {
			get{ return _itemInfo; }
		}
	
		public T getItemInfo<T>()where T: class
		{
			return _itemInfo as T;
		}
	
		//お知らせに関するプロパティ
		public NoticeInfo NoticeInfo {
			get { return _noticeInfo; }
		}
	
		//ログインボーナスプロパティ
		public LoginBonusInfo LoginbonusInfo {
			get{ return _loginbonusInfo; }
		}
	
		public StoryInfo CurrentStoryInfo {
			get { return _currentStoryInfo; }
		}
	
		public T getCurrentStoryInfo<T>()where T: class
		{
			return _currentStoryInfo as T;
		}

    public int MovieRewardLimitCount {
        get {
            return _movieRewardLimitCount;
        }
        set {
            _movieRewardLimitCount = value;
        }
    }

    //--------------------------------
    //初期起動時処理
    //===============================
    void Awake ()
    {
        //UUIDを発行してセットする
        this.UserInfo.Uuid = this.getGUID();

        //現在機種判定
        switch (C.getDevice()) {
        case "A":
            this.marketType = MaketType.ANDROID;
            break;

        case "I":
            this.marketType = MaketType.IPHONE;
            break;
        case "P":
            this.marketType = MaketType.PC;
            break;

        // Any other device code leaves marketType at its serialized value.
        default:
            break;
        }
    }

    /// <summary>
    /// Uuid を取得する
    /// </summary>
    private string getGUID()
    {
        // The "ID" key is used as is, unlike the hashed settings keys. The first run creates a
        // GUID in "D" form, hyphenated 8-4-4-4-12 hex groups, stores it and calls Save at once, so
        // it persists without waiting for a later save; later runs reuse the stored value. The
        // method sets UserInfo.Uuid itself, and Awake then assigns the same returned value again.
        string keyUUid = "ID";

        if (PlayerPrefs.HasKey (keyUUid) == true) {
			this.UserInfo.Uuid = PlayerPrefs.GetString (keyUUid);
		} else {
			this.UserInfo.Uuid = System.Guid.NewGuid ().ToString ("D");
			PlayerPrefs.SetString(keyUUid, this.UserInfo.Uuid);
			PlayerPrefs.Save();
		}

        return this.UserInfo.Uuid;
    }

    /// <summary>
    /// ゲーム情報を全て消去する
    /// </summary>
    public void ClearGameInfo()
    {
        // DeleteAll also removes the "ID" key and every settings key, so the settings getters fall
        // back to their defaults and the next getGUID call creates a new id.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save ();

        UserInfo.ClearUserInfo ();
        StatusInfo.clearData();
        ItemInfo.clearData ();
        NoticeInfo.ClearNoticeInfo();
		Share.clearData();

        // These reset only the serialized copy fields and MovieRewardLimitCount; the
        // PlayerPrefs-backed getters already read their defaults after DeleteAll.
        this._bgm = 0.5f;
        this._se = 0.5f;
        this._vibe = true;
        this._push = true;
        this._playSpeed = false;
        this._autoPlay = true;
        this.MovieRewardLimitCount = 0;
    }
	
}
