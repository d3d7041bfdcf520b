/*
 * Side cover-flow tutorial step: it overrides the key properties, sets itself as the static
 * instance in Start, and hides a dummy button widget once advancing reaches the end.
 */
using UnityEngine;

public class csStoryMapThiefViaCoverFlowTutorialSide : csStoryMapThiefViaCoverFlowTutorialBase {
	private static csStoryMapThiefViaCoverFlowTutorialSide	_instance	= null;
	public	UIWidget										_widgetDummyButton;
	
	#region property
	public override string KeySave {
		get { return "ThiefViaCoverFlowTutorialSide"; }
	}
	public override string KeyString {
		get { return "TU000000"; }
	}
	
	public static csStoryMapThiefViaCoverFlowTutorialSide instance {
		get { return _instance; }
	}
	#endregion
	
	#region monobehaviour function
	void Start() {
		_instance = this;
	}
	#endregion
	
	#region static function
	/// <summary>
	/// Writes 1 under the same string KeySave returns; keep both literals identical.
	/// </summary>
	public static void KillTutorial() {
		PlayerPrefs.SetInt( "ThiefViaCoverFlowTutorialSide", 1 );
	}
	public override void OnNext ()
	{
		// The base call runs first so IsEnd reflects the step just advanced to; the dummy button
		// stays visible until that step reports the end.
		base.OnNext ();
		if( IsEnd )
		{
			_widgetDummyButton.gameObject.SetActive( false );
		}
	}
	#endregion
}
