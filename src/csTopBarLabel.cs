/*
 * Component holding a serialized label kind and a UILabel, plus a draw-active flag that other code
 * can set and read.
 */
using UnityEngine;

public class csTopBarLabel : MonoBehaviour
{
	#region 설정
	[SerializeField]
	private LabelType _type;
	[SerializeField]
	private UILabel _label;
	private bool _isDrawActive = true;
	private const float INTERVAL = 1f;
	#endregion
	//----------------------------------------------------------------
	#region 액티브
	public bool IsDrawActive
	{
		get { return _isDrawActive; }
	}
	
	public void SetDrawActive(bool isDrawActive)
	{
		this._isDrawActive = isDrawActive;
	}
	#endregion
	//----------------------------------------------------------------
	#region 초기화
	private void Start()
	{
		// Start sets the flag back to true, so a SetDrawActive(false) made before Start is
		// overwritten.
		this.SetDrawActive(true);
	}
	#endregion
	//----------------------------------------------------------------
	
	public enum LabelType
	{
		Coin, GachaPoint, GachaCollection, GachaCollection12, GachaStory, GachaPre, GachaPre5,
	}
}
