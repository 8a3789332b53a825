using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.Data
{
	/// <summary>
	/// Turns objects into XML strings and files and back with <see cref="XmlSerializer"/>.
	/// </summary>
	public static class McXmlSerializer
	{
		#region GetString
		/// <summary>
		/// Serializes the object by its runtime type; null gives null.
		/// </summary>
		public static string GetString(object value)
		{
			if (value == null)
				return null;
			return GetString(new XmlSerializer(value.GetType()), value);
		}

		/// <summary>
		/// Serializes the object as <typeparamref name="T"/>; null gives null.
		/// </summary>
		public static string GetString<T>(T value)
		{
			if (value == null)
				return null;
			return GetString(new XmlSerializer(typeof(T)), value);
		}

		/// <summary>
		/// Serializes the object with a serializer of type <typeparamref name="TSerializer"/>.
		/// </summary>
		public static string GetString<TSerializer, T>(T value) where TSerializer : XmlSerializer, new()
		{
			if (value == null)
				return null;
			return GetString(new TSerializer(), value);
		}

		private static string GetString(XmlSerializer serializer, object value)
		{
			StringBuilder sb = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(sb, settings))
			{
				serializer.Serialize(writer, value);
			}
			return sb.ToString();
		}
		#endregion

		#region GetObject
		/// <summary>
		/// Deserializes an object of <typeparamref name="T"/>; a null or empty string gives the
		/// default value.
		/// </summary>
		public static T GetObject<T>(string xml)
		{
			if (string.IsNullOrEmpty(xml))
				return default(T);
			return (T)GetObject(new XmlSerializer(typeof(T)), xml);
		}

		/// <summary>
		/// Deserializes an object of <typeparamref name="T"/> with a serializer of type
		/// <typeparamref name="TSerializer"/>.
		/// </summary>
		public static T GetObject<TSerializer, T>(string xml) where TSerializer : XmlSerializer, new()
		{
			if (string.IsNullOrEmpty(xml))
				return default(T);
			return (T)GetObject(new TSerializer(), xml);
		}

		/// <summary>
		/// Deserializes an object of the named type.
		/// </summary>
		public static object GetObject(string typeName, string xml)
		{
			if (string.IsNullOrEmpty(xml))
				return null;
			return GetObject(new XmlSerializer(AssemblyUtil.LoadType(typeName)), xml);
		}

		private static object GetObject(XmlSerializer serializer, string xml)
		{
			using (StringReader reader = new StringReader(xml))
			{
				return serializer.Deserialize(reader);
			}
		}
		#endregion

		#region Files
		/// <summary>
		/// Deserializes an object of <typeparamref name="T"/> from the file.
		/// </summary>
		public static T GetObjectFromFile<T>(string path)
		{
			using (FileStream stream = File.OpenRead(path))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
			}
		}

		/// <summary>
		/// Serializes the object as <typeparamref name="T"/> into the file, replacing it.
		/// </summary>
		public static void SaveObjectToFile<T>(string path, T value)
		{
			using (FileStream stream = File.Create(path))
			{
				new XmlSerializer(typeof(T)).Serialize(stream, value);
			}
		}
		#endregion
	}
}
