// Stand-in for Prime31's Google Play billing plugin: GoogleIAB (the calls to the store) and
// GooglePurchase (a purchase as the store reports it). Written for this project from its caller in src
// (csBuyCoin2.cs). There is no store here and it takes no payment: a purchase is refused as billing
// unavailable and the inventory is empty. Only a test may call DeliverNextPurchase, which lets the
// next purchase through as if it had been paid. The answers come through GoogleIABManager.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public string orderId;
		/// <summary>The purchase data as the store sends it (JSON).</summary>
		public string originalJson;
		/// <summary>The store's signature of originalJson, base64.</summary>
		public string signature;

		internal GooglePurchase(string sku, int orderNo)
		{
			productId = sku;
			orderId = "GPA.0000-0000-0000-" + orderNo.ToString("00000");
			originalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + sku + "\",\"purchaseTime\":"
				+ DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ",\"purchaseState\":0}";
			// No key here: a hash stands in for the signature.
			using (SHA256 sha = SHA256.Create())
				signature = Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(originalJson)));
		}
	}

	public static class GoogleIAB
	{
		/// <summary>Answers purchaseSucceededEvent or purchaseFailedEvent.</summary>
		public static void purchaseProduct(string sku)
		{
			GoogleIABManager.get().purchase(sku);
		}

		/// <summary>Answers consumePurchaseSucceededEvent, or consumePurchaseFailedEvent when not owned.</summary>
		public static void consumeProduct(string sku)
		{
			GoogleIABManager.get().consume(sku);
		}

		/// <summary>Answers queryInventorySucceededEvent with the owned purchases among skus.</summary>
		public static void queryInventory(string[] skus)
		{
			GoogleIABManager.get().query(skus);
		}

		/// <summary>For tests only: the next purchase is delivered as paid instead of refused.</summary>
		public static void DeliverNextPurchase()
		{
			GoogleIABManager.get().deliverNext = true;
		}
	}
}
