using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Web;
using System.Web.UI.WebControls;
using System.Xml.Schema;
using System.Xml.XPath;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Core;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.MetaForm;
using System.Diagnostics.CodeAnalysis;

namespace Mediachase.BusinessFoundation.MetaForm
{
	/// <summary>
	/// This class serves as a controller when working with FormDocument.
	/// </summary>
	public class FormController : BaseFormController
	{
		#region Const
		/// <summary>
		/// The CustomControlType constant.
		/// </summary>
		public const string CustomControlType = "CustomControl";
		
		/// <summary>
		/// The MetaPrimitiveControlType constant.
		/// </summary>
		public const string MetaPrimitiveControlType = "MetaPrimitive";

		/// <summary>
		/// Gets the default label value.
		/// </summary>
		public const string DefaultLabelValue = "[MC_DefaultLabel]";
		#endregion

		#region Public Static Fields
		/// <summary>
		/// The BaseFormType constant.
		/// </summary>
		public const string BaseFormType = "[MC_BaseForm]";

		/// <summary>
		/// The CreateFormType constant.
		/// </summary>
		public const string CreateFormType = "[MC_CreateForm]";

		/// <summary>
		/// The GeneralViewFormType constant.
		/// </summary>
		public const string GeneralViewFormType = "[MC_GeneralViewForm]";

		/// <summary>
		/// The GeneralViewHistoryFormType constant.
		/// </summary>
		public const string GeneralViewHistoryFormType = "[MC_GeneralViewForm_History]";

		/// <summary>
		/// The ShortViewFormType constant.
		/// </summary>
		public const string ShortViewFormType = "[MC_ShortViewForm]";

		/// <summary>
		/// The PublicEditFormType constant.
		/// </summary>
		public const string PublicEditFormType = "[MC_PublicEditForm]";

		/// <summary>
		/// The CustomFormType constant.
		/// </summary>
		public const string CustomFormType = "[MC_CustomForm]";
		#endregion

		/// <summary>
		/// Set once by Init so the field-deleting handler is subscribed only once per process.
		/// </summary>
		private static bool isInit;

		#region FormController
		/// <summary>
		/// Initializes a new instance of the <see cref="FormController"/> class.
		/// </summary>
		/// <param name="fDocument">The f document.</param>
		public FormController(FormDocument fDocument)
			: base(fDocument)
		{
		}
		#endregion

		#region AddMetaPrimitive
		/// <summary>
		/// Adds the meta primitive.
		/// </summary>
		/// <param name="fieldName">Name of the meta field.</param>
		private void AddMetaPrimitive(string fieldName)
		{
			// Items are added to the first smart table layout section found anywhere in the table;
			// later matches are ignored.
			FormSection newSection = null;

			foreach (FormRow fr in FDocument.FormTable.Rows)
			{
				foreach (FormCell fc in fr.Cells)
				{
					foreach (FormSection fs in fc.Sections)
					{
						if (newSection == null && fs.Control != null && fs.Control.Type.Equals(SmartTableLayoutType))
						{
							newSection = fs;
						}
					}
				}
			}

			// With no layout section, one is created in the first cell of the first row, and that
			// row and cell are created if they don't exist.
			if (newSection == null)
			{
				newSection = new FormSection(Guid.NewGuid().ToString("N"), 0, false, 1);

				FormLabel label = new FormLabel(DefaultLabelValue);
				newSection.Labels.Add(label);

				if (FDocument.FormTable.Rows.Count == 0)
				{
					FDocument.FormTable.Rows.Add(new FormRow());
				}

				if (FDocument.FormTable.Rows[0].Cells.Count == 0)
				{
					FDocument.FormTable.Rows[0].Cells.Add(new FormCell());
				}

				FDocument.FormTable.Rows[0].Cells[0].Sections.Add(newSection);
			}

			// Also covers a found section whose control is null only because the search requires a
			// control; in practice this runs for newly created sections.
			if (newSection.Control == null)
			{
				FormControl newSectionControl = new FormControl(FormController.SmartTableLayoutType);
				newSectionControl.Width = Unit.Percentage(100).ToString();
				newSectionControl.Uid = Guid.NewGuid().ToString("N");

				newSection.Control = newSectionControl;

				newSectionControl.CellPadding = 5;
				newSectionControl.Columns = "*";
			}

			int colSpan = 1;
			// Check if need to create 2 cell span
			MetaField mf = MetaDataWrapper.GetMetaFieldByName(FDocument.Owner, fieldName);
			// Multi-value enums, long text and HTML get a span of 2 so they take a wider area than
			// single-line fields.
			if (mf.IsMultivalueEnum || mf.GetMetaType().Name == "LongText" || mf.GetMetaType().Name == "Html")
				colSpan = 2;

			FormItem item = FormController.CreateFormItemPrimitive(1, 1, colSpan, 1, true, DefaultLabelValue, Unit.Pixel(120), 0, mf.Name, mf.ReadOnly);

			AddFormItem(item, newSection);
		}

