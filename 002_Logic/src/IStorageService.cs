/// <summary>
/// Key-value storage that outlives the process.
/// </summary>
public interface IStorageService
{
	bool HasKey(string key);

	string GetString(string key);

	void SetString(string key, string value);

	void Save();
}
