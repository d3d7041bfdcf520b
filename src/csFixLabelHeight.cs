/*
 * Sets the widget's height to the height of the label's bounds, once at start and, when
 * isRealtimeFix is set, again every fixDelayTime seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class csFixLabelHeight : MonoBehaviour {
	[SerializeField]
	private bool isRealtimeFix;
	private UILabel _label;
	private UIWidget _widget ;
	[SerializeField]
	private UIScrollView _scroll;
	[SerializeField]
	private float fixDelayTime = 1.0f ;
	void Start () {
		_label = gameObject.GetComponent<UILabel>();
		_widget = gameObject.GetComponent<UIWidget> ();
		FixOnetime ();
		if (isRealtimeFix) {
			StartCoroutine ( "Fix");
		}
		if ( _scroll != null )
		{
			_scroll.Press( false ) ;
		}
	}

	// Update is called once per frame
	void Update () {

	}
	public void FixOnetime(){
		if (_label == null)
		{
			_label = gameObject.GetComponent<UILabel>();
		}
		if (_widget == null)
		{
			_widget = gameObject.GetComponent<UIWidget> ();
		}
		float temp = NGUIMath.CalculateRelativeWidgetBounds (_label.transform).size.y;
		// The cast truncates, so a bounds height of 23.8 gives 23.
		_widget.height = (int)temp;
	}

	IEnumerator Fix()
	{
		yield return new WaitForSeconds(fixDelayTime);
		FixOnetime ();
		// Restarting by name keeps the loop going until it is stopped by name or the GameObject is
		// deactivated.
		StartCoroutine ("Fix");
	}
}
