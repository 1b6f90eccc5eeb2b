// Stand-in for the app-store billing service: it owns nothing, so a restore finds no purchase. Only a test's own
// call may give it a product.
using System.Collections.Generic;

public static class AppStoreBilling
{
	private static readonly List<string> mOwnedProductIds = new List<string>();

	// test only: the player owns this product
	public static void GiveProductForTest(string productId) { mOwnedProductIds.Add(productId); }

	public static void RestorePurchases(System.Action<string[]> done) { done(mOwnedProductIds.ToArray()); }
}
