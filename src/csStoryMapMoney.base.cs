/*
 * Base behaviour for the season, stage and scene pages of the money story map. It links each page
 * to its csStoryMapMoneyMapPage parent for navigation and fades the page's UIPanel alpha with
 * iTween. Navigation picks the target page from the runtime type. A fade stores one completion
 * callback, evUpdate writes each tween value into the alpha, and evEnd runs the callback.
 */
using System;
using UnityEngine;

public class csStoryMapMoneyBase : MonoBehaviour
{
	#region properties.
	[SerializeField]
	private csStoryMapMoneyMapPage _parent;		// 元の親base。Season, Stage, Scene
	protected csStoryMapMoneyMapPage Parent { get { return _parent; } }

	private UIPanel _panel;

	public UIPanel Panel
	{
		get
		{
			// The UIPanel is fetched on first access and then cached.
			if ( _panel == null )
			{
				_panel = gameObject.GetComponent<UIPanel>();
			}
			return _panel;
		}
	}

	public float fadeDuration = 0.3f;
	public iTween.EaseType fadeEaseType = iTween.EaseType.linear;
	public delegate void StoryMapMoneyFadeEnd();
	private event StoryMapMoneyFadeEnd evStoryMapMoneyFadeEnd;
	/// <summary>
	/// This is true only strictly between 0 and 1, that is, during a fade; a page fully shown or
	/// fully hidden reports false.
	/// </summary>
	public bool  IsAnimating { get { return 0f < Panel.alpha && Panel.alpha < 1f; } }
	#endregion
	
	private void OnDestroy()
	{
		evStoryMapMoneyFadeEnd = null;
	}

	private bool MovePage(csStoryMapMoneyMapPage.PageTypes pageType)
	{
		return _parent.evShowPage(pageType);
	}

	public void OnPrevPage()
	{
		PrevPage();
	}

	protected virtual bool PrevPage()
	{
		// GetType gives the exact runtime type, so a subclass of these three types matches none of
		// them and the method returns false.
		Type parentType = this.GetType();
		if (parentType == typeof(csStoryMapMoneySeason))
		{
			// Going back from the season page, the first page, closes the whole map page instead
			// of moving.
			_parent.OnClose();
			return true;
		}
		if (parentType == typeof(csStoryMapMoneyStage))
		{
			return MovePage(csStoryMapMoneyMapPage.PageTypes.Season);
		}
		if (parentType == typeof(csStoryMapMoneyScene))
		{
			return MovePage(csStoryMapMoneyMapPage.PageTypes.Stage);
		}
		return false;
	}
	
	public virtual bool NextPage()
	{
		Type parentType = this.GetType();
		if (parentType == typeof(csStoryMapMoneySeason))
		{
			return MovePage(csStoryMapMoneyMapPage.PageTypes.Stage);
		}
		if (parentType == typeof(csStoryMapMoneyStage))
		{
			return MovePage(csStoryMapMoneyMapPage.PageTypes.Scene);
		}
		return false;
	}
		
	public void ShowContinue()
	{
		_parent.evSelectFocus();
	}

	public void fadeIn(StoryMapMoneyFadeEnd callback = null)
	{
		// If the page is already fully visible, the callback runs at once and no tween starts.
		if (Panel.alpha == 1f)
		{
			if (callback != null) callback();
			return;
		}

		// Clearing the event first keeps only the latest callback, so a fade cut off by another
		// never calls its own. Stopping both named tweens keeps two fades from fighting over the
		// alpha.
		evStoryMapMoneyFadeEnd = null;
		evStoryMapMoneyFadeEnd += callback;
		iTween.StopByName(gameObject, "fadeIn");
		iTween.StopByName(gameObject, "fadeOut");
		// The tween runs from 0 to 1 over fadeDuration (0.3 s by default) with no delay. It names
		// evUpdate and evEnd on this object as its step and end handlers.
		iTweenManager.PlayWithHashTable("fadeIn", 0, 1, fadeDuration, 0f,
			"evUpdate", fadeEaseType.ToString(), iTween.LoopType.none, gameObject, "evEnd", gameObject);
	}

	public void fadeOut(StoryMapMoneyFadeEnd callback = null)
	{
		if (Panel.alpha == 0f)
		{
			if (callback != null) callback();
			return;
		}

		evStoryMapMoneyFadeEnd = null;
		evStoryMapMoneyFadeEnd += callback;			
		iTween.StopByName(gameObject, "fadeIn");
		iTween.StopByName(gameObject, "fadeOut");
		// This mirrors fadeIn, running from 1 down to 0.
		iTweenManager.PlayWithHashTable("fadeOut", 1, 0, fadeDuration, 0f,
			"evUpdate", fadeEaseType.ToString(), iTween.LoopType.none, gameObject, "evEnd", gameObject);
	}

	public void evUpdate(float v)
	{
		Panel.alpha = v;
	}

	public void evEnd()
	{
		if(evStoryMapMoneyFadeEnd != null)
			evStoryMapMoneyFadeEnd();
	}
}
