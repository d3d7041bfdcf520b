/*
 * Builds and drives one card in the story-map list for a single DetectStageData. getItem loads the
 * card prefab, names it from the stage's Sort value and stores the data and fade delay through
 * Init, all before Unity calls Start. Start fades the card in after that delay and fills its
 * sprites and textures from the data; for locked stages it draws the normal view first and then
 * lays the lock view over it. The public static helpers turn the data's fields into the sprite and
 * texture names both views use. A tap reaches OnItemSelect, which raises evItemSelect with the
 * card's data unless the stage is locked.
 */
using UnityEngine;
using System;

/// <summary>
/// 推理パック アイテム.
/// </summary>
public class csStoryMapDetectItem : MonoBehaviour
{
	#region Const

	/// <summary>
	/// チュートリアル名_推理チュートリアル用_タイトル.
	/// </summary>
	private const string kTUTORIAL_DETECT_ITEM_TUTORIAL_ID = "TU00001";
	/// <summary>
	/// スターID名_推理チュートリアル用_タイトル.
	/// </summary>
	private const string kTUTORIAL_DETECT_ITEM_STAGE_ID = "00_01_01";

	/// <summary>
	/// スプライト名_売り出しマーク_なし.
	/// </summary>
	private const string kSPRITENAME_SALETITLE_NORMAL = "";
	/// <summary>
	/// スプライト名_売り出しマーク_通常.
	/// </summary>
	private const string kSPRITENAME_SALETITLE_NORMALSALE = "img_home_sale02";
	/// <summary>
	/// スプライト名_売り出しマーク_初回限定.
	/// </summary>
	private const string kSPRITENAME_SALETITLE_FIRSTLIMIT = "img_home_sale02";
	/// <summary>
	/// スプライト名_売り出しマーク_期間限定.
	/// </summary>
	private const string kSPRITENAME_SALETITLE_DAYLIMIT = "img_home_sale01";

	/// <summary>
	/// スプライト名_背景_通常.
	/// </summary>
	private const string kSPRITENAME_BG_NORMAL = "bg_home_card";
	/// <summary>
	/// スプライト名_背景_購入済み.
	/// </summary>
	private const string kSPRITENAME_BG_PURCHASED = "bg_home_card_charge";

	/// <summary>
	/// スプライト名_管理用_未読.
	/// </summary>
	private const string kSPRITENAME_TAG_MIDOKU = "img_tag_midoku";

	/// <summary>
	/// スプライト名_管理用_捜査中.
	/// </summary>
	private const string kSPRITENAME_TAG_SOUSACHU = "img_tag_sousachu";

	/// <summary>
	/// スプライト名_管理用_未解決.
	/// </summary>
	private const string kSPRITENAME_TAG_MIKAIKETU = "img_tag_mikaiketu";

	/// <summary>
	/// スプライト名_管理用_解決.
	/// </summary>
	private const string kSPRITENAME_TAG_KAIKETU = "img_tag_kaiketu";

	/// <summary>
	/// テクスチャ名タイトル.
	/// </summary>
	private const string kSPRITENAME_TITLE = "tex_file_";

	/// <summary>
	/// テクスチャ名_サムネ.
	/// </summary>
	private const string kTEXTURENAME_OWNERICON = "icon_card_";

	/// <summary>
	/// テクスチャ名_依頼人反応.
	/// </summary>
	private const string kTEXTURENAME_OWNERCONTENTS = "tex_irainin_";

	/// <summary>
	/// スプライト名_BodyIcon.
	/// </summary>
	private const string kSPRITENAME_BODYICON = "bodyicon_";

	/// <summary>
	/// スプライト名_BodyName.
	/// </summary>
	private const string kSPRITENAME_BODYNAME = "tex_body_";
	#endregion

	#region Delegate
	/// <summary>
	/// The map page subscribes its own evItemSelect here. OnItemSelect raises the event only for
	/// stages whose status is not Lock.
	/// </summary>
	public delegate void ItemSelect( DetectStageData data );
	public event ItemSelect evItemSelect;
	#endregion

	#region UnityEditorParam

	/// <summary>
	/// Widget.
	/// </summary>
	[SerializeField]
	private UIWidget _widget;

	/// <summary>
	/// 画像_背景.
	/// </summary>
	[SerializeField]
	private UISprite _spriteBG;

