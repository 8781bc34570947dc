using UnityEngine;

/// <summary>
/// This simple script makes it possible to create a drop-down list of all available localization languages.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();
		// Filled before the receiver is hooked up.
		UpdateList();

		// Route the popup list's selection to this component
		mList.eventReceiver = gameObject;
		// Must match the handler's method name below.
		mList.functionName = "OnLanguageSelection";
	}

	void UpdateList()
	{
		// Without Localization or its languages, the list is left unchanged.
		if (Localization.instance != null &&
			Localization.instance.languages != null)
		{
			// Clear the popup list
			mList.items.Clear();

			// Populate the list with all available languages
			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset asset = Localization.instance.languages[i];
				// Null entries are skipped, so list positions may not match the languages array.
				if (asset != null) mList.items.Add(asset.name);
			}

			// Highlight the current selection
			mList.selection = Localization.instance.currentLanguage;
		}
	}

	void OnLanguageSelection (string language)
	{
		if (Localization.instance != null)
		{
			Localization.instance.currentLanguage = language;
		}
	}
}