		#endregion AddMetaPrimitive

		#region AddMetaPrimitive
		/// <summary>
		/// Adds the meta primitive.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="formName">Name of the form.</param>
		/// <param name="fieldName">Name of the meta field.</param>
		public static void AddMetaPrimitive(string metaClassName, string formName, string fieldName)
		{
			FormDocument fDocument = FormController.LoadFormDocument(metaClassName, formName);
			FormController formController = new FormController(fDocument);
			formController.AddMetaPrimitive(fieldName);
			SqlFormDocumentManager.Save(fDocument);
		}
		#endregion

		#region LoadFormDocument
		/// <summary>
		/// Loads the form document.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="formName">Name of the form.</param>
		/// <returns></returns>
		public static FormDocument LoadFormDocument(string metaClassName, string formName)
		{
			FormDocument fDocument = SqlFormDocumentManager.Load(metaClassName, formName);

			// A stored document whose table has no Columns is treated as missing, so built-in form
			// types are regenerated.
			if (fDocument != null && fDocument.FormTable != null && fDocument.FormTable.Columns == null)
				fDocument = null;

			if (fDocument == null)
			{
				// Only the built-in form types are created on demand; any other missing form
				// returns null.
				if (formName == CreateFormType || formName == BaseFormType || formName == GeneralViewFormType || formName == GeneralViewHistoryFormType || formName == ShortViewFormType)
				{
					fDocument = FormController.CreateFormDocument(metaClassName, formName);
					SqlFormDocumentManager.Save(fDocument);
					// Reloaded after saving so the returned document carries the database Id.
					fDocument = SqlFormDocumentManager.Load(metaClassName, formName);
				}
			}

			return fDocument;
		}
		#endregion

		#region ReCreateFormDocument
		/// <summary>
		/// Re-creates the form document.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="formName">Name of the form.</param>
		public static FormDocument ReCreateFormDocument(string metaClassName, string formName)
		{
			string metaUITypeId = formName;
			FormDocument fDocument = SqlFormDocumentManager.Load(metaClassName, formName);
			if (fDocument != null)
			{
				// The stored document type is kept so the rebuilt form is of the same kind even
				// when it differs from formName.
				metaUITypeId = fDocument.DocumentType;

				if (fDocument.Id.HasValue)
				{
					SqlFormDocumentManager.Delete(fDocument);
					// Reloaded after deleting, so fDocument is null unless another document is
					// still returned under the same names.
					fDocument = SqlFormDocumentManager.Load(metaClassName, formName);
				}
			}

			if (fDocument == null)
			{
				fDocument = FormController.CreateFormDocument(metaClassName, formName, metaUITypeId);
				SqlFormDocumentManager.Save(fDocument);
				fDocument = SqlFormDocumentManager.Load(metaClassName, formName);
			}

			return fDocument;
		}
		#endregion

