// Stand-in for the app store's billing service (in-app purchases): every purchase is answered unpaid.
namespace Billing
{
	public enum PurchaseResult { Unpaid, Paid }

	public static class AppStoreBilling
	{
		/// <summary>Only a test sets this, to have the store answer paid.</summary>
		public static bool TestAnswersPaid { get; set; }

		/// <summary>The product of the last purchase request.</summary>
		public static string LastRequestedProduct { get; private set; }

		public static PurchaseResult RequestPurchase(string productId)
		{
			LastRequestedProduct = productId;
			return TestAnswersPaid ? PurchaseResult.Paid : PurchaseResult.Unpaid;
		}
	}
}
