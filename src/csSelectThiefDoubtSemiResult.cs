/*
 * Plays the result popup after a choice. playEffect stores the outcome and coin count, shows one
 * of three result objects and starts the matching clip. Public methods called from outside spawn
 * particles, end the popup or destroy it. OnNext notifies the listener before destroying;
 * evAniFinished destroys without notifying.
 */
using UnityEngine;

public class csSelectThiefDoubtSemiResult : MonoBehaviour {

	public delegate void FinishedResultAnimation();
	public FinishedResultAnimation _evFinishedAnimation = null;

	[SerializeField] private Animation _anim;
	[SerializeField] private UILabel[] _labelAddCoins;
	[SerializeField] private ParticleSystem[] _plusParticles;
	[SerializeField] private ParticleSystem[] _goodParticles;
	[SerializeField] private GameObject _objCorrect;
	[SerializeField] private GameObject _objIncorrect;
	[SerializeField] private GameObject _objCorrectGood;

	private bool _isCorrect = false;
	private int _addCoin = 0;

	void Awake () {
		UIPanel panel = gameObject.GetComponent<UIPanel> ();
		// Raises this panel one step above the current foreground popup depth.
		panel.depth = csPopup.getForegroundDepth () + 1;
	}

	private void setData( bool isCorrect , int addCoin )
	{
		_isCorrect = isCorrect;
		_addCoin = addCoin;
	}

	public void playEffect( bool isCorrect , int addCoin )
	{
		setData (isCorrect, addCoin);
		playAnimation ();
	}

	private void playAnimation()
	{
		if( _isCorrect )
		{
			// A correct answer with no coins uses the separate good-result object and clip; the
			// coin labels are written only when coins were gained.
			if( _addCoin <= 0 )
			{
				_objCorrect.SetActive( false );
				_objIncorrect.SetActive( false );
				_objCorrectGood.SetActive( true );
			}
			else
			{
				_objCorrect.SetActive( true );
				_objIncorrect.SetActive( false );
				_objCorrectGood.SetActive( false );
				foreach( UILabel label in _labelAddCoins )
				{
					label.text = _addCoin.ToString();
				}
			}
		}
		else
		{
			_objCorrect.SetActive( false );
			_objIncorrect.SetActive( true );
			_objCorrectGood.SetActive( false );
		}
		playResultAnimation ();
	}

	private void playResultAnimation()
	{
		string actionName = "";
		if( _isCorrect )
		{
			if( _addCoin <= 0 )
			{
				actionName = "DoubtSelectSemiResultGood";
			}
			else
			{
				actionName = "DoubtSelectSemiResult";
			}
		}
		else
		{
			actionName = "DoubtSelectSemiResultFault";
		}
		_anim.clip = _anim.GetClip (actionName);
		_anim.Play ();
	}

	public void OnNext()
	{
		if (_evFinishedAnimation != null) {
			_evFinishedAnimation();
		}
		
		DestroyObject (gameObject);
	}

	public void evAniFinished()
	{
		Destroy (gameObject);
	}

	public void evAniPlayParticle()
	{
		if (_isCorrect) {
			int index = 0;
			// Picks a particle pair by the digit count of the coin amount and plays that index and
			// the next. 5 coins use 0 and 1, 150 use 4 and 5, and 1000 or more use 6 and 7, which
			// needs at least eight entries.
			if (_addCoin > 999) {
				index = 6;
			} else if (_addCoin > 99) {
				index = 4;
			} else if (_addCoin > 9) {
				index = 2;
			} else {
				index = 0;
			}

			_plusParticles [index].gameObject.SetActive (true);
			_plusParticles [index].Play ();
			index++;
			_plusParticles [index].gameObject.SetActive (true);
			_plusParticles [index].Play ();
		}
	}

	public void evAniPlayParticleGood()
	{
		foreach (ParticleSystem particle in _goodParticles) {
			particle.gameObject.SetActive (true);
			particle.Play ();
		}
	}
}