	/// <summary>
	/// テクスチャ_フェードインするサムネイル.
	/// </summary>
	[SerializeField]
	private UITexture _textureThumbnail;

	/// <summary>
	/// テクスチャ_白黒テクスチャ.
	/// </summary>
	[SerializeField]
	private UITexture _textureMonotoneThumbnail;

	/// <summary>
	/// 画像_ボディーアイコン.
	/// </summary>
	[SerializeField]
	private UISprite _spriteBodyThumbnail;

	/// <summary>
	/// 画像_タイトル.
	/// </summary>
	[SerializeField]
	private UITexture _textureTitle;

	/// <summary>
	/// 画像_状態タグ.
	/// </summary>
	[SerializeField]
	private UISprite _spriteStatus;

	/// <summary>
	/// テクスチャ_依頼人反応.
	/// </summary>
	[SerializeField]
	private UITexture _textureContents;

	/// <summary>
	/// 画像_BodyName.
	/// </summary>
	[SerializeField]
	private UISprite _spriteBodyName;

	/// <summary>
	/// パネル_ロック中のステージのみ.
	/// </summary>
	[SerializeField]
	private UIPanel _panelLock;
	
	/// <summary>
	/// ラベル_ロックメッセージ.
	/// </summary>
	[SerializeField]
	private UILabel _labelLockMessages;

	/// <summary>
	/// パネル_セール（初回限定・期間限定購入している場合は表示無し）.
	/// </summary>
	[SerializeField]
	private UIPanel _panelSale;

	/// <summary>
	/// スプライト_セールタイトル.
	/// </summary>
	[SerializeField]
	private UISprite _spriteSaleTitle;

	/// <summary>
	/// Its sprite name is copied from the sale title sprite, so the title and its shadow always
	/// show the same image.
	/// </summary>
	[SerializeField]
	private UISprite _spriteSaleTitleShadow;

	#endregion

	#region UnityScriptParam

	/// <summary>
	/// Only the tutorial stage gets this component. getItem adds it at runtime and assigns it here.
	/// </summary>
	[SerializeField]
	private csTutorialButtonId _tutorialButtonId = null;

	/// <summary>
	/// Set only by Init. Start, the view methods and OnItemSelect all read it without a null check,
	/// so a card must come from getItem, not be placed bare in a scene.
	/// </summary>
	private DetectStageData _currentData;

	/// <summary>
	/// Seconds to wait before the fade-in starts. Init overwrites it, so the 0.1 default applies
	/// only if Init never runs.
	/// </summary>
	private float _delay = 0.1f;

	#endregion

	#region Field

	/// <summary>
	/// Widget.
	/// </summary>
	public UIWidget Widget { get { return _widget; } }

	#endregion

	#region Property

	/// <summary>
	/// 現在のデータ.
	/// </summary>
	public DetectStageData CurrentData { get { return _currentData; } }
	
	#endregion

	#region Static method

	/// <summary>
	/// アイテムインスタンスを生成.
	/// </summary>
	/// <param name="parent">親</param>
	/// <param name="data">ページ用データ</param>
	/// <returns>推理アイテム</returns>
	public static csStoryMapDetectItem getItem(
		GameObject parent,
		DetectStageData data,
		float delay )
	{
		// Loads the StoryMapDetectItem prefab from the StoryMap group under the given parent.
		csStoryMapDetectItem result = csAssistFunc.LoadTargetProjectPrefab<csStoryMapDetectItem>(
			parent, "StoryMap", "StoryMapDetectItem" );

		// 名前設定
		string name = "StoryMapDetectItem" + data.Sort.ToString( "000" );
		// For example, Sort 7 gives "StoryMapDetectItem007". The same string becomes the tutorial
		// BtnEvent below, so the card's object name and its tutorial event name stay identical.
		result.name = name;

		// チュートリアルボタンの場合、変更するボタンを登録.
		if ( data.StageID.Equals( kTUTORIAL_DETECT_ITEM_STAGE_ID ) )
		{
			// Only stage "00_01_01" is registered as the button the detect tutorial drives, with
			// the tutorial id as its Identifier.
			result._tutorialButtonId = result.gameObject.AddComponent<csTutorialButtonId>();
			result._tutorialButtonId.Identifier = kTUTORIAL_DETECT_ITEM_TUTORIAL_ID;
			result._tutorialButtonId.BtnEvent = name;
		}

		// 値代入.
		result.Init( data, delay );

		// Init has already stored the data and delay when the caller gets the card. Start depends
		// on this, because Unity runs Start later and not while the prefab is being instantiated.
		return result;
	}

