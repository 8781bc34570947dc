/// <summary>
/// What was bought: the product, its receipt and the quantity.
/// </summary>
public class PurchaseArgs
{
	public PurchaseArgs(string itemName, string receipt, int quantity)
	{
		ItemName = itemName;
		Receipt = receipt;
		Quantity = quantity;
	}

	public string ItemName { get; private set; }

	public string Receipt { get; private set; }

	public int Quantity { get; private set; }
}
