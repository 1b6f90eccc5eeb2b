// Stand-in for the app-store billing service: it owns nothing, so a restore finds no purchase. Only a test's own
// call may give it a product.
using System.Collections.Generic;

public static class AppStoreBilling
{
	// test only: the products the player owns
	public static readonly List<string> ownedProductIdsForTest = new List<string>();

	public static void RestorePurchases(System.Action<string[]> done) { done(ownedProductIdsForTest.ToArray()); }
}