	/// <summary>
	/// スプライト名_/statusを獲得.
	/// </summary>
	/// <returns>The status sprite name.</returns>
	/// <param name="data">Data.</param>
	public static string StatusSpriteName( DetectStageData data )
	{
		// Checks the four playable statuses in turn. Lock and any other status fall through to the
		// empty string at the end.
		if ( data.Status == DetectClearStatus.Unread )
		{
			return kSPRITENAME_TAG_MIDOKU;
		}
		else if ( data.Status == DetectClearStatus.Reading )
		{
			return kSPRITENAME_TAG_SOUSACHU;
		}
		else if ( data.Status == DetectClearStatus.Unsolving )
		{
			return kSPRITENAME_TAG_MIKAIKETU;
		}
		else if ( data.Status == DetectClearStatus.Clear )
		{
			return kSPRITENAME_TAG_KAIKETU;
		}

		// An empty sprite name here means the status tag shows no image, for example on locked
		// cards.
		return string.Empty;
	}

	/// <summary>
	/// スプライト名_背景/ステータスを獲得.
	/// </summary>
	/// <returns>The BG.</returns>
	/// <param name="data">Data.</param>
	public static string BGSpriteName( DetectStageData data )
	{
		// Purchased stages use the charge variant of the card background; every other stage uses
		// the plain one.
		return ( data.IsPurchased ) ? kSPRITENAME_BG_PURCHASED : kSPRITENAME_BG_NORMAL;
	}

	/// <summary>
	/// スプライト名_BGタイトル.
	/// </summary>
	/// <returns>The title.</returns>
	/// <param name="data">Data.</param>
	public static string StageTitleSpriteName( DetectStageData data )
	{
		// For example, FileNo 12 gives "tex_file_12". UpdateView loads it from the THUMB folder as
		// the title texture.
		return kSPRITENAME_TITLE + data.FileNo;
	}

	/// <summary>
	/// スプライト名_ボディーアイコン.
	/// </summary>
	/// <returns>The title.</returns>
	/// <param name="data">Data.</param>
	public static string StageBodyIconSpriteName( DetectStageData data )
	{
		// The suffix comes from CharInfo.getFileName on BodyUCharNo as a string.
		// StageBodyNameSpriteName uses the same suffix, so the body icon and body name always
		// refer to the same character.
		return kSPRITENAME_BODYICON + C.GM().StrMgr.CharInfo.getFileName( data.BodyUCharNo.ToString() );
	}

	/// <summary>
	/// スプライト名_ボディーネーム.
	/// </summary>
	/// <returns>The title.</returns>
	/// <param name="data">Data.</param>
	public static string StageBodyNameSpriteName( DetectStageData data )
	{
		// The same lookup as the body icon, with the tex_body_ prefix instead.
		return kSPRITENAME_BODYNAME + C.GM().StrMgr.CharInfo.getFileName( data.BodyUCharNo.ToString() );
	}

	/// <summary>
	/// テクスチャ名_オーナーサムネイル.
	/// </summary>
	/// <returns>The thumbnail texture name.</returns>
	/// <param name="data">Data.</param>
	public static string StageOwnerThumbnailTextureName( DetectStageData data )
	{
		// For example, Thumbnail "05" gives "icon_card_05". This one texture feeds both the colour
		// and the monotone thumbnails.
		return string.Format( "{0}{1}", kTEXTURENAME_OWNERICON, data.Thumbnail );
	}
	
	/// <summary>
	/// テクスチャ名_反応コンテンツ.
	/// </summary>
	/// <returns>The thumbnail texture name.</returns>
	/// <param name="data">Data.</param>
	public static string StageContentsThumbnailTextureName( DetectStageData data )
	{
		// Used only for stages that are not locked. Locked stages take the ContentsLock variant
		// below.
		return string.Format( "{0}{1}", kTEXTURENAME_OWNERCONTENTS, data.Contents );
	}

	/// <summary>
	/// テクスチャ名_反応コンテンツ_ロック.
	/// </summary>
	/// <returns>The thumbnail texture name.</returns>
	/// <param name="data">Data.</param>
	public static string StageContentsLockThumbnailTextureName( DetectStageData data )
	{
		// Same tex_irainin_ prefix, but with ContentsLock as the suffix. Only UpdateLockView loads
		// it.
		return string.Format( "{0}{1}", kTEXTURENAME_OWNERCONTENTS, data.ContentsLock );
	}
	
