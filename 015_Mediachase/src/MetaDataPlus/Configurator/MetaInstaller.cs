using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Mediachase.MetaDataPlus.Configurator
{
	/// <summary>
	/// Restores meta classes and meta fields from their XML description: a root element holding
	/// <c>MetaClass</c> elements (Namespace, Name, FriendlyName, Description, TableName, ParentClass,
	/// IsSystem, IsAbstract) and <c>MetaField</c> elements (Namespace, Name, FriendlyName, Description,
	/// DataType, Length, AllowNulls, MultiLanguageValue, AllowSearch, IsEncrypted, and one Owner per meta
	/// class the field belongs to). What already exists is kept; only what is missing is created.
	/// </summary>
	public class MetaInstaller
	{
		/// <summary>
		/// Reports each step of a restore.
		/// </summary>
		public event MetaDataPlusImportExportProgressMessageHandler ImportExportProgressMessage;

		/// <summary>
		/// Creates the meta classes and meta fields of the description that the context does not have yet,
		/// and adds each field to the classes that own it.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="xml">The XML description.</param>
		public void Restore(MetaDataContext context, string xml)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}
			if (string.IsNullOrWhiteSpace(xml))
			{
				return;
			}

			// A fragment (the inner XML of an import file) may hold several top-level elements.
			var root = XElement.Parse("<MetaDataPlusBackup>" + xml + "</MetaDataPlusBackup>");

			foreach (var element in root.Descendants("MetaClass").Where(e => e.Element("Name") != null))
			{
				var name = Text(element, "Name");
				if (MetaClass.Load(context, name) != null)
				{
					OnMessage("Meta class '{0}' exists.", name);
					continue;
				}

				var parent = Text(element, "ParentClass");
				var parentClass = string.IsNullOrEmpty(parent) ? null : MetaClass.Load(context, parent);
				var type = Flag(element, "IsSystem") ? MetaClassType.System : Flag(element, "IsAbstract") ? MetaClassType.Abstract : MetaClassType.User;
				MetaDataPlusDatabase.CreateMetaClass(context, Text(element, "Namespace"), name, Text(element, "FriendlyName") ?? name,
					Text(element, "TableName"), Text(element, "Description"), parentClass?.Id ?? 0, type);
				OnMessage("Meta class '{0}' created.", name);
			}

			foreach (var element in root.Descendants("MetaField").Where(e => e.Element("Name") != null))
			{
				var name = Text(element, "Name");
				var field = MetaField.Load(context, name);
				int fieldId;
				if (field != null)
				{
					fieldId = field.Id;
				}
				else
				{
					var dataType = (MetaDataType)Enum.Parse(typeof(MetaDataType), Text(element, "DataType") ?? nameof(MetaDataType.ShortString), true);
					fieldId = MetaDataPlusDatabase.CreateMetaField(context, Text(element, "Namespace"), name, Text(element, "FriendlyName") ?? name,
						Text(element, "Description"), dataType, int.Parse(Text(element, "Length") ?? "0", CultureInfo.InvariantCulture),
						Flag(element, "AllowNulls"), Flag(element, "MultiLanguageValue"), Flag(element, "AllowSearch"), Flag(element, "IsEncrypted"));
					OnMessage("Meta field '{0}' created.", name);
				}

				foreach (var owner in element.Elements("Owner").Select(e => e.Value))
				{
					var metaClass = MetaClass.Load(context, owner);
					if (metaClass == null || metaClass.MetaFields.Any(f => f.Id == fieldId))
					{
						continue;
					}
					MetaDataPlusDatabase.AddMetaFieldToMetaClass(context, metaClass.Id, fieldId, metaClass.MetaFields.Count);
					OnMessage("Meta field '{0}' added to '{1}'.", name, owner);
				}
			}
		}

		private void OnMessage(string format, params object[] args)
		{
			ImportExportProgressMessage?.Invoke(this, string.Format(CultureInfo.InvariantCulture, format, args));
		}

		private static string Text(XElement element, string name)
		{
			var child = element.Element(name);
			return child == null || child.Value.Length == 0 ? null : child.Value;
		}

		private static bool Flag(XElement element, string name)
		{
			var text = Text(element, name);
			return text != null && (text == "1" || bool.TryParse(text, out var value) && value);
		}
	}
}
