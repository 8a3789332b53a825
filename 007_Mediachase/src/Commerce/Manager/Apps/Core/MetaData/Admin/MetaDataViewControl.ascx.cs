/*
 * Shows the user meta fields of a MetaObject as a read-only list. DataBind first calls BindFields,
 * which builds a DataTable with one row per user field: its name, friendly name, language code and
 * a display string formatted by the field's data type. BindFields then binds that table to
 * FieldList. As each data item is created during that binding, the ItemCreated handler passes its
 * row to BindValue, which fills the item's phValue placeholder with a label, file link or image.
 * PreRender then applies TableCssClass to the list's mainTable layout table.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mediachase.FileUploader.Web.Util;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Web.Console.BaseClasses;
using System.Globalization;

namespace Mediachase.Commerce.Manager.Apps.Core.MetaData.Admin
{
    public class MetaDataViewControl : CoreBaseUserControl
	{
		const string _MetaFieldNameColumnKey = "MetaFieldName";
		const string _MetaFieldFriendlyNameColumnKey = "MetaFieldFriendlyName";
		const string _LanguageCodeColumnKey = "LanguageCode";
		const string _ValueColumnKey = "Value";
		const string _ImageColumnKey = "Image";
		const string _FileColumnKey = "File";
		const string _ValuePlaceHolderName = "phValue";
		const string _LayoutTableName = "mainTable";
		string _labelCssClass = "FormLabelCell";
		string _valueCssClass = "FormFieldCell";
		string _tableCssClass = "FormTable";
		MetaObject _metaObject;
		string _languageCode;

		protected ListView FieldList;

		/// <summary>
		/// MetaObject and LanguageCode are held in plain fields, not ViewState, so they must be set
		/// on each request before DataBind is called.
		/// </summary>
		public MetaObject MetaObject
		{
			get { return _metaObject; }
			set
			{
				_metaObject = value;
			}
		}

		public string LanguageCode
		{
			get { return _languageCode; }
			set
			{
				_languageCode = value;
			}
		}

		public string LabelCssClass
		{
			get
			{
				return _labelCssClass;
			}
			set
			{
				_labelCssClass = value;
			}
		}

		public string ValueCssClass
		{
			get
			{
				return _valueCssClass;
			}
			set
			{
				_valueCssClass = value;
			}
		}

		public string TableCssClass
		{
			get
			{
				return _tableCssClass;
			}
			set
			{
				_tableCssClass = value;
			}
		}

		protected void Page_Load(object sender, EventArgs e)
		{

		}

        protected override void OnInit(EventArgs e)
        {
            // Subscribing during Init, before any binding happens, ensures BindValue runs for the
            // items created when BindFields binds the list.
            FieldList.ItemCreated += FieldList_ItemCreated;
            base.OnInit(e);
        }


		protected void Page_PreRender(object sender, EventArgs e)
		{
			// When no mainTable control is found, the class attribute is simply not applied.
			HtmlTable table = FieldList.FindControl(_LayoutTableName) as HtmlTable;
			// set table css class
			if (table != null)
			{
				table.Attributes["class"] = this.TableCssClass;
			}
		}

		void FieldList_ItemCreated(object sender, ListViewItemEventArgs e)
		{
			#region

			// Only data items carry a DataRowView, and only while binding; items recreated without
			// a data source have a null DataItem and are skipped.
			if (e.Item.ItemType == ListViewItemType.DataItem)
			{
				ListViewDataItem dataItem = e.Item as ListViewDataItem;
				if (dataItem != null)
				{
					var key = FieldList.DataKeys[dataItem.DataItemIndex];
					var rowKey = key.Value.ToString();
					DataRowView rowView = dataItem.DataItem as DataRowView;
					if (rowView != null)
					{
						BindValue(e.Item, rowView.Row);
					}
				}
			}

			#endregion
		}

        /// <summary>
        /// BindFields runs first and binds FieldList itself; the base call then binds the rest of
        /// the control tree.
        /// </summary>
        public override void DataBind()
        {
            BindFields();
            base.DataBind();
        }

		/// <summary>
		/// Every value is stored as display text, and a null field value becomes the "value not
		/// set" resource string. The table is bound only when it has rows, so a null MetaObject or
		/// a class without user fields leaves FieldList unbound.
		/// </summary>
		void BindFields()
		{
			DataTable table = new DataTable();
			table.Columns.AddRange(new DataColumn[]{
				new DataColumn(_MetaFieldNameColumnKey, typeof(string)),
				new DataColumn(_MetaFieldFriendlyNameColumnKey, typeof(string)),
				new DataColumn(_LanguageCodeColumnKey, typeof(string)),
				new DataColumn(_ValueColumnKey, typeof(string)),
			});
			if (MetaObject != null)
			{
				foreach (MetaField mf in MetaObject.MetaClass.GetUserMetaFields())
				{
					DataRow row = table.NewRow();
					row[_MetaFieldNameColumnKey] = mf.Name;
					row[_MetaFieldFriendlyNameColumnKey] = mf.FriendlyName;
					row[_LanguageCodeColumnKey] = LanguageCode;
					object oValue = MetaObject[mf.Name];

					if (oValue != null)
					{
						switch (mf.DataType)
						{
							// File and image types get no text here; BindValue renders them as a
							// link or an image instead.
							case MetaDataType.Image:
							case MetaDataType.File:
							case MetaDataType.ImageFile:
								break;
							case MetaDataType.Binary:
							case MetaDataType.VarBinary:
								row[_ValueColumnKey] = Resources.CoreStrings.MetaDataView_BinaryValue;
								break;
							case MetaDataType.Bit:
							case MetaDataType.Boolean:
								row[_ValueColumnKey] = ((bool)oValue) ? Resources.SharedStrings.BooleanYes : Resources.SharedStrings.BooleanNo;
								break;
							case MetaDataType.Date:
								// Dates are converted to server local time; the date-time types
								// below show the short date and short time separated by a space.
								row[_ValueColumnKey] = ((DateTime)oValue).ToLocalTime().ToShortDateString();
								break;
							case MetaDataType.Email:
								row[_ValueColumnKey] = oValue.ToString();
								break;
							case MetaDataType.ShortString:
							case MetaDataType.LongString:
							case MetaDataType.LongHtmlString:
								row[_ValueColumnKey] = oValue.ToString();
								break;
							case MetaDataType.DateTime:
							case MetaDataType.SmallDateTime:
							case MetaDataType.Timestamp:
								row[_ValueColumnKey] = String.Format("{0} {1}", ((DateTime)oValue).ToLocalTime().ToShortDateString(), ((DateTime)oValue).ToLocalTime().ToShortTimeString());
								break;
							case MetaDataType.URL:
								// URL values are URL-decoded for display.
								row[_ValueColumnKey] = Server.UrlDecode(oValue.ToString());
								break;
							case MetaDataType.Money:
								// Fixed-point format with the current culture's default number of
								// decimal digits, e.g. 12.5 shows as 12.50 under en-US.
								row[_ValueColumnKey] = ((decimal)oValue).ToString("f");
								break;
							case MetaDataType.Float:
								row[_ValueColumnKey] = oValue.ToString();
								break;
							case MetaDataType.DictionarySingleValue:
							case MetaDataType.EnumSingleValue:
								var dictItem = (MetaDictionaryItem)oValue;
								row[_ValueColumnKey] = dictItem.Value;

								break;
							case MetaDataType.DictionaryMultiValue:
							case MetaDataType.EnumMultiValue:
								var dictItems = (MetaDictionaryItem[])oValue;
								// Each item is HTML-encoded here and the items are joined with
								// <br>, so BindValue can output this text without encoding it
								// again.
								row[_ValueColumnKey] = string.Join("<br>", dictItems.AsEnumerable().Select(x => Server.HtmlEncode(x.Value)).ToArray());
								break;

							case MetaDataType.StringDictionary:
								var strDict = MetaObject.GetStringDictionary(mf);
								if(strDict != null)
								{
									StringBuilder sb = new StringBuilder();
									int index = 0;
									foreach (string key in strDict.Keys)
									{
										// Every pair but the last ends with <br>: keys a and b
										// with values 1 and 2 give "a: 1<br>b: 2".
										if (index++ < (strDict.Keys.Count - 1))
											sb.AppendFormat("{0}: {1}<br>", key, strDict[key]);
										else
											sb.AppendFormat("{0}: {1}", key, strDict[key]);
									}
									row[_ValueColumnKey] = sb.ToString();
								}

								break;
							default:
								// Any other type falls back to ToString, and to an empty string if
								// that call throws.
								try
								{
									row[_ValueColumnKey] = oValue.ToString();
								}
								catch
								{
									row[_ValueColumnKey] = string.Empty;
								}
								break;
						} // switch
					}
					else
					{
						row[_ValueColumnKey] = Resources.CoreStrings.MetaDataView_Value_Not_Set;
					}
					table.Rows.Add(row);
				} // foreach
			}

			if (table.Rows.Count > 0)
			{
				FieldList.DataSource = table;
				FieldList.DataBind();
			}
		}
	
		/// <summary>
		/// Rebuilds the item's phValue placeholder from the row. The meta field is looked up by
		/// case-insensitive name to choose a file link, an inline image or a label. Image fields,
		/// and names with no matching field, get no control.
		/// </summary>
		void BindValue(ListViewItem item, DataRow row)
		{
			PlaceHolder target = item.FindControl(_ValuePlaceHolderName) as PlaceHolder;

			if (MetaObject != null && target != null)
			{
				target.Controls.Clear();
				string metaFieldName = (string)row[_MetaFieldNameColumnKey];

				MetaField mf = MetaObject.MetaClass.GetUserMetaFields().FirstOrDefault(mfItem => string.Equals(mfItem.Name, metaFieldName, StringComparison.OrdinalIgnoreCase));

				if (mf != null)
				{
					switch (mf.DataType)
					{
						case MetaDataType.Image:
							break;

						case MetaDataType.File:
							{
								HyperLink link = new HyperLink();
								MetaFile file = MetaObject.GetFile(mf);
								if (file != null)
								{
									// The link text is the file name followed by its size as
									// formatted by CommonHelper.FormatBytes.
									link.Text = String.Format("{0} ({1})", file.Name, CommonHelper.FormatBytes(Convert.ToInt64(file.Size)));								
								}
								target.Controls.Add(link);
							}
							break;

						case MetaDataType.ImageFile:
							{
								MetaFile file = MetaObject.GetFile(mf);
								// An image is shown only when the stored file has content. Its src
								// points at ShowImage.aspx with the class id, object id and field
								// name, plus a locale parameter when LanguageCode is set.
								if (file != null && file.Buffer != null && file.Buffer.Length > 0)
								{
									HtmlImage img = new HtmlImage();

									img.Align = "middle";
									img.Alt = file.Name;
									img.Border = 0;
									var locale = string.Empty;
									if (!string.IsNullOrEmpty(LanguageCode))
										locale = "&amp;locale=" + LanguageCode;

									img.Src = string.Format(CultureInfo.InvariantCulture, 
										"~/Apps/Core/MetaData/Controls/ShowImage.aspx?classid={0}&amp;objectid={1}&amp;name={2}{3}",
										this.MetaObject.MetaClass.Id, this.MetaObject.Id, mf.Name, locale);

									target.Controls.Add(img);
								}
							}
							break;
						case MetaDataType.DictionaryMultiValue:
						case MetaDataType.EnumMultiValue:
							{
								Label label = new Label();
								// Each item was encoded when the row was built, so only the line
								// breaks between items are markup.
								label.Text = (row[_ValueColumnKey] != null) ? row[_ValueColumnKey].ToString() : "&nbsp;";
								target.Controls.Add(label);
							}
							break;
						default:
							{
								Label label = new Label();
								// Other types are HTML-encoded here, because their row text was
								// not encoded when the row was built.
								label.Text = (row[_ValueColumnKey] != null) ? Server.HtmlEncode(row[_ValueColumnKey].ToString()) : "&nbsp;";
								target.Controls.Add(label);
							}
							break;
					}
				}
			}
		}
    }
}