		#region ReCreateFormDocument
		/// <summary>
		/// Re-creates the form document.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="formName">Name of the form.</param>
		/// <param name="metaUITypeId">The meta UI type id.</param>
		/// <param name="columns">The columns.</param>
		/// <param name="cellpadding">The cellpadding.</param>
		public static FormDocument ReCreateFormDocument(string metaClassName, string formName, string metaUITypeId, string columns, int cellpadding)
		{
			FormDocument fDocument = SqlFormDocumentManager.Load(metaClassName, formName);
			if (fDocument != null)
			{
				if (fDocument.Id.HasValue)
				{
					// Stored in database-drop and create
					SqlFormDocumentManager.Delete(fDocument);
					fDocument = SqlFormDocumentManager.Load(metaClassName, formName);
				}
				else if (columns != fDocument.FormTable.Columns || cellpadding != fDocument.FormTable.CellPadding)
				// Check if the parameters changed
				{
					fDocument = null;
				}
			}

			if (fDocument == null)
			{
				fDocument = FormController.CreateFormDocument(metaClassName, formName, metaUITypeId, columns, Unit.Percentage(100), cellpadding);
				SqlFormDocumentManager.Save(fDocument);
				fDocument = SqlFormDocumentManager.Load(metaClassName, formName);
			}

			return fDocument;
		}
		#endregion

		#region CreateFormDocument
		/// <summary>
		/// Creates the form document.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="formName">Name of the form.</param>
		/// <returns></returns>
		public static FormDocument CreateFormDocument(string metaClassName, string formName)
		{
			// Default layout: two columns "50%;*", full width, padding 5, with the form name used
			// as the document type.
			return CreateFormDocument(metaClassName, formName, formName, "50%;*", Unit.Percentage(100), 5);
		}

		/// <summary>
		/// Creates the form document.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="formName">Name of the form.</param>
		/// <param name="metaUITypeId">The meta UI type id.</param>
		/// <returns></returns>
		public static FormDocument CreateFormDocument(string metaClassName, string formName, string metaUITypeId)
		{
			return CreateFormDocument(metaClassName, formName, metaUITypeId, "50%;*", Unit.Percentage(100), 5);
		}

		/// <summary>
		/// Creates the form document.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="formName">Name of the form.</param>
		/// <param name="columns">The columns.</param>
		/// <param name="width">The width.</param>
		/// <param name="cellPadding">The cell padding.</param>
		/// <returns></returns>
		public static FormDocument CreateFormDocument(string metaClassName, string formName, string columns, Unit width, int cellPadding)
		{
			return CreateFormDocument(metaClassName, formName, formName, columns, width, cellPadding);
		}

