/*
 * One card in the list. Start finds the enclosing UIScrollView, keeps that view's parent transform
 * as its reference point and loads the thumbnail from "THUMB/" plus the filename. Every frame,
 * Update measures the horizontal distance to that point. A card more than 1 unit away tweens its
 * brightness toward 0.5, and a card within 1 unit tweens back to 1. _isCenter makes sure a tween
 * starts only when the card crosses that limit. Touches are forwarded only while the card is
 * centered.
 */
using UnityEngine;

public class csStoryDetectReinvestigationItem : MonoBehaviour
{
	public delegate void TouchItem();
	public event TouchItem evTouchItem;
	
	UIScrollView _scrollView;
	Transform _scrollParent;
	
	[SerializeField] UITexture _texCard;

	string _strFilename;

	/// <summary>
	/// Starts as true, so a card that begins off center gets dimmed on its first frame.
	/// </summary>
	bool _isCenter = true;
	
	void Start()
	{
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(transform);
		_scrollView = scrollView;
		
		_scrollParent = _scrollView.transform.parent;
		
		if (_strFilename != null)
		{
			_texCard.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _strFilename);
		}
	}
	
	void Update()
	{
		float distanceX = _scrollParent.position.x - transform.position.x;
		
		if (distanceX < 0f)
		{
			distanceX *= -1f;
		}

		if (1f < distanceX)
		{
			if (_isCenter)
			{
				iTween.Stop(gameObject);
				iTweenManager.PlayWithHashTable(
					_texCard.color.r, 
					0.5f, 
					0.15f,
					0f,
					"evUpdateAlpha",
					"linear", 
					gameObject); 
				_isCenter = false;
			}
		}
		else
		{
			if (!_isCenter)
			{
				iTween.Stop(gameObject);
				iTweenManager.PlayWithHashTable(
					_texCard.color.r, 
					1f, 
					0.15f,
					0f,
					"evUpdateAlpha",
					"linear", 
					gameObject); 
				_isCenter = true;
			}
		}
	}
	
	
	private void evUpdateAlpha(float val)
	{
		// r, g and b all get the tween value, so the card goes darker without turning transparent,
		// because this Color constructor sets alpha to 1.
		_texCard.color = new Color(val, val, val);
	}
	
	public void setData(string fileName)
	{
		_strFilename = fileName;
	}
	
	public void OnTouchItem()
	{
		if (!_isCenter)
		{
			return;
		}
		
		if (evTouchItem != null)
		{
			evTouchItem();
		}
	}
}
