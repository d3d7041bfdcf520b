/*
 * Raises evAddEvent and sends _messageName to _target when the enclosing scroll view's content is
 * dragged past its clip region. Update runs the check every frame, and _isSendedEventMessage
 * latches so the notice fires once per overshoot.
 */
using UnityEngine;

public class csListItemAddEvent : UIWidgetContainer
{
	public GameObject _target;
	public string _messageName;
	
	public delegate void AddEvent();
	public event AddEvent evAddEvent;
	
	UIPanel			_panel;
    UIScrollView	_scroll;
	private  bool _isSendedEventMessage;

	private void Awake()
	{
		_scroll = NGUITools.FindInParents<UIScrollView>(gameObject);
		
		if(_scroll == null)
		{
			Debug.LogError("ERROR !! NOT FOUND SCROLL");
			return;
		}
		
		_panel = _scroll.GetComponent<UIPanel>();
	}

    void Update ()
    {
			bool canMove = false;
			
			// An axis counts only if its content is larger than the panel's base clip size, so a
			// list that fits never fires.
			if (_scroll.canMoveHorizontally)
			{
				if (_scroll.bounds.size.x > _panel.baseClipRegion.z)
				{
					canMove = true;
				}
			}
			
			if (_scroll.canMoveVertically)
			{
				if (_scroll.bounds.size.y > _panel.baseClipRegion.w)
				{
					canMove = true;
				}
			}
			
			if(canMove)
			{
				if (_panel.clipping != UIDrawCall.Clipping.None)
				{
						check(_scroll.canMoveHorizontally, _scroll.canMoveVertically);
				}
			}
    }
    private void check(bool horizontal, bool vertical)
    {
		Bounds b = _scroll.bounds;
		Vector3 co = _panel.CalculateConstrainOffset(b.min, b.max);
		
	    bool slide = false;
		
		// A positive x or negative y constrain offset means the bounds lie beyond the clip on that
		// side. The two axes are checked independently.
		if (horizontal && (co.x > 0f))
		{
			slide = true;
		}
		if (vertical && (co.y < 0f))
		{
			slide = true;
		}
		
		if(slide)
		{
			if(!_isSendedEventMessage)
			{
				if(evAddEvent!=null)
				{
					evAddEvent();
				}
				
				if(_target != null&& _messageName!=null)
				{
					_target.SendMessage(_messageName);
				}
			}
			
			// The latch clears only when check runs without an overshoot, so if the content stops
			// exceeding the clip size, the flag stays set.
			_isSendedEventMessage = true;
		}else{
			_isSendedEventMessage = false;
		}
    }
}
