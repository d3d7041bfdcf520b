/*
 * Fills one file slot. A null or locked file shows the lock and top-secret sprites with a hidden
 * icon and empty text; an unlocked file loads its icon from the file's icon name and shows its
 * title and text.
 */
using UnityEngine;

public class csStoryMapDetectProfileItem : MonoBehaviour
{
	private const string kTEXTURENAME_ICON = "bg_memo_";
	
	[SerializeField] private UITexture _textureIcon;
	[SerializeField] private UISprite _spriteLock;
	[SerializeField] private UILabel _labelTitle;
	[SerializeField] private UILabel _labelContents;
	[SerializeField] private UISprite _spriteTopSecret;
	
	public void UpdateView(csCharFileInfo data)
	{
		if (data == null || data.IsLock) {
			_spriteLock.alpha = 1;
			_spriteTopSecret.alpha = 1;
			_textureIcon.alpha = 0;
			_textureIcon.mainTexture = null;
			_labelTitle.text = string.Empty;
			_labelContents.text = string.Empty;
		} else {
			_spriteLock.alpha = 0;
			_spriteTopSecret.alpha = 0;
			string texPath = "THUMB/" + kTEXTURENAME_ICON + data.InfoIconFileName;
			// Read from disk on every update with no cache, unlike the roster portrait.
			Texture2D tex = ResourcesLoadFromLocal.loadTexFromDocZmgFile(texPath);
			_textureIcon.alpha = 1;
			_textureIcon.mainTexture = tex;
			_labelTitle.text = data.InfoFile;
			_labelContents.text = data.InfoText;
		}
	}
}
