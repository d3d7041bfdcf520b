// Stand-in for Prime31's GoogleIABManager, the object that receives the store's answers and raises
// them as events. Written for this project from its caller in src (csBuyCoin2.cs). It keeps what the
// store would: the purchases owned and not yet consumed. Each answer is raised on the next frame, as
// the device's answers come after the call. See GoogleIAB.cs: it answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GoogleIABManager : MonoBehaviour
	{
		/// <summary>Google Play's response code when billing is not available.</summary>
		private const int kBILLING_UNAVAILABLE = 3;

		public static event Action<GooglePurchase> purchaseSucceededEvent;
		/// <summary>The error message and the store's response code.</summary>
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;
		public static event Action<List<GooglePurchase>> queryInventorySucceededEvent;

		private static GoogleIABManager _instance;

		internal bool deliverNext;
		private int _orderNo;
		private readonly List<GooglePurchase> _owned = new List<GooglePurchase>();
		private readonly List<Action> _answers = new List<Action>();

		internal static GoogleIABManager get()
		{
			if (_instance == null) {
				GameObject go = new GameObject("GoogleIABManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<GoogleIABManager>();
			}
			return _instance;
		}

		void Update()
		{
			Action[] answers = _answers.ToArray();
			_answers.Clear();
			foreach (Action answer in answers)
				answer();
		}

		internal void purchase(string sku)
		{
			if (!deliverNext) {
				_answers.Add(() => { if (purchaseFailedEvent != null) purchaseFailedEvent("Billing unavailable", kBILLING_UNAVAILABLE); });
				return;
			}
			deliverNext = false;
			GooglePurchase purchase = new GooglePurchase(sku, ++_orderNo);
			_owned.Add(purchase);
			_answers.Add(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); });
		}

		internal void consume(string sku)
		{
			GooglePurchase purchase = _owned.Find(p => p.productId == sku);
			if (purchase == null) {
				_answers.Add(() => { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent("Item not owned: " + sku); });
				return;
			}
			_owned.Remove(purchase);
			_answers.Add(() => { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); });
		}

		internal void query(string[] skus)
		{
			List<GooglePurchase> owned = _owned.FindAll(p => Array.IndexOf(skus, p.productId) >= 0);
			_answers.Add(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(owned); });
		}
	}
}
