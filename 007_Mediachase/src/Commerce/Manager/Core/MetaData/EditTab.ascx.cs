using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Storage;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Core.MetaData
{
	/// <summary>
	/// The meta-data tab of the edit dialogs: an editor (the controls of Core/MetaData) for each user meta field of
	/// the meta class, once for each language when the field holds a value per language, else once under the first
	/// language. The editors show the field values of the meta object of their language (LoadContext) or, with none,
	/// the extended properties of Item, and write what the user entered into the meta object that SaveChanges is given.
	/// </summary>
	public class EditTab : CoreBaseUserControl, IAdminTabControl, IAdminContextControl
	{
		/// <summary>
		/// The key, followed by a language, under which SaveChanges finds the meta object to write that language's values into.
		/// </summary>
		public readonly string _MetaObjectContextKey = "MetaObjectContext";

		private const string _MetaObjectsContextKey = "MetaObjectsContext";
		private const string _MetaObjectSerializedKey = "MetaObjectSerialized";

		private Dictionary<string, MetaObject> _metaObjects;
		private string[] _languages;

		/// <summary>
		/// Gets or sets the id of the edited object.
		/// </summary>
		public int ObjectId { get; set; }

		/// <summary>
		/// Gets or sets the id of the meta class whose fields are edited.
		/// </summary>
		public int MetaClassId { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the object is being created rather than edited.
		/// </summary>
		public bool IsCreate { get; set; }

		/// <summary>
		/// Gets or sets the line item whose extended properties the editors show when no meta object is loaded.
		/// </summary>
		public ILineItem Item { get; set; }

		/// <summary>
		/// Gets or sets the languages edited; until set, the enabled languages of the site.
		/// </summary>
		public string[] Languages
		{
			get
			{
				if (_languages == null)
					_languages = ServiceLocator.Current.GetInstance<ILanguageBranchRepository>().ListEnabled().Select(b => b.Culture.Name).ToArray();
				return _languages;
			}
			set { _languages = value; }
		}

		/// <summary>
		/// The editors of the tab, one for each field and language.
		/// </summary>
		protected IEnumerable<IMetaControl> MetaControls
		{
			get { return Controls.OfType<IMetaControl>(); }
		}

		/// <summary>
		/// Loads the meta objects by language that the editors show, from the context's "MetaObjectsContext".
		/// </summary>
		public void LoadContext(IDictionary context)
		{
			if (context.Contains(_MetaObjectsContextKey))
				_metaObjects = (Dictionary<string, MetaObject>)context[_MetaObjectsContextKey];
		}

		/// <summary>
		/// Loads the order group that the editors show, by language.
		/// </summary>
		public void LoadOrderGroupContext(Dictionary<string, MetaObject> metaObjects)
		{
			_metaObjects = metaObjects;
		}

		/// <summary>
		/// Makes the editors of the meta class's user fields and binds them.
		/// </summary>
		public override void DataBind()
		{
			Controls.Clear();
			MetaClass metaClass = MetaClass.Load(MDContext, MetaClassId);
			if (metaClass != null)
			{
				foreach (MetaField field in metaClass.GetUserMetaFields())
				{
					string path = GetControlPath(field.DataType);
					if (path == null)
						continue;

					foreach (string language in field.MultiLanguageValue ? Languages : Languages.Take(1))
					{
						Control control = Page.LoadControl(path);
						control.ID = field.Name + "_" + language.Replace('-', '_');
						IMetaControl editor = (IMetaControl)control;
						editor.MetaField = field;
						editor.LanguageCode = language;
						MetaObject metaObject = null;
						if (_metaObjects != null)
							_metaObjects.TryGetValue(language, out metaObject);
						editor.MetaObject = metaObject;
						if (control is MetaControls.ExtendedPropertyControlBase)
							((MetaControls.ExtendedPropertyControlBase)control).ExtendedItem = Item;
						((BaseUserControl)control).MDContext = MDContext;
						Controls.Add(control);
					}
				}
			}

			base.DataBind();
		}

		/// <summary>
		/// Writes the editors' values into the meta object the context holds for their language (under
		/// _MetaObjectContextKey and the language); the values of a language with no meta object there go into the
		/// context's "MetaObjectSerialized".
		/// </summary>
		public void SaveChanges(IDictionary context)
		{
			MetaObjectSerialized serialized = null;
			foreach (IMetaControl editor in MetaControls)
			{
				MetaObject metaObject = context[_MetaObjectContextKey + editor.LanguageCode] as MetaObject;
				if (metaObject != null)
				{
					editor.MetaObject = metaObject;
					editor.Update();
				}
				else
				{
					if (serialized == null)
						serialized = new MetaObjectSerialized();
					serialized.GetValues(editor.LanguageCode)[editor.MetaField.Name] = GetValue(editor);
				}
			}

			if (serialized != null)
				context[_MetaObjectSerializedKey] = serialized;
		}

		/// <summary>
		/// Writes the values of every language's editors into the meta object.
		/// </summary>
		public void SaveChanges(MetaObject metaObject)
		{
			foreach (IMetaControl editor in MetaControls)
			{
				editor.MetaObject = metaObject;
				editor.Update();
			}
		}

		/// <summary>
		/// Writes the editors' values into the extended properties of the line item.
		/// </summary>
		public void SaveExtendedProperties(ILineItem lineItem)
		{
			foreach (IMetaControl editor in MetaControls)
			{
				lineItem.Properties[editor.MetaField.Name] = GetValue(editor);
			}
		}

		/// <summary>
		/// Gets the value the user entered in the editor: the editor writes it into an unsaved meta object.
		/// </summary>
		private object GetValue(IMetaControl editor)
		{
			MetaObject target = new MetaObject(null, ObjectId);
			editor.MetaObject = target;
			editor.Update();
			return target.MetaFieldChanges.ContainsKey(editor.MetaField.Name) ? target.MetaFieldChanges[editor.MetaField.Name] : null;
		}

		/// <summary>
		/// Gets the editor control of a meta field type, or null for a type that has none.
		/// </summary>
		private static string GetControlPath(MetaDataType type)
		{
			switch (type)
			{
				case MetaDataType.ShortString:
				case MetaDataType.NVarChar:
				case MetaDataType.VarChar:
				case MetaDataType.NChar:
				case MetaDataType.Char:
					return "~/Core/MetaData/Controls/ShortStringControl.ascx";
				case MetaDataType.LongString:
				case MetaDataType.NText:
				case MetaDataType.Text:
					return "~/Core/MetaData/Controls/LongStringControl.ascx";
				case MetaDataType.Email:
					return "~/Core/MetaData/Controls/EmailControl.ascx";
				case MetaDataType.URL:
					return "~/Core/MetaData/Controls/URLControl.ascx";
				case MetaDataType.DateTime:
				case MetaDataType.Date:
				case MetaDataType.SmallDateTime:
					return "~/Core/MetaData/Controls/DateTimePickerMetaControl.ascx";
				case MetaDataType.Decimal:
				case MetaDataType.Float:
				case MetaDataType.Real:
				case MetaDataType.Numeric:
					return "~/Core/MetaData/MetaControls/DecimalControl.ascx";
				case MetaDataType.Int:
				case MetaDataType.Integer:
				case MetaDataType.BigInt:
				case MetaDataType.SmallInt:
				case MetaDataType.TinyInt:
					return "~/Core/MetaData/MetaControls/IntegerControl.ascx";
				case MetaDataType.Money:
				case MetaDataType.SmallMoney:
					return "~/Core/MetaData/MetaControls/MoneyControl.ascx";
				case MetaDataType.LongHtmlString:
					return "~/Core/MetaData/MetaControls/LongHtmlStringControl.ascx";
				default:
					return null;
			}
		}
	}
}
