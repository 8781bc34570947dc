using UnityEngine;

/// <summary>
/// The options: help, restoring bought items, and the language list.
/// </summary>
public class OptionsMenuController : GUIStateBase
{
	public UIInputTrigger HelpButton;
	public UIInputTrigger RestorePurchasesButton;
	public UIInputTrigger BackButton;

	void Awake()
	{
		transform.parent = CoreUIMgr.Instance.transform;

		HelpButton.Clicked -= HelpButton_Clicked;
		HelpButton.Clicked += HelpButton_Clicked;

		RestorePurchasesButton.Clicked -= RestorePurchasesButton_Clicked;
		RestorePurchasesButton.Clicked += RestorePurchasesButton_Clicked;

		BackButton.Clicked -= BackButton_Clicked;
		BackButton.Clicked += BackButton_Clicked;
	}

	private void HelpButton_Clicked()
	{
		CoreUIMgr.Instance.enteredHelpViaOptions = true;
		CoreUIMgr.Instance.enteredHelpViaHelp = false;
		CoreUIMgr.Instance.EnterState("Menu_Help");
	}

	private void RestorePurchasesButton_Clicked()
	{
		PurchaseSystemManager.RestoreIAP();
	}

	private void BackButton_Clicked()
	{
		CoreUIMgr.Instance.EnterState("Menu_Main");
	}

	private void OnDestroy()
	{
		HelpButton.Clicked -= HelpButton_Clicked;
		RestorePurchasesButton.Clicked -= RestorePurchasesButton_Clicked;
		BackButton.Clicked -= BackButton_Clicked;
	}
}