		/// <summary>
		/// Creates the form document.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="formName">Name of the form.</param>
		/// <param name="metaUITypeId">The meta UI type id.</param>
		/// <param name="columns">The columns.</param>
		/// <param name="width">The width.</param>
		/// <param name="cellPadding">The cell padding.</param>
		/// <returns></returns>
		public static FormDocument CreateFormDocument(string metaClassName, string formName, string metaUITypeId, string columns, Unit width, int cellPadding)
		{
			FormDocument fDocument = new FormDocument();
			fDocument.Owner = metaClassName;
			fDocument.Name = formName;
			fDocument.DocumentType = metaUITypeId;

			FormTable ft = new FormTable();
			ft.Columns = columns;
			ft.Width = width.ToString();
			ft.CellPadding = cellPadding;

			// The column count comes from the semicolon-separated list, for example "50%;*" gives
			// 2, and sets the spans of the top and bottom cells.
			int cell_count = columns.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;

			// *****************************************************
			// Create first row and cell
			FormRow fr11 = new FormRow();
			FormCell fc11 = new FormCell();
			fc11.ColSpan = cell_count;
			fc11.Name = "cell_11";
			fr11.Cells.Add(fc11);
			ft.Rows.Add(fr11);

			// *****************************************************
			// Create two sub-cells row and cell
			FormRow fr2 = new FormRow();

			for (int i = 0; i < cell_count; i++)
			{
				FormCell cell = new FormCell();
				cell.ColSpan = 1;
				cell.Name = "cell_2" + (i + 1).ToString();
				fr2.Cells.Add(cell);
			}

			ft.Rows.Add(fr2);

			// *****************************************************
			// Create last row and cell
			FormRow fr3 = new FormRow();
			// Create node: <FormCell name="cell_31" colSpan="2">
			FormCell fc31 = new FormCell();
			fc31.ColSpan = cell_count;
			fc31.Name = "cell_31";
			fr3.Cells.Add(fc31);

			ft.Rows.Add(fr3);

			if (metaUITypeId != null)
			{
				if (metaUITypeId == BaseFormType
				    || metaUITypeId == CreateFormType
				    || metaUITypeId == ShortViewFormType
				    || metaUITypeId == GeneralViewFormType
				    || metaUITypeId == GeneralViewHistoryFormType
				    || metaUITypeId == PublicEditFormType)
				{
					MetaClass mc = MetaDataWrapper.GetMetaClassByName(metaClassName);

					// Set some remaining params of this object
					int sectionIndex = 0;
					// sectionIndex is incremented before use, so the first section gets 1 and
					// aggregation sections continue from 2.
					FormSection fs11 = new FormSection(Guid.NewGuid().ToString("N"), 1, true, sectionIndex += 1);

					if (metaUITypeId == ShortViewFormType)
					{
						fs11.ShowLabel = false;
						fs11.BorderType = 0;
					}

					if (mc != null)
						fs11.Labels.Add(new FormLabel(mc.FriendlyName, Thread.CurrentThread.CurrentUICulture.Name));
					else
						fs11.Labels.Add(new FormLabel("Section 1", Thread.CurrentThread.CurrentUICulture.Name));

					fc11.Sections.Add(fs11);

					FormControl fmc11 = new FormControl(FormController.SmartTableLayoutType);

					fmc11.Width = Unit.Percentage(100).ToString();
					fmc11.Uid = Guid.NewGuid().ToString("N");

					fs11.Control = fmc11;

					fmc11.CellPadding = 5;
					fmc11.Columns = "*";

					int rowIndex = 1;
					List<FormItem> fItems = new List<FormItem>();

					if (mc != null)
					{
						AutoCreateFields(metaUITypeId, mc, ref rowIndex, fItems);

						if (metaUITypeId != ShortViewFormType)
							AutoCreateAggregation(metaUITypeId, fc11, mc, ref sectionIndex);

						// For a card, the owner class's fields and aggregations are appended after
						// the card's own, continuing the same row and section counters.
						if (mc.IsCard)
						{
							mc = mc.CardOwner;
							if (mc != null && mc.Fields != null)
							{
								AutoCreateFields(metaUITypeId, mc, ref rowIndex, fItems);

								if (metaUITypeId != ShortViewFormType)
									AutoCreateAggregation(metaUITypeId, fc11, mc, ref sectionIndex);
							}
						}
					}
					else
					{
						// Without class metadata, a single placeholder custom item keeps the
						// section from being empty.
						FormItem fi = CreateFormItemCustom(1, 1, 1, 1, true, "Item 1", Unit.Pixel(120), 0, FormController.CustomControlType, string.Empty);
						fItems.Add(fi);
					}

					fmc11.Items.AddRange(fItems);
				}
			}

			fDocument.FormTable = ft;

			return fDocument;
		}
		#endregion

