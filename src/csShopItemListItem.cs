/*
 * A shop list row that shows an item's name, contents and sale badge and can play a lock-opening
 * animation. Init must store the item before Start runs, because Start fills the inherited labels
 * only when _itemInfo is set. startOpenLockAnimation plays the Animation, turns on the particle
 * object, and starts the particle system one frame later through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class csShopItemListItem : csShopListItemBase {


	// Fields.

	private const string kSPRITENAME_THUMBNAIL			= "img_shop_set";
	private const string kSPRITENAME_TITLEBG_ENABLE		= "img_shop_title";
	private const string kSPRITENAME_TITLEBG_DISABLE	= "img_shop_title_gray";
	private const string kKEY_SPRITENAME_LOUPE01		= "img_shop_loupe1";
	private const string kKEY_SPRITENAME_LOUPE02		= "img_shop_loupe2";
	private const int kVALUE_LOUPE01					= 1;
	private const int kVALUE_LOUPE02					= 3;

	[SerializeField] UISprite				_spriteThumbnailMonotone;
	[SerializeField] UISprite 				_spriteTitleBG;
	[SerializeField] UISprite				_spriteLock;
	[SerializeField] UISprite				_spriteLockBody;

	private csItemInfo _itemInfo = null;
	public csItemInfo ItemInfo {
		get { return _itemInfo; }
	}

    // story lock animation
	[SerializeField] Animation			_aniOpenLock;
	[SerializeField] GameObject			_objOpenLockParticle;
	[SerializeField] ParticleSystem		_particle;
	
    /// <summary>
    /// Picks the loupe sprite by count. 3 or more gives loupe2, anything lower gives loupe1; for
    /// example, 2 returns loupe1 and 5 returns loupe2.
    /// </summary>
    private static string GetLoupeSpriteName( int loupeCount )
	{
		if( kVALUE_LOUPE02 <= loupeCount ) {
			return kKEY_SPRITENAME_LOUPE02;
		}
		return kKEY_SPRITENAME_LOUPE01;
	}
	

	// Use this for initialization
	void Start() {
		if( _particle != null ) {
			// Turns off play-on-awake so the particle plays only when the unlock animation starts
			// it.
			_particle.playOnAwake = false;
		}

		// If Init was not called before Start, the row keeps whatever text it had.
		if (_itemInfo != null) {
			_labelName.text = _itemInfo.Name;
			
			_labelContents.text		= _itemInfo.Contents;
            _spriteSale.gameObject.SetActive(_itemInfo.DiscountFlag);   // sale
            if (_itemInfo.DiscountFlag == true)
            {
                // On sale items a localized line is added to the contents text, on a new line.
                _labelContents.text     += "\n" + csGameManager.GetString("SH000002");
            }
		}
    }

	public void Init( csItemInfo info ) {
		_itemInfo = info;
	}

	public void startOpenLockAnimation( ) {
		// Both the Animation and the particle object must be assigned; if either is missing,
		// nothing plays.
		if( _aniOpenLock != null && _objOpenLockParticle != null ) {		
			_aniOpenLock.Play( );
			_objOpenLockParticle.SetActive( true );
            StartCoroutine( delay() );
        }
    }

    IEnumerator delay( )
    {
        // Waits one frame after the particle object is activated before calling Play.
        yield return null;
        _particle.Play();
    }
}
