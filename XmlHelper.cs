/*
 * Static helpers that turn objects into XML documents with XmlSerializer and turn XML strings back
 * into objects through a UTF-8 byte stream.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Text;

public class XmlHelper : MonoBehaviour
{

	//serializes a class into xml format
public static XmlDocument SerializeObject(System.Object pObject)
{
	var xmlDocument = new XmlDocument();
	// The serializer is built from the runtime type, so a derived object is written with its own
	// fields.
	var xmlSerializer = new XmlSerializer(pObject.GetType());
	using (var xmlStream = new StringWriter())
	{
		xmlSerializer.Serialize(xmlStream, pObject);
		xmlDocument.LoadXml(xmlStream.ToString());
	}
	return xmlDocument;
}

/// <summary>
/// The caller supplies a serializer matching the expected type and casts the returned object.
/// </summary>
public static System.Object DeserializeObject(string pXmlizedString, XmlSerializer xs)
{
	using (var memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString)))
	{
		var readerSettings = new XmlReaderSettings();
		// DTDs are refused and no resolver is set, so no external entities or documents are loaded
		// while reading.
		readerSettings.DtdProcessing = DtdProcessing.Prohibit;
		readerSettings.XmlResolver = null;
		using (var xmlReader = XmlReader.Create(new StreamReader(memoryStream, Encoding.UTF8), readerSettings))
		{
			return xs.Deserialize(xmlReader);
		}
	}
}

public static Byte[] StringToUTF8ByteArray(string pXmlString)
{
	UTF8Encoding encoding = new UTF8Encoding();
	Byte[] byteArray = encoding.GetBytes( pXmlString );
	return byteArray;
}
}
