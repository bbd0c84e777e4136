/*
 * In-app purchases of gem packs through the store (Billing). The result of a purchase goes to
 * onTransactionCompleted: no error and the SKU when paid, else an error.
 */
namespace IxnoVex
{
	public class IapController
	{
		private static IapController _instance;
		public static IapController instance
		{
			get
			{
				if (_instance == null)
					_instance = new IapController();
				return _instance;
			}
		}

		public IxnoVexCallBack onTransactionCompleted;

		/// <summary>
		/// The store's price text of a SKU, empty while the store has none.
		/// </summary>
		public string getPriceString(string sku)
		{
			return Billing.GetPrice(sku) ?? string.Empty;
		}

		public void buy(string sku)
		{
			Billing.Purchase(sku, delegate(bool paid)
			{
				if (onTransactionCompleted != null)
					onTransactionCompleted(paid ? null : "Purchase failed", sku);
			});
		}
	}
}
