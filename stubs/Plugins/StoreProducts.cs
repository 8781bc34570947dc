// Stand-in for the store plug-ins' product and purchase records: plain data as the stores hand it over.
public class StoreKitProduct
{
	public string productIdentifier;
	public string title;
	public string description;
	public string price;
	public string formattedPrice;
	public string currencyCode;

	public override string ToString()
	{
		return productIdentifier + ": " + title + ", " + formattedPrice + " " + currencyCode;
	}
}

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string description;
	public string price;
	public string priceCurrencyCode;

	public override string ToString()
	{
		return productId + ": " + title + ", " + price + " " + priceCurrencyCode;
	}
}

public class GooglePurchase
{
	public string productId;
	public string orderId;
	public string purchaseToken;
}
