// Stand-in for the app stores' billing service (iOS, Google Play, Amazon): not a store. It answers
// every purchase and restore as unpaid; only a test's own call to PayForTest makes it pay.
using System.Collections.Generic;

namespace Billing
{
	public static class AppStore
	{
		static bool pays;
		static readonly HashSet<string> paid = new HashSet<string>();

		// From now on the store pays, or not, with nothing bought before.
		public static void PayForTest(bool pay)
		{
			pays = pay;
			paid.Clear();
		}

		// Null when the product is paid for, else the store's error.
		public static string Purchase(string product)
		{
			if (!pays) return "No payment was made";
			paid.Add(product);
			return null;
		}

		// Whether the product was paid for earlier.
		public static bool Restore(string product) { return pays && paid.Contains(product); }
	}
}
