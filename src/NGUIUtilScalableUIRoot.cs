/*
 * Switches the UIRoot on this object to fixed-size scaling when it wakes, using a virtual height
 * that grows when the screen is proportionally taller than manualWidth by manualHeight. Ratio then
 * gives screen pixels per virtual unit.
 */
using UnityEngine;

/// <summary>
/// NGUI Scalable UIRoot
/// </summary>
public class NGUIUtilScalableUIRoot : MonoBehaviour
{
	UIRoot uiRoot_;
	public int manualWidth = (int)C.kSC_WIDTH;
	public int manualHeight = (int)C.kSC_HEIGHT;
	
	public float ratio
	{
		get
		{
			// Without a UIRoot there is no virtual height, so the scale is treated as one to one.
			if(!uiRoot_) 
				return 1.0f;
			return (float)Screen.height / uiRoot_.manualHeight;
		}
	}
	
	void Awake()
	{
		uiRoot_ = GetComponent<UIRoot>();
		Init();
	}
	
	void Init()
	{
		if(!uiRoot_ || manualWidth <= 0 || manualHeight <= 0) 
			return;
		
		// If the device's screen is taller than the reference aspect, extend the height
		int h = manualHeight;
		// With 640 by 960 and a 1080 by 2160 screen, aspect is 1382400 / 1036800, about 1.33, so h
		// becomes 1280.
		float aspect = (float)(Screen.height * manualWidth) / (Screen.width * manualHeight);
		if(aspect > 1.0f) 
			h = (int)(h * aspect);
		
		if(uiRoot_.scalingStyle != UIRoot.Scaling.FixedSize)
			uiRoot_.scalingStyle = UIRoot.Scaling.FixedSize;
		if(uiRoot_.manualHeight != h)
			uiRoot_.manualHeight = h;
		if(uiRoot_.minimumHeight > 1)
			uiRoot_.minimumHeight = 1;
		if(uiRoot_.maximumHeight < int.MaxValue)
			uiRoot_.maximumHeight = int.MaxValue;
	}
}
