/**
 * モニーモードSwapData
 */
public class csStoryMapMoneySwapData : csSceneSwapData {

	#region メンバー

	private string	_jumpSceneId;	//ジャンプするシーンID
	/// <summary>
	/// Created up front so ClearInfoData never returns null; callers fill this instance in place
	/// through its setData or copyData, since nothing here replaces it.
	/// </summary>
	private ClearInfo	_clearInfo = new ClearInfo();
	#endregion


	public csStoryMapMoneySwapData( csGameManager.SceneState prev, byte initType, byte prevInitType ) : base(prev, initType, prevInitType) {	}

	#region プロパティ

	public ClearInfo ClearInfoData{
		get{ return _clearInfo; }
	}

	/// <summary>
	/// ジャンプするシーンID
	/// </summary>
	public string JumpSceneId{
		get{ return _jumpSceneId; }
	}

	public string JumpGroupId{
		get{
			// The template "00_00_00" only supplies a length of 8, so the group ID is the first
			// eight characters: "01_02_03_04" gives "01_02_03", while null, empty or shorter IDs
			// give an empty string.
			int grId = "00_00_00".Length;
			if(!string.IsNullOrEmpty(_jumpSceneId) && _jumpSceneId.Length >= grId){
				return _jumpSceneId.Substring(0, grId);
			}else{
				return string.Empty;
			}
		}
	}

#endregion


	public void setData( string jumpSceneId ){
		_jumpSceneId  = jumpSceneId;

	}


	/// <summary>
	/// Mutable bundle of map text, image, their positions, a popup message and an animation file,
	/// name and sound; it is filled either field by field with setData or from another instance
	/// with copyData.
	/// </summary>
	public class ClearInfo{

		#region メンバー

		private	string	_mapContent;
		private	int		_mapContentPosX;
		private	int		_mapContentPosY;
		private	string	_mapImg;
		private	int		_mapImgPosX;
		private int		_mapImgPosY;
		private	string  _mapPopMessage;
		private	string  _mapAniFile;
		private	string  _mapAni;
		private	string  _mapAniSe;
		#endregion


		#region プロパティ

		public string MapContent{
			get{ return _mapContent; }
		}

		public int MapContentPosX{
			get{ return _mapContentPosX; }
		}

		public int MapContentPosY{
			get{ return _mapContentPosY; }
		}

		public string MapImg{
			get{ return _mapImg; }
		}

		public int MapImgPosX{
			get{ return _mapImgPosX; }
		}

		public int MapImgPosY{
			get{ return _mapImgPosY; }
		}

		public string MapPopMessage{
			get{ return _mapPopMessage; }
		}

		public string MapAniFile{
			get{ return _mapAniFile; }
		}

		public string  MapAni{
			get{ return _mapAni; }
		}

		public string MapAniSe{
			get{ return _mapAniSe; }
		}
		#endregion


		public void setData(  string mapContent
		                     ,int mapContentPosX
		                     ,int mapContentPosY
		                     ,string mapImg
		                     ,int mapImgPosX
		                     ,int mapImgPosY
		                     ,string mapPopMessage
		                     ,string mapAniFile
		                     ,string mapAni
		                     ,string mapAniSe ){

			_mapContent 	= mapContent;
			_mapContentPosX	= mapContentPosX;
			_mapContentPosY	= mapContentPosY;
			_mapImg			= mapImg;
			_mapImgPosX		= mapImgPosX;
			_mapImgPosY		= mapImgPosY;
			_mapPopMessage	= mapPopMessage;
			_mapAniFile		= mapAniFile;
			_mapAni			= mapAni;
			_mapAniSe		= mapAniSe;
		}

		/// <summary>
		/// Copies every field from data through its properties, so afterwards setData on either
		/// instance leaves the other unchanged; a null argument throws.
		/// </summary>
		public void copyData( ClearInfo data ){
			_mapContent 	= data.MapContent;
			_mapContentPosX	= data.MapContentPosX;
			_mapContentPosY	= data.MapContentPosY;
			_mapImg			= data.MapImg;
			_mapImgPosX		= data.MapImgPosX;
			_mapImgPosY		= data.MapImgPosY;
			_mapPopMessage	= data.MapPopMessage;
			_mapAniFile		= data.MapAniFile;
			_mapAni			= data.MapAni;
			_mapAniSe		= data.MapAniSe;
		}

		/// <summary>
		/// データを持っている場合true
		/// </summary>
		public bool isHaveClearData{
			// Only content, popup message and animation file count here: an instance holding just
			// an image, positions or animation name still reports false.
			get{ return !string.IsNullOrEmpty(_mapContent) ||
						!string.IsNullOrEmpty(_mapPopMessage)||
						!string.IsNullOrEmpty(_mapAniFile);
			}
		}
	}
}
