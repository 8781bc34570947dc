// Stand-in for the UI kit's Localization: the list of language text assets and the chosen language, remembered in PlayerPrefs.
using UnityEngine;

public class Localization : MonoBehaviour
{
	const string PrefsKey = "Language";

	static Localization mInstance;

	// The live Localization component, or null when there is none.
	public static Localization instance
	{
		get { return mInstance; }
	}

	// Used when no language was chosen and none is remembered; else the first language.
	public string startingLanguage;
	public TextAsset[] languages;

	string mLanguage;

	void Awake()
	{
		if (mInstance != null && mInstance != this)
		{
			Debug.LogWarning("Localization: there is one already; the one on " + name + " is removed");
			Destroy(this);
			return;
		}
		mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this) mInstance = null;
	}

	// The chosen language's name. Setting a name among languages chooses that language and remembers
	// it; any other name is ignored.
	public string currentLanguage
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage))
			{
				TextAsset asset = Find(PlayerPrefs.GetString(PrefsKey, "")) ?? Find(startingLanguage);
				if (asset == null && languages != null)
				{
					foreach (TextAsset a in languages)
					{
						if (a != null)
						{
							asset = a;
							break;
						}
					}
				}
				if (asset != null) mLanguage = asset.name;
			}
			return mLanguage;
		}
		set
		{
			TextAsset asset = Find(value);
			if (asset == null) return;
			mLanguage = asset.name;
			PlayerPrefs.SetString(PrefsKey, mLanguage);
			PlayerPrefs.Save();
		}
	}

	TextAsset Find(string language)
	{
		if (string.IsNullOrEmpty(language) || languages == null) return null;
		foreach (TextAsset asset in languages)
		{
			if (asset != null && asset.name == language) return asset;
		}
		return null;
	}
}
