/*
 * A card in the reinvestigation grid. It shows the thumbnail and read mark from the
 * ReinvestigationData passed to setData, and dims when its world x is more than 1 unit from the
 * scroll view's parent. It raises evTouchItem with its data only while it counts as centered.
 */
using UnityEngine;

public class csStoryResultDetectReinvestigationItem : MonoBehaviour 
{
	//----------------------------------------------------------
	//##########################################################
	//----------------------------------------------------------
	
	private UIScrollView _scrollView = null;
	private Transform _scrollParent = null;
	
	[SerializeField]
	private UITexture _texCard = null;
	
	[SerializeField]
	private UISprite _spritePlayed = null;
	
	
	private ReinvestigationData _reinvestigationData = null;
	
	private bool _isCenter = true;
	
	public delegate void TouchItem(ReinvestigationData data);
	public event TouchItem evTouchItem;
	
	//----------------------------------------------------------

	void Start () {
		// The data is applied here, so setData has to come before Start; addItem calls it right
		// after loading the prefab.
		UIScrollView findResult = NGUITools.FindInParents<UIScrollView>(transform);
		_scrollView = findResult;
		_scrollParent = _scrollView.transform.parent;
		
		if( _reinvestigationData != null )
		{
			_spritePlayed.gameObject.SetActive(_reinvestigationData.IsRead);
			_texCard.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _reinvestigationData.Thumbnail);
		}
	}

	void Update () {
		// This is the absolute x distance from the scroll view's parent. Past 1 unit the card
		// tweens to 0.5 brightness over 0.15 s, and back to 1 when within range. _isCenter makes
		// each tween start only once per crossing.
		float range = _scrollParent.position.x - transform.position.x;
		
		if( range < 0.0f )
		{
			range = range * -1.0f;
		}
		
		if( range > 1.0f )
		{
			if( _isCenter )
			{
				iTween.Stop(gameObject);
				iTweenManager.PlayWithHashTable(_texCard.color.r, 0.5f, 0.15f, 0f, "evUpdateAlpha", "linear", gameObject );
				_isCenter = false;
			}
		}
		else
		{
			if( !_isCenter )
			{
				iTween.Stop(gameObject);
				iTweenManager.PlayWithHashTable(_texCard.color.r, 1f, 0.15f, 0f, "evUpdateAlpha", "linear", gameObject );
				_isCenter = true;
			}
		}
	}
	
	
	//----------------------------------------------------------
	// Event
	
	private void evUpdateAlpha( float val )
	{
		// Sets the same value on red, green and blue, so the card is dimmed to gray.
		_texCard.color = new Color( val, val, val );
	}
	
	//----------------------------------------------------------
	// Common
	
	public void setData( ReinvestigationData data )
	{
		_reinvestigationData = data;
	}
	
	//----------------------------------------------------------
	// Designer Event
	
	public void OnTouchItem()
	{
		// Taps on a dimmed card are ignored.
		if( !_isCenter )
		{
			return;
		}
		
		if( evTouchItem != null )
		{
			evTouchItem.Invoke( _reinvestigationData );
		}
	}
	
}
