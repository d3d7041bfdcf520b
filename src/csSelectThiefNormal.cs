/*
 * Shows a two-choice question and reports the picked answer. setData fills the labels, plays the
 * show clip and disables the buttons until finishedShowAnimation re-enables them and runs the
 * tutorial check. A selection locks input, plays a clip chosen by which answer was picked, and
 * finishedHideAnimation later raises evSelectedItem after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csSelectThiefNormal : MonoBehaviour {

	[SerializeField] private Animation _showAnimation;
	[SerializeField] private UILabel[] _labelSelects;
	[SerializeField] private UILabel _labelQuestion;

	private SelectData _answer01Data;
	private SelectData _answer02Data;
	private SelectData _selectedData;
	private bool _isAnimationNow;
	private string _animationActionId;

	public delegate void SelectedItem(SelectData data);
	public event SelectedItem evSelectedItem;

	[SerializeField] private BoxCollider[] _boxBtns;

	public void setData( string question , List<SelectData> answerList , string actionId )
	{
		_labelQuestion.text = question;
		_animationActionId = actionId;

		// Only answers whose localId equals actionId are used, each taking the next label, so
		// matches must not outnumber _labelSelects. Only the first two become selectable data.
		int count = 0;
		for( int i=0 ; i<answerList.Count ; i++ )
		{
			SelectData data = answerList[i];
			if( data.localId.Equals( actionId ) )
			{
				_labelSelects[count].text = data.text;

				if( count == 0 )
				{
					_answer01Data = data;
				}
				else if( count == 1 )
				{
					_answer02Data = data;
				}
				
				count++;
			}
		}

		_showAnimation.clip = _showAnimation.GetClip ("DoubtSelectShow");
		_showAnimation.Play ();
		_isAnimationNow = true;

		if( _boxBtns != null )
		{
			foreach( BoxCollider box in _boxBtns )
			{
				box.enabled = false;
			}
		}
	}

	public void finishedShowAnimation()
	{
		_isAnimationNow = false;
		csTutorialManager.CheckTutorial( csTutorialMasterInfo.StartType.SelectDoubts , _animationActionId );
		
		if( _boxBtns != null )
		{
			foreach( BoxCollider box in _boxBtns )
			{
				box.enabled = true;
			}
		}
	}

	public void finishedHideAnimation()
	{
		StartCoroutine (sendEvent (_selectedData));
	}

	public void OnSelect01()
	{
		if( _isAnimationNow )
		{
			return;
		}
		// The flag stays set from here until sendEvent finishes, so further taps are ignored
		// during the selection sequence.
		_isAnimationNow = true;

		_selectedData = _answer01Data;
		if( _boxBtns != null )
		{
			foreach( BoxCollider box in _boxBtns )
			{
				box.enabled = false;
			}
		}
		playSelectedAnimation ();
	}

	public void OnSelect02()
	{
		if( _isAnimationNow )
		{
			return;
		}
		_isAnimationNow = true;

		_selectedData = _answer02Data;
		if( _boxBtns != null )
		{
			foreach( BoxCollider box in _boxBtns )
			{
				box.enabled = false;
			}
		}
		playSelectedAnimation ();
	}
	
	private IEnumerator sendEvent( SelectData data )
	{
		// Waits 0.1 seconds before notifying, then unlocks selection.
		yield return new WaitForSeconds (0.1f);
		if (evSelectedItem != null) {
			evSelectedItem (data);
		}
		_isAnimationNow = false;
	}

	private void playSelectedAnimation()
	{
		string actionName = "";
		// Needs at least one matching answer; with none, _answer01Data is null and this call
		// throws.
		if( _answer01Data.Equals( _selectedData ) )
		{
			actionName = "DoubtSelectCorrect";
		}
		else
		{
			actionName = "DoubtSelectInCorrect";
		}
		_showAnimation.clip = _showAnimation.GetClip (actionName);
		_showAnimation.Play ();
	}
}