		#region AutoCreateAggregation
		/// <summary>
		/// Auto create aggregations
		/// </summary>
		/// <param name="metaUITypeId">MetaUITypeId of the form</param>
		/// <param name="cell11">Cell too add info to</param>
		/// <param name="mc">Metaclass</param>
		/// <param name="count">Section counter</param>
		private static void AutoCreateAggregation(string metaUITypeId, FormCell cell11, MetaClass mc, ref int count)
		{
			foreach (MetaField mf in mc.Fields)
			{
				if (mf.IsAggregation)
				{
					// Throws if the aggregation field has no MetaClassName attribute or the named
					// class can't be found.
					MetaClass _mc = MetaDataWrapper.GetMetaClassByName(mf.Attributes["MetaClassName"].ToString());

					FormSection fs = new FormSection(Guid.NewGuid().ToString("N"), 1, true, count += 1);

					fs.Labels.Add(new FormLabel(mf.FriendlyName, Thread.CurrentThread.CurrentUICulture.Name));
					cell11.Sections.Add(fs);

					FormControl fcSmartLayout = new FormControl(SmartTableLayoutType);
					fcSmartLayout.Width = Unit.Percentage(100).ToString();
					fcSmartLayout.Uid = Guid.NewGuid().ToString("N");

					fs.Control = fcSmartLayout;

					fcSmartLayout.CellPadding = 5;
					fcSmartLayout.Columns = "*";

					int rowIndex = 1;
					List<FormItem> fItems = new List<FormItem>();
					foreach (MetaField r in _mc.Fields)
					{
						if (metaUITypeId == ShortViewFormType)
						{
							// Short view forms show only the title field of the aggregated class.
							if (r.Name != _mc.TitleFieldName)
							{
								continue;
							}
						}
						// Links, references, multi-references and fields prefixed "mc_" are left
						// out of generated layouts.
						if (!r.IsAggregation && !r.IsLink &&
							!r.IsBackReference &&
							!r.IsReferencedField &&
							!MultiReferenceType.IsMultiReferenceField(r) &&
							!r.Name.StartsWith("mc_"))
						{
							int colSpan = 1;
							// Check if need to create 2 cell span
							if (r.IsMultivalueEnum || r.GetMetaType().Name == "LongText" || r.GetMetaType().Name == "Html")
								colSpan = 2;

							// Aggregated fields are addressed as "aggregation.field"; GetMetaField
							// splits this form back apart.
							FormItem fi = CreateFormItemPrimitive(rowIndex, 1, colSpan, 1, true, FormController.DefaultLabelValue, Unit.Pixel(120), 0, string.Format("{0}.{1}", mf.Name, r.Name), r.ReadOnly);
							fItems.Add(fi);

							// Rows advance by the span, so a span-2 item at row 1 puts the next
							// item at row 3.
							rowIndex += colSpan;
						}
					}

					fcSmartLayout.Items.AddRange(fItems);
				}
			}
		}
		#endregion

		#region _Init_
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void Init()
		{
			if (isInit)
				return;

			// Stored forms are cleaned up as a field is deleted, so no layout keeps an item bound
			// to a field that no longer exists.
			MetaClassManager.MetaFieldDeleting+=new EventHandler<MetaFieldEventArgs>(MetaClassManager_MetaFieldDeleting);
			isInit = true;
		}

		/// <summary>
		/// Handles the MetaFieldDeleting event of the MetaClassManager control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="Mediachase.BusinessFoundation.Data.Meta.Management.MetaFieldEventArgs"/> instance containing the event data.</param>
		private static void MetaClassManager_MetaFieldDeleting(object sender, MetaFieldEventArgs e)
		{
			foreach (FormDocument fDoc in SqlFormDocumentManager.GetFormDocuments(e.MetaClass.Name))
			{
				// Items are collected first and removed afterwards because removing while
				// enumerating Items would invalidate the enumerator.
				List<FormItem> itemsToRemove = new List<FormItem>();
				foreach (FormRow fr in fDoc.FormTable.Rows)
				{
					foreach (FormCell fc in fr.Cells)
					{
						// Should be only one.
						foreach (FormSection fs in fc.Sections)
						{
							if (fs.Control != null && fs.Control.Type.Equals(SmartTableLayoutType))
							{
								foreach (FormItem item in fs.Control.Items)
								{
									// Matches only on the plain field name; items bound as
									// "aggregation.field" are not matched.
									if (item.Control != null && item.Control.Type.Equals(MetaPrimitiveControlType) && item.Control.Source.Equals(e.MetaField.Name))
									{
										itemsToRemove.Add(item);
									}
								}
							}
						}
					}
				}

				if (itemsToRemove.Count > 0)
				{
					FormController controller = new FormController(fDoc);
					foreach (FormItem itemToRemove in itemsToRemove)
					{
						controller.RemoveFormItem(itemToRemove);
					}

					// A document is saved only if something was removed from it.
					SqlFormDocumentManager.Save(fDoc);
				}
			}
		}
		#endregion

