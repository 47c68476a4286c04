// Stand-in for Prime31's cross-platform IAP types: the purchase outcome and a store product as the game lists it.
namespace Prime31
{
	public static class IAP
	{
		public enum PurchaseStatus { Success, Cancel, Failed }
	}

	public class IAPProduct
	{
		public string productId;
		public string title;
		public string description;
		/// <summary>Price as the store formats it, e.g. "¥120".</summary>
		public string price;
		public long priceAmountMicros;
		public string currencyCode;

		public IAPProduct(string productId, string title)
		{
			this.productId = productId;
			this.title = title;
		}

		public IAPProduct(GoogleSkuInfo sku) : this(sku.productId, sku.title)
		{
			description = sku.description;
			price = sku.price;
			priceAmountMicros = sku.priceAmountMicros;
			currencyCode = sku.priceCurrencyCode;
		}
	}
}
