/*
 * Copies the float d, floored, onto the depth of every listed widget whenever d changes, unless
 * the tween flag is set; updateDepth sets the depths directly without that check.
 */
using UnityEngine;

[ExecuteInEditMode]
public class csDepthUpdater : MonoBehaviour
{
	[SerializeField]
	private UIWidget[] _widgets ;
	
	bool _isTweenAnimation = false ;
	
	public bool IsTweenAnimation
	{
		get { return _isTweenAnimation ; }
		set { _isTweenAnimation = value; }
	}
	public float d = 1f ;
	
	private float _oriD = 1f ;

	// Use this for initialization
	void Awake ()
	{
		_oriD = d ;

	}
	
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
		if( _oriD == d )
		{
			return ;
		}
		
		_oriD = d ;

		if (_isTweenAnimation == false)
		{
			if (_widgets != null)
			{
				foreach (UIWidget temp in _widgets)
				{
					// Flooring rounds toward negative infinity: 3.7 gives 3 and -0.5 gives -1.
					temp.depth = Mathf.FloorToInt(d);
				}
			}
		}
	}
	
	public void updateDepth( float depth )
	{
		if (_widgets != null)
		{
			foreach (UIWidget temp in _widgets)
			{
				temp.depth = Mathf.FloorToInt(depth);
			}
		}
	}
}
