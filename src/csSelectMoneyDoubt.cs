/*
 * Two-answer choice panel. setData shows the question and fills labels from answers whose localId
 * equals actionId. It then plays the SelectDobon clip and blocks taps until finishedShowAnimation,
 * which also runs the tutorial check for this action. A tap stores its answer and plays that
 * answer's select clip. finishedHideAnimation then raises evSelectedItem with the stored answer
 * after 0.1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csSelectMoneyDoubt : MonoBehaviour {
	
	public delegate void SelectedItem(SelectData data);
	/// <summary>
	/// Occurs when ev selected item.
	/// </summary>
	public event SelectedItem evSelectedItem;
	
	/// <summary>
	/// The show animation.
	/// </summary>
	[SerializeField]
	private Animation _showAnimation;
	
	[SerializeField]
	private UILabel[] _labelSelects;
	
	[SerializeField]
	private UILabel _labelQuestion;
	
	/// <summary>
	/// 選択肢1の選択データ
	/// </summary>
	SelectData _answer01Data;
	/// <summary>
	/// 選択肢2の選択データ
	/// </summary>
	SelectData _answer02Data;
	/// <summary>
	/// 選択した選択肢の選択データ
	/// </summary>
	SelectData _selectedData;
	
	private bool _isAnimationNow;
	
	/// <summary>
	/// The animation action identifier.
	/// </summary>
	private string _animationActionId;
		
	public void setData(string question, List<SelectData> answerList, string actionId)
	{
		_labelQuestion.text = question;
		this._animationActionId = actionId;
		
		int selectIndex = 0;
		for (int i = 0; i < answerList.Count; i++) {
			SelectData data = answerList [i];
			// Only matching answers are shown, in list order. A third match still sets a label but
			// is not kept as answer data, so the label array must hold at least as many entries as
			// there are matches.
			if (data.localId.Equals (actionId)) {
				this._labelSelects [selectIndex].text = data.text;
				if (selectIndex == 0) {
					this._answer01Data = data;
				} else if(selectIndex == 1) {
					this._answer02Data = data;
				}
				selectIndex++;
			}
		}
		
		this._showAnimation.clip = this._showAnimation.GetClip ("SelectDobon");
		this._showAnimation.Play ();
		
		this._isAnimationNow = true;
	}
	
	public void finishedShowAnimation()
	{
		this._isAnimationNow = false;
		csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.SelectDoubts, this._animationActionId);
	}
	
	public void finishedHideAnimation() {
		// Sends _selectedData, which is whichever OnSelect ran last.
		StartCoroutine(sendEvent (_selectedData));
	}
	
	IEnumerator sendEvent(SelectData data) {
		// Waits 0.1 s before notifying subscribers.
		yield return new WaitForSeconds (0.1f);
		if (evSelectedItem != null) {
			evSelectedItem (data);
		}
	}
	
	public void OnSelect01()
	{
		if (this._isAnimationNow) {
			return;
		}
		
		this._selectedData = this._answer01Data;
		this._showAnimation.clip = this._showAnimation.GetClip ("SelectDobonSelect01");
		this._showAnimation.Play ();
	}
	
	public void OnSelect02()
	{
		if (this._isAnimationNow) {
			return;
		}
		
		this._selectedData = this._answer02Data;
		this._showAnimation.clip = this._showAnimation.GetClip ("SelectDobonSelect02");
		this._showAnimation.Play ();
	}
}
