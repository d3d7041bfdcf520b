/*
 * Choice panel for two or three answers. setData fills the question and the labels from answers
 * whose localId equals actionId, then plays an open clip sized to the match count. Taps are
 * blocked until the matching finishedShowAnimation method runs. A tap locks input, plays that
 * answer's close clip and stores the answer. finishedSelectedAnimation then raises evSelectedItem
 * with it after 0.1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csSelectMoneyNormal : MonoBehaviour {
	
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
	/// 選択肢3の選択データ
	/// </summary>
	SelectData _answer03Data;
	/// <summary>
	/// 選択した選択肢の選択データ
	/// </summary>
	SelectData _selectedData;
	
	private bool _isAnimationNow;
	
	public void setData(string question, List<SelectData> answerList, string actionId)
	{
		
		_labelQuestion.text = question;
		
		int selectIndex = 0;
		for (int i = 0; i < answerList.Count; i++) {
			SelectData data = answerList [i];
			// Matches fill labels in list order. A fourth match sets a label if one exists but
			// stores no data.
			if (data.localId.Equals (actionId)) {
				this._labelSelects [selectIndex].text = data.text;
				if (selectIndex == 0) {
					this._answer01Data = data;
				} else if(selectIndex == 1) {
					this._answer02Data = data;
				} else if(selectIndex == 2) {
					this._answer03Data = data;
				}
				selectIndex++;
			}
		}
		
		// Two matches play SelectNormal02 and three play SelectNormal03. Any other count plays no
		// clip, yet the lock below is still set.
		if (selectIndex == 2) {
			this._showAnimation.clip = this._showAnimation.GetClip ("SelectNormal02");
			this._showAnimation.Play ();
		} else if (selectIndex == 3) {
			this._showAnimation.clip = this._showAnimation.GetClip ("SelectNormal03");
			this._showAnimation.Play ();
		}
		
		this._isAnimationNow = true;
	}
	
	/// <summary>
	/// Both finish methods only clear the tap lock; which one runs depends on the clip that was
	/// played.
	/// </summary>
	public void finishedShowAnimation02()
	{
		this._isAnimationNow = false;
	}
	
	public void finishedShowAnimation03()
	{
		this._isAnimationNow = false;
	}
	
	public void finishedSelectedAnimation()
	{
		StartCoroutine(sendEvent (_selectedData));
	}
	
	public void OnSelect01()
	{
		if (this._isAnimationNow) {
			return;
		}
		
		// Locking first means a second tap during the close clip cannot switch the stored answer.
		this._isAnimationNow = true;
		this._showAnimation.clip = this._showAnimation.GetClip ("SelectNormalClose01");
		this._showAnimation.Play ();
		this._selectedData = this._answer01Data;
	}
	
	public void OnSelect02()
	{
		if (this._isAnimationNow) {
			return;
		}
		
		this._isAnimationNow = true;
		this._showAnimation.clip = this._showAnimation.GetClip ("SelectNormalClose02");
		this._showAnimation.Play ();
		this._selectedData = this._answer02Data;
	}
	
	public void OnSelect03()
	{
		if (this._isAnimationNow) {
			return;
		}
		
		this._isAnimationNow = true;
		this._showAnimation.clip = this._showAnimation.GetClip ("SelectNormalClose03");
		this._showAnimation.Play ();
		this._selectedData = this._answer03Data;
	}
	
	IEnumerator sendEvent(SelectData data) {
		// Waits 0.1 s before notifying subscribers.
		yield return new WaitForSeconds (0.1f);
		if (evSelectedItem != null) {
			evSelectedItem (data);
		}
	}
}
