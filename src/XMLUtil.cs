/*
 * XML helpers built on XmlSerializer: Deserialize reads text into an object of the same type as a
 * sample, Serialize writes tab-indented XML, and GetTypes enumerates all loaded types.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

public static class XMLUtil
{
	public static object Deserialize (string data, object xmlObject)
	{
		// An empty string, or one with no '<', runs out of characters and throws.
		while (data [0] != '<') //we remove all the characters before the xml tag  
			data = data.Substring (1);

		TextReader reader = new StringReader (data);
		// xmlObject only supplies the target type; its contents are not read.
		XmlSerializer b = new XmlSerializer (xmlObject.GetType ());

		XmlReaderSettings readerSettings = new XmlReaderSettings ();
		// DTDs are refused and no external resources are resolved while parsing.
		readerSettings.DtdProcessing = DtdProcessing.Prohibit;
		readerSettings.XmlResolver = null;

		using (XmlReader xmlReader = XmlReader.Create (reader, readerSettings)) {
			return b.Deserialize (xmlReader);
		}
	}

	public static string Serialize (object xmlObject)
	{
		XmlWriterSettings settings = new XmlWriterSettings ();
		settings.IndentChars = "\t";
		settings.Indent = true;
		XmlAttributeOverrides xao = new XmlAttributeOverrides ();

		using (var writer = new StringWriter ()) {
			using (XmlWriter xmlWriter = XmlWriter.Create (writer, settings)) {
				XmlSerializer b = new XmlSerializer (xmlObject.GetType (), xao);

				b.Serialize (xmlWriter, xmlObject);
				return writer.ToString ();
			}
		}
	}

	public static IEnumerable<Type> GetTypes (){
		// Types are yielded lazily, one assembly at a time, as the caller iterates.
		foreach(var assebly in System.AppDomain.CurrentDomain.GetAssemblies())
			foreach(var type in assebly.GetTypes())
				yield return type;
	}
}
