using System;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Turns the save lists (List of PropItemData, List of HumanSaveData) into XML text and back.
/// </summary>
public static class XMLSerializer
{
	public static string SerializeObject(object obj)
	{
		XmlSerializer serializer = new XmlSerializer(obj.GetType());
		StringWriter writer = new StringWriter();
		serializer.Serialize(writer, obj);
		return writer.ToString();
	}

	/// <summary>
	/// Returns null when the text is not XML of that type, so the loaders skip a broken file.
	/// </summary>
	public static object DeserializeObject(string xml, Type type)
	{
		XmlSerializer serializer = new XmlSerializer(type);
		try {
			return serializer.Deserialize(new StringReader(xml));
		}
		catch (InvalidOperationException) {
			return null;
		}
	}
}
