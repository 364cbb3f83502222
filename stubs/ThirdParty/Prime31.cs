// Stand-in for Prime31's in-app purchase plug-in (Prime31.IAP, Utils): there is no store here, so
// billing answers unpaid: a purchase calls back false with an error, a restore finds nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public class IAPProduct
	{
		public string productId;
		public override string ToString() { return "IAPProduct: " + productId; }
	}

	public static class IAP
	{
		/// <summary>Only the tests may set this (the stubs let only them see it).</summary>
		internal static bool sPaid;

		public static void init(string androidPublicKey) { Debug.Log("[billing] init"); }

		/// <summary>The list holds a product for each id asked for.</summary>
		public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
		{
			completionHandler(iosProductIdentifiers.Concat(androidSkus).Distinct().Select(id => new IAPProduct { productId = id }).ToList());
		}

		public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			Debug.Log("[billing] purchase " + productId);
			if (sPaid) completionHandler(true, null);
			else completionHandler(false, "no billing service: unpaid");
		}

		/// <summary>Nothing was bought, so nothing is restored and the handler is not called.</summary>
		public static void restoreCompletedTransactions(Action<string> completionHandler)
		{
			Debug.Log("[billing] restore: nothing to restore");
		}
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			if (obj is IEnumerable items && !(obj is string)) foreach (object item in items) Debug.Log(item);
			else Debug.Log(obj);
		}
	}
}
