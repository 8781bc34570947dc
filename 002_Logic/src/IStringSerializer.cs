/// <summary>
/// Turns an object into a string and back.
/// </summary>
public interface IStringSerializer
{
	string Serialize<T>(T obj);

	T Deserialize<T>(string data);
}
