/*
 * Positions this object on screen next to a target and flips its background to face left or right.
 * Each positioning path ends by clamping the object inside the visible area. Update drives it
 * every frame outside 2D mode: in manual mode it only clamps, and with no target it pins local x
 * to 0. Flip-only mode recomputes just the facing, and every other mode runs the full placement.
 * The setFor* methods set the mode flags, target and offsets, then place the object once.
 * Placement projects the target through the perspective camera (or takes a given point through the
 * orthographic one), converts back to world space, and adds the offset in local space.
 */
using UnityEngine;

[ExecuteInEditMode]
public class csBoubleFollowTarget : MonoBehaviour {

	[SerializeField] private GameObject _targetObj;
	public GameObject TargetObj{
		get{
			return _targetObj;
		}
		set {
			_targetObj = value;
		}
	}


	
	[SerializeField] private Vector2 _offset = Vector2.zero;
	public Vector2 Offset{
		get{
			return _offset;
		}
		set{
			_offset = value;
		}
	}


	private bool _isAuto = true;
	public bool IsAuto{
		get{
			return _isAuto;
		}
		set {
			_isAuto = value;
		}
	}

	private bool _isAutoFlipOnly = false;
	public bool IsAutoFlipOnly{
		get {
			return _isAutoFlipOnly;
		}
		set {
			_isAutoFlipOnly = value;
		}
	}
	
	private bool _isRelativePosition = false;
	public bool IsRelativePosition{
		get {
			return _isRelativePosition;
		}
		set {
			_isRelativePosition = value;
		}
	}

	[SerializeField] private UISprite _spriteBG = null;
	[SerializeField] private UITexture _texBG = null;

	[SerializeField] private float _offsetEyeY = 0;
	public float OffsetEyeY{
		get {
			return _offsetEyeY;
		}
		set {
			_offsetEyeY = value;
		}
	}
	private bool _isAutoFlipBGImage = true;
	public bool IsAutoFlipBGImage{
		get {
			return _isAutoFlipBGImage;
		}
		set {
			_isAutoFlipBGImage = value;
		}
	}

	/// <summary>
	/// Read-only from outside; written only by the placement and flip methods, and kept when
	/// automatic flipping is disabled for a call.
	/// </summary>
	private bool _isLeftNow = false;
	public bool IsLeftNow{
		get{
			return _isLeftNow;
		}
	}

	[SerializeField] private Camera _camPerspective;
	[SerializeField] private Camera _camOrthographic;
	[SerializeField] private bool _is2DMode = false;

	private bool _isOnlyRight = false;
	public bool IsOnlyRight{
		get{
			return _isOnlyRight;
		}
		set{
			_isOnlyRight = value;
		}
	}

	/// <summary>
	/// Fills any camera left unassigned from the object tagged MainCamera, so both fields can end
	/// up holding the same camera.
	/// </summary>
	void Awake()
	{
		if( _camPerspective == null )
		{
			_camPerspective = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		}

		if( _camOrthographic == null )
		{
			_camOrthographic = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		}
	}

	void Update()
	{
		if (!_is2DMode) {
			if( !_isAuto )
			{
				fixVisiblePosition();
				return;
			}
			
			if (_targetObj == null) {
				csAssistFunc.LocalTransformSetX (gameObject.transform, 0);
				return;
			}
			if (_isAutoFlipOnly) {
				setFlipSprite ();
			} else {
				setPosition ();
			}
		}
	}

	public void setForHeroine( Vector2 heroineBoubleOffset , Vector3 followHeroinePos , bool isFlipOn)
	{
		OffsetEyeY = 0f;
		Offset = heroineBoubleOffset;
		TargetObj = null;
		IsAuto = false;
		IsAutoFlipOnly = false;
		IsRelativePosition = false;
		IsAutoFlipBGImage = isFlipOn;
		set2DRootPosition( followHeroinePos );
	}

	/// <summary>
	/// setPosition runs before IsAuto, IsAutoFlipOnly and IsRelativePosition are assigned, so that
	/// first placement uses the flags left by the previous configuration. The fixed frame position
	/// then overwrites the computed x and y, and Update afterwards only refreshes the facing.
	/// </summary>
	public void setForOnTargetAndPosition( GameObject targetObj , Vector2 framePosition , bool isFlipOn)
	{
		OffsetEyeY = 0f;
		TargetObj = targetObj;
		IsAutoFlipBGImage = isFlipOn;
		setPosition ();
		
		csAssistFunc.LocalTransformSetXAndY (gameObject.transform , framePosition.x , framePosition.y );
		IsAuto = true;
		IsAutoFlipOnly = true;
		IsRelativePosition = false;
	}

	/// <summary>
	/// IsRelativePosition and OffsetEyeY are assigned after the initial setPosition, so the
	/// eye-height lift and the Offset-based facing only take effect from the next Update.
	/// </summary>
	public void setForOnTargetAndRelativePosition( GameObject targetObj , Vector2 offset , float offsetEyeY , bool isFlipOn )
	{
		Offset = offset;
		TargetObj = targetObj;
		IsAutoFlipBGImage = isFlipOn;
		setPosition ();
		
		IsAuto = true;
		IsAutoFlipOnly = false;
		IsRelativePosition = true;
		OffsetEyeY = offsetEyeY;
	}

