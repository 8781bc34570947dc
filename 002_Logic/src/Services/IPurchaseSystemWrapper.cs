/// <summary>
/// The store's billing, called by PurchaseSystemManager.
/// </summary>
public interface IPurchaseSystemWrapper
{
	void _Initialize(string publicAppKey);

	bool _PurchaseItem(string itemName, int quantity);

	void _RestoreIAP();

	void _ReloadProductList();
}
