/*
 * Raises this object's UIPanel above the deepest active panel when it starts.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class csFrontPanel : MonoBehaviour
{
	public csFrontPanel()
	{}

	
	private UIPanel _myPanel ;

	void Awake()
	{
		_myPanel = gameObject.GetComponent<UIPanel>() ;
	}
	
	void Start()
	{
		int maxDepth = getForegroundDepth() ;
		if( _myPanel.depth < maxDepth )
		{
			_myPanel.depth = maxDepth + 1 ;
		}
	}
	
	/// <summary>
	/// Returns the highest depth among active panels, this one included, floored at 0; for example,
	/// another panel at 5 lifts this panel from depth 2 to 6.
	/// </summary>
	public static int getForegroundDepth()
	{
		UIPanel[] panels = NGUITools.FindActive<UIPanel>() ;
		int depth = 0 ;
		foreach( UIPanel temp in panels )
		{
			if( temp.depth > depth )
			{
				depth = temp.depth ;
			}
		}
		return depth ;
	}
}