	public void setForOnTarget( GameObject targetObj , bool isFlipOn)
	{
		OffsetEyeY = 0f;
		TargetObj = targetObj;
		IsAutoFlipBGImage = isFlipOn;
		setPosition ();
		
		IsAuto = true;
		IsAutoFlipOnly = false;
		IsRelativePosition = false;
	}

	public void setForFramePosition( Vector2 framePosition , bool isFlipOn)
	{
		OffsetEyeY = 0f;
		TargetObj = null;
		IsAuto = false;
		IsAutoFlipOnly = false;
		IsRelativePosition = false;
		IsAutoFlipBGImage = isFlipOn;
		csAssistFunc.LocalTransformSetXAndY (gameObject.transform , framePosition.x , framePosition.y );
	}

	public void setPosition()
	{
		if (_is2DMode) {
			Vector3 pos = _targetObj.transform.position;
		} else {
			setPosition (true);
		}
	}

	/// <summary>
	/// Needs a non-null _targetObj. In relative mode the world y is raised by _offsetEyeY *
	/// 0.003125; an OffsetEyeY of 160 lifts it by 0.5 world units.
	/// </summary>
	public void setPosition( bool isFlipOneTime )
	{
		Vector3 targetPos = _targetObj.transform.position;
		if (_isRelativePosition) {
			targetPos.y += _offsetEyeY * 0.003125f;
		}
		
		Vector3 targetScreenPos = _camPerspective.WorldToScreenPoint( targetPos );
		
		setPosition (targetScreenPos, isFlipOneTime);
	}

	/// <summary>
	/// In portrait, the point is scaled by the narrow-view scale, or otherwise by kSC_HEIGHT /
	/// kSC_WIDTH, before the orthographic projection.
	/// </summary>
	public void set2DRootPosition(Vector3 targetPos)
	{
		if (csOrientChekcer.IsPortrait) {
			if( csOrientChekcer.isNarrowView() )
			{
				targetPos = targetPos * csOrientObj.currentScale;
			}
			else
			{
				float modify = C.kSC_HEIGHT/C.kSC_WIDTH;
				targetPos = targetPos * modify;
			}
		}

		Vector3 screenPos = _camOrthographic.WorldToScreenPoint( targetPos );
		// The projected depth is replaced by the scaled target's own z.
		screenPos.z = targetPos.z;
		setPosition (screenPos);
	}

	public void setPosition( Vector3 targetScreenPos )
	{
		setPosition( targetScreenPos, true );
	}