		#region GetMetaField
		/// <summary>
		/// Gets the meta field.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="mfName">Name of the mf.</param>
		/// <returns></returns>
		public static MetaField GetMetaField(string metaClassName, string mfName)
		{
			string metaFieldName = mfName;
			string additionalFieldName = String.Empty;
			MetaField mf = null;

			MetaClass mc = MetaDataWrapper.GetMetaClassByName(metaClassName);
			MetaField childField = null;
			// A dotted name resolves the aggregation field first and then the child field inside
			// its class; only the first two parts are used.
			if (metaFieldName.Contains("."))
			{
				string[] param = metaFieldName.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
				metaFieldName = param[0];
				additionalFieldName = param[1];

				// Lookup order: the class itself, then its card owner, then each of its cards, and
				// the first match wins.
				if (mc.Fields.Contains(metaFieldName))
					mf = MetaDataWrapper.GetMetaFieldByName(mc, metaFieldName);
				else if (mc.CardOwner != null && mc.CardOwner.Fields.Contains(metaFieldName))
					mf = MetaDataWrapper.GetMetaFieldByName(mc.CardOwner, metaFieldName);
				else
				{
					// customField was added in the card
					foreach (MetaClass _mc in mc.GetCards())
					{
						if (_mc.Fields.Contains(metaFieldName))
						{
							mf = MetaDataWrapper.GetMetaFieldByName(_mc, metaFieldName);
							break;
						}
					}
				}

				if (mf != null && mf.IsAggregation)
				{
					childField = MetaDataWrapper.GetMetaFieldByName(MetaDataWrapper.GetMetaClassByName(mf.Attributes["MetaClassName"].ToString()), additionalFieldName);
				}
			}
			else
			{
				if (mc.Fields.Contains(metaFieldName))
					mf = MetaDataWrapper.GetMetaFieldByName(mc, metaFieldName);
				else if (mc.CardOwner != null && mc.CardOwner.Fields.Contains(metaFieldName))
					mf = MetaDataWrapper.GetMetaFieldByName(mc.CardOwner, metaFieldName);
				else
				{
					// customField was added in the card
					foreach (MetaClass _mc in mc.GetCards())
					{
						if (_mc.Fields.Contains(metaFieldName))
						{
							mf = MetaDataWrapper.GetMetaFieldByName(_mc, metaFieldName);
							break;
						}
					}
				}
			}

			// For a dotted name the child field is returned when found; otherwise the aggregation
			// field itself, or null.
			if (childField != null)
				return childField;

			return mf;
		}
		#endregion

