/*
 * Answer type two screen holding a label field. Awake and Start only forward to the base class,
 * and initData takes swap data with an empty body.
 */
using UnityEngine;


/// <summary>
/// 解答タイプ２
/// </summary>
public class csMissionKaitouType2 : csFullSCComponentBase {

	//============================================================
	/// <summary>
	/// UILabel格納用.
	/// </summary>
	[SerializeField]
	private UILabel		_labelTEST;


	protected override void Awake() {
		base.Awake ();
	}

	protected override void Start ()
	{
		base.Start ();
	}

	/// <summary>
	/// データの初期化
	/// </summary>
	public void initData(csMissionKaitouSwapData data)
	{
	}
}
