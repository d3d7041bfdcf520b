// Stands in for NGUI (the UI toolkit): UIToggle, an on/off control; of the active toggles sharing a group number
// other than 0, turning one on turns the others off. Written for this project from its callers. A change of value
// runs the onChange delegates with UIToggle.current set to the toggle; a click (OnClick, as NGUI's UICamera sends
// it) on an enabled toggle switches its value.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public static UIToggle current;

	public int group = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mIsActive = false;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value) return;
			if (value && group != 0)
				foreach (UIToggle t in FindObjectsOfType<UIToggle>())
					if (t != this && t.group == group) t.value = false;
			mIsActive = value;
			UIToggle before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}