		#region AutoCreateFields
		/// <summary>
		/// Auto create fields of the form
		/// </summary>
		/// <param name="mc">MetaClass</param>
		/// <param name="rowIndex">Row counter of the form</param>
		/// <param name="newFields">Reference to the list of fields (we add new fields to it).</param>
		/// <param name="metaUITypeId">MetatUITypeID</param>
		protected static void AutoCreateFields(string metaUITypeId, MetaClass mc, ref int rowIndex, List<FormItem> newFields)
		{
			foreach (MetaField r in mc.Fields)
			{
				if (metaUITypeId == ShortViewFormType)
				{
					if (r.Name != mc.TitleFieldName)
					{
						continue;
					}
				}

				// Links, references, multi-references and fields prefixed "mc_" are left out of
				// generated layouts.
				if ((
					!r.IsAggregation && !r.IsLink &&
					!r.IsBackReference &&
					!r.IsReferencedField &&
					!MultiReferenceType.IsMultiReferenceField(r) &&
					!r.Name.StartsWith("mc_")
					))
				{
					int colSpan = 1;
					// Check if need to create 2 cell span
					if (r.IsMultivalueEnum || r.GetMetaType().Name == "LongText" || r.GetMetaType().Name == "Html")
						colSpan = 2;

					FormItem fi = CreateFormItemPrimitive(rowIndex, 1, colSpan, 1, true, FormController.DefaultLabelValue, Unit.Pixel(120), 0, r.Name, r.ReadOnly);
					newFields.Add(fi);

					rowIndex += colSpan;
				}
			}
		}
		#endregion

		#region GetControlPath
		/// <summary>
		/// Gets the control path.
		/// </summary>
		/// <param name="formType">Type of the form.</param>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="mfName">Name of the mf.</param>
		/// <returns></returns>
		public static string GetControlPath(string formType, string metaClassName, string mfName)
		{
			return GetControlPath(formType, metaClassName, mfName, "");
		}

		/// <summary>
		/// Gets the control path.
		/// </summary>
		/// <param name="formType">Type of the form.</param>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="mfName">Name of the meta field.</param>
		/// <param name="placeName">Name of the place.</param>
		/// <returns></returns>
		public static string GetControlPath(string formType, string metaClassName, string mfName, string placeName)
		{
			// Get path to control
			MetaField mf = GetMetaField(metaClassName, mfName);

			// An unknown field yields an empty path rather than an exception.
			if (mf == null)
			{
				return "";
			}

			string metaTypeName = CHelper.GetMetaTypeName(mf);
			ResolvedPath rp = ControlPathResolver.Current.Resolve(metaTypeName, formType, metaClassName, mfName, placeName);

			if (rp == null)
				return "";
			else
				return rp.Path;
		}
		#endregion

		#region CreateFormItemPrimitive
		/// <summary>
		/// Create form item for "meta primitive" control
		/// </summary>
		/// <param name="rowIndex">Row index</param>
		/// <param name="cellIndex">Cell index</param>
		/// <param name="rowSpan">Row span.</param>
		/// <param name="colSpan">Col span</param>
		/// <param name="showTitle">show title boolean</param>
		/// <param name="title">Title of the field</param>
		/// <param name="labelWidth">Label width</param>
		/// <param name="tabIndex">Tab index</param>
		/// <param name="sourceName">Field name</param>
		/// <param name="readOnly">if set to <c>true</c> [read only].</param>
		/// <returns>Form Item object</returns>
		public static FormItem CreateFormItemPrimitive(int rowIndex, int cellIndex, int rowSpan, int colSpan, bool showTitle, string title, Unit labelWidth, short tabIndex, string sourceName, bool readOnly)
		{
			// Create new FormItem for
			FormItem fi = new FormItem
			{
				RowIndex = rowIndex,
				CellIndex = cellIndex,
				RowSpan = rowSpan,
				ColSpan = colSpan,
				ShowLabel = showTitle,
				Uid = Guid.NewGuid().ToString("N"),
				Labels = { new FormLabel(title, Thread.CurrentThread.CurrentUICulture.Name) },
				LabelWidth = labelWidth.ToString(),
				TabIndex = tabIndex
			};

			// The control's Source holds the field name, which is what the field-deleting handler
			// compares against.
			FormControl fc = new FormControl(MetaPrimitiveControlType);
			fc.Source = sourceName;
			fc.ReadOnly = readOnly;
			fc.Uid = Guid.NewGuid().ToString("N");
			fi.Control = fc;

			return fi;
		}
		#endregion
	}
}