	#endregion

	#region UnityEvent

	/// <summary>
	/// Start
	/// </summary>
	private void Start()
	{
		// The fade starts before the content is filled in, so the card becomes visible as its
		// images arrive. A status not listed in the switch leaves the prefab's defaults untouched.
		ShowAnimation();

		switch ( _currentData.Status )
		{
		case DetectClearStatus.Lock:
			UpdateView();
			UpdateLockView();
			break;
		case DetectClearStatus.Unread:
		case DetectClearStatus.Reading:
		case DetectClearStatus.Unsolving:
		case DetectClearStatus.Clear:
			UpdateView();
			break;
		}
	}

	/// <summary>
	/// Animation-> Fade in
	/// </summary>
	private void ShowAnimation()
	{
		// Tweens the widget alpha from 0.01 to 1 over 0.1 seconds after _delay. iTween calls
		// evUpdate and evEnd by name, so renaming those methods silently stops the fade.
		_widget.alpha = 0.01f;
		iTweenManager.PlayWithHashTable(
			from:_widget.alpha,
			to:1.00f,
			time:0.1f,
			delay:_delay,
			onupdate:"evUpdate",
			easetype: iTween.EaseType.linear.ToString(),
			loopType: iTween.LoopType.none,
			target: gameObject,
			oncomplete: "evEnd",
			oncompletetarget: gameObject);
	}

	/// <summary>
	/// アニメーションの更新.
	/// </summary>
	/// <param name="v">The alpha.</param>
	private void evUpdate( float v )
	{ _widget.alpha = v; }
	
	/// <summary>
	/// アニメーションの終了.
	/// </summary>
	private void evEnd()
	{ }

	#endregion

	#region ViewMethod

	/// <summary>
	/// Hides the lock and sale panels first. It then sets every sprite and texture from the data
	/// and hides any texture that ended up null. The sale panel is shown again only when a coin
	/// entry exists, the stage is unpurchased and the coin identity is not NS.
	/// </summary>
	private void UpdateView()
	{
		_panelLock.alpha = 0;
		_panelSale.alpha = 0;

		//画像_背景.
		_spriteBG.spriteName = BGSpriteName( _currentData );
		
		//画像_状態.
		_spriteStatus.spriteName = StatusSpriteName( _currentData );
		
		// ボディーアイコン.
		_spriteBodyThumbnail.spriteName = StageBodyIconSpriteName( _currentData );

		// アイコン名.
		_spriteBodyName.spriteName = StageBodyNameSpriteName( _currentData );

		// 画像_タイトル.
		Texture2D titleTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(
			"THUMB/" + StageTitleSpriteName( _currentData ) );
		// The title is loaded from local storage under THUMB/. A failed load leaves mainTexture
		// null, and the null check below then hides the title.
		_textureTitle.mainTexture = titleTexture;

		// 画像_サムネイル.
		Texture2D thumbTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(
			"THUMB/" + StageOwnerThumbnailTextureName( _currentData ) );
		// Both thumbnails share one texture. UpdateLockView chooses which of the two stays
		// visible.
		_textureThumbnail.mainTexture = thumbTexture;
		_textureMonotoneThumbnail.mainTexture = thumbTexture;
		
		// 画像_反応コンテンツ.
		if ( _currentData.Status != DetectClearStatus.Lock )
		{
			// Only unlocked stages load the normal reaction texture. Locked stages keep the
			// prefab's texture until UpdateLockView replaces it.
			Texture2D contentTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(
				"THUMB/" + StageContentsThumbnailTextureName( _currentData ) );

			_textureContents.mainTexture = contentTexture;
		}

		// テクチャなしのは未表示に.
		if ( _textureThumbnail.mainTexture == null )
		{
			// Hiding through alpha keeps an empty texture from drawing as a blank box.
			_textureThumbnail.alpha = 0;
		}

		if ( _textureMonotoneThumbnail.mainTexture == null )
		{
			_textureMonotoneThumbnail.alpha = 0;
		}

		if ( _textureContents.mainTexture == null )
		{
			_textureContents.alpha = 0;
		}

		// Looks up the stage's coin entry. A null result skips the sale mark entirely.
		csCoinInfo coinInfo = C.GM().StrMgr.Coin.getCoinInfoWithCoinId(
			_currentData.CoinId );
		// セール中の場合.
		if ( coinInfo != null &&
		     _currentData.IsPurchased == false &&
		     coinInfo.Identity != csCoinInfo.CoinIdentityKind.NS )
		{
			// The FL and DL checks below select the first-limit or day-limit sale sprite.
			_panelSale.alpha = 1;

			if ( coinInfo.Identity == csCoinInfo.CoinIdentityKind.NS )
			{ _spriteSaleTitle.spriteName = kSPRITENAME_SALETITLE_NORMALSALE; }

			if ( coinInfo.Identity == csCoinInfo.CoinIdentityKind.FL )
			{ _spriteSaleTitle.spriteName = kSPRITENAME_SALETITLE_FIRSTLIMIT; }

			if ( coinInfo.Identity == csCoinInfo.CoinIdentityKind.DL )
			{ _spriteSaleTitle.spriteName = kSPRITENAME_SALETITLE_DAYLIMIT; }
			// Copied only after the title sprite is chosen, so the shadow always matches it.
			_spriteSaleTitleShadow.spriteName = _spriteSaleTitle.spriteName;

			// ピクセルパーフェクトに.
			_spriteSaleTitle.MakePixelPerfect();
			// Resizes both sprites to their image's native pixel size. Without this, a sale image
			// of a different size would be stretched to the old dimensions.
			_spriteSaleTitleShadow.MakePixelPerfect();
		}

	}

