/*
 * Base for one chat message in the phone view. The static factory picks a stamp item when the row
 * has a front effect, an image item when it has an image, and a text item otherwise. Init resolves
 * the speaker: a nonzero second character number marks a right-side message, and name and icon
 * come from character info unless the header overrides them. It then places the icon and name at
 * the matching edge of the phone. Update shows the already-read marker on right-side messages
 * about one second after init.
 */
using UnityEngine;

/// <summary>
/// story Line.
/// </summary>
public class csStoryLineItem : MonoBehaviour {

	[SerializeField] protected GameObject _objectAlreadyRead;
	[SerializeField] protected UITexture _textureTalkIcon;
	[SerializeField] protected UILabel _nameLabel;
	protected UIWidget _widget;
	protected csStory.RowData _rowData;
	protected csStoryLineInitializeInfo _initializeInfo;
	protected int _characterNumber;
	protected string _characterName;
	protected string _characterIcon;
	protected static int kVALUE_READ_MARGIN = 30;
	protected static int kVALUE_ICON_MARGIN = 5;
	protected static string kSPRITENAME_ICON = "img_line_icon_";
	protected static int kVALUE_NAME_MARGIN = 5;
	protected bool _isRight;
	protected float _currentProgress;
	protected float _readDelay;

	/// <summary>
	/// Both size properties look the widget up lazily; they read 0 and ignore writes when none is
	/// attached.
	/// </summary>
	public int width {
		get {
			int ret = 0;
			if (_widget == null) {
				_widget = gameObject.GetComponent<UIWidget>();
			}
			if (_widget != null) {
				ret = _widget.width;
			}
			return ret;
		}
		set {
			if (_widget == null) {
				_widget = gameObject.GetComponent<UIWidget>();
			}
			if (_widget != null) {
				_widget.width = value;
			}
		}
	}

	public int height {
		get {
			int ret = 0;
			if (_widget == null) {
				_widget = gameObject.GetComponent<UIWidget>();
			}
			if (_widget != null) {
				ret = _widget.height;
			}
			return ret;
		}
		set {
			if (_widget == null) {
				_widget = gameObject.GetComponent<UIWidget>();
			}
			if (_widget != null) {
				_widget.height = value;
			}
		}
	}

	public static csStoryLineItem createInstanceFromPrefab(csStory.RowData rowData, csStoryDataManager dataManager, csStoryLineInitializeInfo initializeInfo) {
		// Only the first entry of each array is checked, and effects take priority over images.
		if (0 < rowData.EfFront.Length && rowData.EfFront[0] != null) {
			return csStoryLineItemStamp.createInstanceFromPrefab(rowData, dataManager, initializeInfo);
		} else
		if (0 < rowData.Img.Length && rowData.Img[0] != null) {
			return csStoryLineItemImage.createInstanceFromPrefab(rowData, dataManager, initializeInfo);
		}

		return csStoryLineItemLabel.createInstanceFromPrefab(rowData, dataManager, initializeInfo);
	}

	protected virtual void Start () {
	}

	protected virtual void Update () {
		// Progress runs from 0 to 1 over one second and then stays there.
		_currentProgress = Mathf.Clamp01(_currentProgress + Time.deltaTime);
		// _readDelay stops counting once it passes one second, so the marker is activated once.
		if (_rowData != null && _isRight && _readDelay <= 1f) {
			_readDelay += Time.deltaTime;
			if (_readDelay > 1f) {
				_objectAlreadyRead.SetActive(true);
			}
		}
	}

	protected virtual void Init(csStory.RowData rowData, csStoryDataManager dataManager, csStoryLineInitializeInfo initializeInfo) {
		_rowData = rowData;
		_initializeInfo = initializeInfo;
		_isRight = (_rowData.UCharNo2 != 0);
		// Example: UCharNo 4 with UCharNo2 0 is a left-side message from character 4.
		_characterNumber = (_isRight) ? _rowData.UCharNo2 : _rowData.UCharNo;
		_characterName = C.GM().StrMgr.CharInfo.getName( _characterNumber.ToString() );
		_characterIcon = C.GM().StrMgr.CharInfo.getFileName( _characterNumber.ToString() );

		// キャラクター情報を一時的に入れ替える
		if (_initializeInfo.TempNameDictionary.ContainsKey(_characterNumber)) {
			_characterName = _initializeInfo.TempNameDictionary[_characterNumber];
		}
		// キャラクターアイコンを一時的に入れ替える
		if (_initializeInfo.TempIconDictionary.ContainsKey(_characterNumber)) {
			_characterIcon = _initializeInfo.TempIconDictionary[_characterNumber];
		}

		_characterName = _characterName.Replace("USERNAME1", C.GM().GameInfo.UserInfo.LastName);
		_characterName = _characterName.Replace("USERNAME2", C.GM().GameInfo.UserInfo.FirstName);
		_nameLabel.text = _characterName;
		// The texture key is the icon prefix plus the resolved icon name, loaded through the
		// shared cache.
		_textureTalkIcon.mainTexture = initializeInfo.GetIconTexture(kSPRITENAME_ICON + _characterIcon);

		float iconWidth = _textureTalkIcon.width;
		if (_textureTalkIcon.mainTexture != null) {
			_textureTalkIcon.MakePixelPerfect();
			iconWidth = _textureTalkIcon.width;
		} else {
			// Without a texture the icon collapses to zero size, so the margin alone sets the
			// position.
			_textureTalkIcon.width = _textureTalkIcon.height = 0;
		}

		if (_isRight == false) {
			// 左寄せだよー
			_textureTalkIcon.pivot = UIWidget.Pivot.Bottom;
			// Example: phone width 705 and icon width 80 give x = -352.5 + 40 + 5 = -307.5; the
			// right side mirrors this to 307.5.
			float xValue = (csStoryLine.kVALUE_PHONE_WIDTH * 0.5f) * -1f + iconWidth * 0.5f + kVALUE_ICON_MARGIN;
			float yValue = _textureTalkIcon.transform.localPosition.y + 2;
			_textureTalkIcon.transform.localPosition = new Vector3(xValue, yValue, 0f);

			_nameLabel.pivot = UIWidget.Pivot.Top;
			_nameLabel.transform.localPosition = new Vector3(xValue, yValue +6f, 0f);
		} else {
			// 右寄せだよー
			_textureTalkIcon.pivot = UIWidget.Pivot.Bottom;
			
			float xValue = (csStoryLine.kVALUE_PHONE_WIDTH * 0.5f) * 1f - iconWidth * 0.5f - kVALUE_ICON_MARGIN;
			float yValue = _textureTalkIcon.transform.localPosition.y + 2;
			_textureTalkIcon.transform.localPosition = new Vector3(xValue, yValue, 0f);
			
			_nameLabel.pivot = UIWidget.Pivot.Top;

			_nameLabel.transform.localPosition = new Vector3(xValue, yValue +6f, 0f);
		}
	}

	/// <summary>
	/// Called when a newer message arrives; left-side messages never get the marker.
	/// </summary>
	public void SetAlreadyRead() {
		if (_isRight) {
			_objectAlreadyRead.SetActive(true);
		}
	}
}
