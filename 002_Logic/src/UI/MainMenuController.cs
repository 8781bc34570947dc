using UnityEngine;

/// <summary>
/// The main menu: Play leads to the seeds and level selection, Options to the options.
/// </summary>
public class MainMenuController : GUIStateBase
{
	public UIInputTrigger PlayButton;
	public UIInputTrigger OptionsButton;

	void Awake()
	{
		transform.parent = CoreUIMgr.Instance.transform;

		PlayButton.Clicked -= PlayButton_Clicked;
		PlayButton.Clicked += PlayButton_Clicked;

		OptionsButton.Clicked -= OptionsButton_Clicked;
		OptionsButton.Clicked += OptionsButton_Clicked;
	}

	private void PlayButton_Clicked()
	{
		CoreUIMgr.Instance.EnterState("Menu_Extras");
	}

	private void OptionsButton_Clicked()
	{
		CoreUIMgr.Instance.EnterState("Menu_Options");
	}

	private void OnDestroy()
	{
		PlayButton.Clicked -= PlayButton_Clicked;
		OptionsButton.Clicked -= OptionsButton_Clicked;
	}
}