	/// <summary>
	/// ロック時のみ.
	/// </summary>
	private void UpdateLockView()
	{
		// ロックパネルを表示.
		_panelLock.alpha = 1;

		// 白黒テクスチャは必ず表示.
		_textureMonotoneThumbnail.alpha = 1;

		//画像_背景.
		_spriteBG.spriteName = BGSpriteName( _currentData );

		//画像_サムネイルを非表示.
		_textureThumbnail.alpha = 0;

		// 画像_反応コンテンツを非表示.
		_textureContents.alpha = 0;

		//画像_ボディーアイコン.
		_spriteBodyThumbnail.alpha = 0;

		//画像_状態.
		_spriteStatus.alpha = 0;

		// アイコン名.
		_spriteBodyName.alpha = 0;

		// ロック時はセール表示させない.
		_panelSale.alpha = 0;

		// ロックのメッセージ.
		_labelLockMessages.text = _currentData.Condition01Message + "\n" + _currentData.Condition02Message;

		//画像_反応コンテンツ.
		if ( _currentData.Status == DetectClearStatus.Lock )
		{
			// Lock view: shows the lock panel and the monotone thumbnail, and hides the colour
			// thumbnail, body icon, status, body name and sale panel. It joins both condition
			// messages with a newline. It then swaps in the locked reaction texture, which Start's
			// Lock branch always reaches.
			Texture2D contentTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(
				"THUMB/" + StageContentsLockThumbnailTextureName( _currentData ) );
			
			_textureContents.mainTexture = contentTexture;
			// Forced visible here. The null check below hides it again if the lock texture failed
			// to load.
			_textureContents.alpha = 1;
		}

		// テクチャなしのは未表示に.
		if ( _textureThumbnail.mainTexture == null )
		{
			_textureThumbnail.alpha = 0;
		}

		// Although this texture was forced visible above, it is still hidden when the shared
		// thumbnail failed to load.
		if ( _textureMonotoneThumbnail.mainTexture == null )
		{
			_textureMonotoneThumbnail.alpha = 0;
		}

		if ( _textureContents.mainTexture == null )
		{
			_textureContents.alpha = 0;
		}
	}
	#endregion

	#region class method

	private void OnDestroy()
	{
		// Drops all subscribers, so a destroyed card keeps no references to the page's handlers.
		evItemSelect = null;
	}

	private void Init(
		DetectStageData data,
		float delay )
	{
		// Must run before Start, which reads both of these values.
		_currentData = data;
		_delay = delay;
	}

	#endregion

	#region Event

	/// <summary>
	/// アイテム選択.
	/// </summary>
	public void OnItemSelect()
	{
		// Taps on locked cards do nothing. Unlocked taps reach the subscribers only if at least
		// one is attached.
		if ( _currentData.Status != DetectClearStatus.Lock )
		{
			if ( evItemSelect != null ) { evItemSelect.Invoke( _currentData ); }
		}
	}
	#endregion
}
