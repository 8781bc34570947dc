using UnityEngine;

/// <summary>
/// The shop: one buy button per in-app purchase entry, cloned from the template and named after
/// the entry's key.
/// </summary>
public class IAPMenuController : GUIStateBase
{
	public UIInputTrigger BackButton;
	public UIInputTrigger BuyButtonTemplate;

	void Awake()
	{
		transform.parent = CoreUIMgr.Instance.transform;

		BackButton.Clicked -= BackButton_Clicked;
		BackButton.Clicked += BackButton_Clicked;

		foreach (IapBalancingData data in IapBalancingDataProvider.GetBalancingDataList())
		{
			string productId = data.ITunesId;
			UIInputTrigger button = Instantiate(BuyButtonTemplate) as UIInputTrigger;
			button.transform.parent = BuyButtonTemplate.transform.parent;
			button.gameObject.name = productId.Substring(productId.LastIndexOf('.') + 1);
			button.Clicked += () => PurchaseSystemManager.PurchaseItem(productId);
		}
		Destroy(BuyButtonTemplate.gameObject);
	}

	private void BackButton_Clicked()
	{
		CoreUIMgr.Instance.EnterState("Menu_Extras");
	}

	private void OnDestroy()
	{
		BackButton.Clicked -= BackButton_Clicked;
	}
}