	/// <summary>
	/// Core placement shared by every path: it decides the facing, sets the background flip, moves
	/// to the screen point, adds the offset and clamps.
	/// </summary>
	public void setPosition( Vector3 targetScreenPos , bool isAutoFlipEnable )
	{
		float width = SingletonMonoBehaviour<csOrientChekcer>.ShareInstance<csOrientChekcer>().Width;
		float height = SingletonMonoBehaviour<csOrientChekcer>.ShareInstance<csOrientChekcer>().Height;
		// Captured before the world position is assigned, so the final local z stays what it was
		// before this call.
		float targetZ = gameObject.transform.localPosition.z;
		bool isFlip = false;

		if( isAutoFlipEnable )
		{
			_spriteBG.flip = UISprite.Flip.Nothing;
			csAssistFunc.RotationformSetY(_texBG.transform , 0f);
		}

		// For an absolute position, the object faces left when the point lies left of the centre
		// plus a width-scaled margin. If Width equals kSC_WIDTH, the margin is 200 in landscape
		// and about 133 in portrait. In relative mode a positive Offset.x means left.
		if (!_isRelativePosition) {
			float correction = 0;
			if( csOrientChekcer.IsPortrait )
			{
				correction = 200 * ( width / C.kSC_WIDTH ) * 0.6666f;
			}
			else
			{
				correction = 200 * ( width / C.kSC_WIDTH );
			}
			if( isFlip = targetScreenPos.x < width / 2f + correction )
			{
				if( isAutoFlipEnable )
					_isLeftNow = true;
			}
			else
			{
				if( isAutoFlipEnable )
					_isLeftNow = false;
			}
		} 
		else 
		{
			_isLeftNow = Offset.x > 0;
		}

		// Overrides every earlier decision and forces _isLeftNow to true.
		if( _isOnlyRight )
		{
			_isLeftNow = true;
		}

		if( _isAutoFlipBGImage )
		{
			if( _isLeftNow )
			{
				_spriteBG.flip = UISprite.Flip.Horizontally;
				csAssistFunc.RotationformSetY(_texBG.transform , 180f);
			}
			else
			{
				_spriteBG.flip = UISprite.Flip.Nothing;
				csAssistFunc.RotationformSetY(_texBG.transform , 0f);
			}
		} 
	
		Vector3 worldPos = _camOrthographic.ScreenToWorldPoint( targetScreenPos );
		gameObject.transform.position = worldPos;

		Vector2 calcOffset = _offset;
		if (csOrientChekcer.IsPortrait) {
		}

		float modifiedOffsetX = calcOffset.x;
		float modifiedOffsetY = calcOffset.y;

		// Only for automatic placement with the perspective camera closer than -680. There each
		// component becomes 2 * offset - offset * camPos / 478, with camPos = -(z + 202). At z =
		// -680 camPos is 478, so the offset is unchanged and the two branches meet. At z = -441
		// camPos is 239, giving 1.5 times the offset.
		if( !_is2DMode && _isAuto  ) {
			if( _camPerspective.transform.localPosition.z > -680 ){
				float tagPos = 478f;
				float offset = calcOffset.x;
				float offsetY = calcOffset.y;
				float camPos = -( _camPerspective.transform.localPosition.z + 202f );
				modifiedOffsetX = ( offset * camPos / tagPos );
				modifiedOffsetX = calcOffset.x + ( calcOffset.x - modifiedOffsetX );
				
				modifiedOffsetY = ( offsetY * camPos / tagPos );
				modifiedOffsetY = calcOffset.y + ( calcOffset.y - modifiedOffsetY );
			}
		}

		// For absolute positions, a right-facing object mirrors the horizontal offset to the other
		// side of the point.
		if (!_isRelativePosition && !_isLeftNow) {
			modifiedOffsetX = -modifiedOffsetX;
		}

		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + modifiedOffsetX,
		                                                 gameObject.transform.localPosition.y + modifiedOffsetY,
		                                                 targetZ);
		fixVisiblePosition ();
	}

	public void setFlipSprite()
	{
		Vector3 targetPos = _targetObj.transform.position;
		Vector3 targetScreenPos = _camPerspective.WorldToScreenPoint( targetPos );
		setFlipSprite (targetScreenPos, true);
	}

	/// <summary>
	/// Facing here comes from comparing this object's own screen x (orthographic camera) with the
	/// target's (perspective camera). The object faces left when it lies right of the target. The
	/// flip is reset first, so it stays unflipped when _isAutoFlipBGImage is false.
	/// </summary>
	private void setFlipSprite( Vector3 targetScreenPos , bool isAutoFlipEnable )
	{
		float width = SingletonMonoBehaviour<csOrientChekcer>.ShareInstance<csOrientChekcer>().Width;
		float height = SingletonMonoBehaviour<csOrientChekcer>.ShareInstance<csOrientChekcer>().Height;

		Vector3 targetPos = gameObject.transform.position;
		Vector3 targetScreenPosE = _camOrthographic.WorldToScreenPoint( targetPos );
		_spriteBG.flip = UISprite.Flip.Nothing;
		csAssistFunc.RotationformSetY(_texBG.transform , 0f);
		
		if( targetScreenPosE.x > targetScreenPos.x )
		{
			if( isAutoFlipEnable )
				_isLeftNow = true;
		}
		else
		{
			if( isAutoFlipEnable )
				_isLeftNow = false;
		}
		if (_isOnlyRight) {
			_isLeftNow = true;
		}
		if( _isAutoFlipBGImage )
		{
			if( _isLeftNow )
			{
				_spriteBG.flip = UISprite.Flip.Horizontally;
				csAssistFunc.RotationformSetY(_texBG.transform , 180f);
			}
			else
			{
				_spriteBG.flip = UISprite.Flip.Nothing;
				csAssistFunc.RotationformSetY(_texBG.transform , 0f);
			}
		} 
		
	}





	/// <summary>
	/// Clamps the local position so the background, measured from the texture when it is enabled
	/// and otherwise from the sprite, stays within half of kSC_WIDTH and kSC_HEIGHT around the
	/// origin. The bottom edge is kept 85 units above the lower limit. When the background is wider
	/// than that range, the left-edge rule wins.
	/// </summary>
	private void fixVisiblePosition()
	{
		Vector3 localPos = gameObject.transform.localPosition;
		float width = ( _texBG.enabled ) ? _texBG.width / 2f : _spriteBG.width / 2f;
		float height = ( _texBG.enabled ) ? _texBG.height / 2f : _spriteBG.height / 2f;
		float visibleWidth = C.kSC_WIDTH / 2f;
		float visibleHeight = C.kSC_HEIGHT / 2f;

		if( localPos.x - width < -visibleWidth )
		{
			localPos.x = -visibleWidth + width;
		}
		else if( localPos.x + width > visibleWidth ){
			localPos.x = visibleWidth - width;
		}
		
		float visibleBottomLimit = visibleHeight - 85f;
		if( localPos.y - height < -visibleBottomLimit )
		{
			localPos.y = -visibleBottomLimit + height;
		}
		else if( localPos.y + height > visibleHeight )
		{
			localPos.y = visibleHeight - height;
		}
		gameObject.transform.localPosition = localPos;
	}
}
