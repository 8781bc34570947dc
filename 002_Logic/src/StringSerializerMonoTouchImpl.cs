/*
 * Round-trips objects through XML text with a DataContractSerializer for type T; ProfileMgr stores
 * the result under its profile key.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

/// <summary>
/// Serializes [DataContract] objects to XML strings with the DataContract serializer.
/// </summary>
public class StringSerializerMonoTouchImpl : IStringSerializer
{
	public string Serialize<T>(T obj)
	{
		using (StringWriter writer = new StringWriter())
		{
			using (XmlWriter xml = XmlWriter.Create(writer))
			{
				new DataContractSerializer(typeof(T)).WriteObject(xml, obj);
			}
			// The XmlWriter is disposed first, so its buffered output reaches the StringWriter
			// before ToString reads it.
			return writer.ToString();
		}
	}

	public T Deserialize<T>(string data)
	{
		using (XmlReader xml = XmlReader.Create(new StringReader(data)))
		{
			return (T)new DataContractSerializer(typeof(T)).ReadObject(xml);
		}
	}
}
