/*
 * Base class for shop list rows. It keeps the serialized UI references that subclasses fill and
 * gives access to the UIButton on the same GameObject. AddOnclick adds a callback to that button's
 * onClick list and reports false when there is no button.
 */
using UnityEngine;

public class csShopListItemBase : MonoBehaviour {

	// Fields.

	[SerializeField] protected UISprite					_spriteSale;
	[SerializeField] protected UILabel					_labelName;
	[SerializeField] protected UILabel					_labelContents;
	[SerializeField] protected GameObject				_objContents;
	[SerializeField] protected UILabel					_labelPrice;
	[SerializeField] protected UITexture				_textureThumbnail;
	
	[SerializeField] protected UITexture				_textureThumbnailMono;
	[SerializeField] protected UISprite					_spriteThumbnail;

	public UIButton Button {
		// GetComponent runs on every access, so callers that use it often may want to cache the
		// result.
		get { return gameObject.GetComponent<UIButton>(); }
	}

	public bool AddOnclick( EventDelegate.Callback callback ) {
		UIButton btn = Button;
		if( btn != null ) {
			// The false argument adds the callback as a persistent one that is not removed after
			// firing.
			EventDelegate.Add( btn.onClick, callback, false );
			return true;
		}
		return false;
	}
}
