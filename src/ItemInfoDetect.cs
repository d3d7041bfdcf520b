/*
 * Extends ItemInfo with a rupe count whose setter clamps negatives to zero and which clearData
 * resets.
 */
using UnityEngine;


public class ItemInfoDetect : ItemInfo
{
	
	[SerializeField]
	private int _rupe = 0;
	public int Rupe {
		get { return _rupe; }
		set {
			_rupe = value;
			if (_rupe < 0) {
				_rupe = 0;
			}
		}
	}
	
	public override void clearData()
	{
		base.clearData();
		this._rupe = 0;
	}
}
