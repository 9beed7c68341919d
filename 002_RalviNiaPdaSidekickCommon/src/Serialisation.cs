using System;
using System.IO;
using System.Xml.Serialization;

namespace RalviNia.Pda.Sidekick.Common
{
	/// <summary>
	/// Converts objects to and from XML.
	/// </summary>
	public static class Serialisation
	{
		/// <summary>
		/// Reads an object from XML.
		/// </summary>
		/// <returns>The object, or null when the XML does not hold one of type T</returns>
		public static T Deserialize<T>(string xml)
		{
			// Any failure, including null or malformed XML, yields default(T). That is null for
			// reference types, but for value types it is a real-looking value.
			try
			{
				using (var reader = new StringReader(xml))
				{
					return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
				}
			}
			catch (Exception)
			{
				return default(T);
			}
		}

		/// <summary>
		/// Writes an object as XML.
		/// </summary>
		public static string Serialise<T>(T data)
		{
			// A StringWriter reports UTF-16, so the XML declaration says utf-16.
			using (var writer = new StringWriter())
			{
				new XmlSerializer(typeof(T)).Serialize(writer, data);
				return writer.ToString();
			}
		}
	}
}
