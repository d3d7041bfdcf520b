/*
 * Runs a Start coroutine that plays the count-up from _ticket to the current StardustTicket count.
 * It then polls every 0.2 seconds and replays from the last value on each change. If no
 * csLabelCountupEffect is found on the object or its children, it does nothing.
 */
using UnityEngine;
using System.Collections;

public class csStardustTicketLabelCount : MonoBehaviour {

	[SerializeField]
	private csLabelCountupEffect _countupEffect;
	public int _ticket;

	// Use this for initialization
	IEnumerator Start () {
		if (_countupEffect == null) {
			_countupEffect = gameObject.GetComponentInChildren<csLabelCountupEffect>();
		}

		if (_countupEffect != null) {

			// 初期値
			int initTicket = C.GM().GameInfo.getItemInfo<ItemInfoThief>().StardustTicket;
			_countupEffect.Play ((float)_ticket, (float)initTicket);
			_ticket = initTicket;

			while (true) {
				int ticket = C.GM().GameInfo.getItemInfo<ItemInfoThief>().StardustTicket;
				if (_ticket != ticket) {
					_countupEffect.Play ((float)_ticket, (float)ticket);
					_ticket = ticket;
				}

				yield return new WaitForSeconds(0.2f);
			}
		}
	}
}
