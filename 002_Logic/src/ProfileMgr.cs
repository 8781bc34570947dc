using System;
using UnityEngine;

/// <summary>
/// Keeps one profile of type T: loaded from and saved to the player prefs storage as a serialized
/// string under the type's name.
/// </summary>
public class ProfileMgr<T> where T : class
{
	private static ProfileMgr<T> m_instance;

	private readonly string m_key = "Profile_" + typeof(T).Name;

	public T CurrentProfile { get; private set; }

	public static ProfileMgr<T> GetProfileMgr()
	{
		if (m_instance == null)
		{
			m_instance = new ProfileMgr<T>();
		}
		return m_instance;
	}

	/// <summary>
	/// False when no profile is stored or the stored one cannot be read.
	/// </summary>
	public bool LoadCurrentProfile()
	{
		IStorageService storage = DIContainer.GetPlayerPrefsService();
		if (!storage.HasKey(m_key))
		{
			return false;
		}

		try
		{
			CurrentProfile = DIContainer.GetStringSerializer().Deserialize<T>(storage.GetString(m_key));
		}
		catch (Exception e)
		{
			Debug.LogError("Could not load profile: " + e.Message);
			return false;
		}
		return CurrentProfile != null;
	}

	public void SaveProfile(T profile)
	{
		CurrentProfile = profile;
		SaveCurrentProfile();
	}

	public void SaveCurrentProfile()
	{
		IStorageService storage = DIContainer.GetPlayerPrefsService();
		storage.SetString(m_key, DIContainer.GetStringSerializer().Serialize(CurrentProfile));
		storage.Save();
	}
}
