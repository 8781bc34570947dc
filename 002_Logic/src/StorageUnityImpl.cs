/*
 * Maps IStorageService one-to-one onto PlayerPrefs; values written with SetString are written to
 * disk by Save.
 */
using UnityEngine;

/// <summary>
/// Storage over the engine's PlayerPrefs.
/// </summary>
public class StorageUnityImpl : IStorageService
{
	public bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public void Save()
	{
		PlayerPrefs.Save();
	}
}
