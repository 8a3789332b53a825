using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using EPiServer.Security;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Modules;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Commerce.Manager;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.Config;

namespace Mediachase.Ibn.Web.UI.MetaUIEntity.Modules
{
	/// <summary>
	/// Numbering starts at 1, so default(ExportMode) matches no member.
	/// </summary>
	public enum ExportMode
	{
		Excel = 1,
		Xml = 2,
		Vcf = 3,
	}

	/// <summary>
	/// The export module of a business-foundation class's list: writes every entity of the class
	/// that the query string names ("ClassName") as a download in the mode it names ("mode",
	/// Excel by default), for a user who may see the class.
	/// </summary>
	public class ExportModule : BaseUserControl
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			string className = Request.QueryString["ClassName"];
			PrincipalInfo.Current.ValidatePermission(BafModuleConfig.GetBafViewPermissionName(className, "EntityList"));
			ExportMode mode = String.IsNullOrEmpty(Request.QueryString["mode"]) ? ExportMode.Excel : (ExportMode)Enum.Parse(typeof(ExportMode), Request.QueryString["mode"], true);

			Response.Clear();
			Response.ContentType = mode == ExportMode.Excel ? "application/vnd.ms-excel" : (mode == ExportMode.Xml ? "text/xml" : "text/x-vcard");
			Response.AddHeader("Content-Disposition", String.Format("attachment; filename={0}.{1}", className, mode == ExportMode.Excel ? "xls" : mode.ToString().ToLowerInvariant()));
			Export(className, mode, Response.Output);
			Response.End();
		}

		/// <summary>
		/// Writes the entities of the class: for Excel an HTML table with a header row of the
		/// fields' friendly names, for Xml a data set of the class with a row per entity, and for Vcf
		/// a vCard per entity named by its title field, with its e-mail fields.
		/// </summary>
		public static void Export(string className, ExportMode mode, TextWriter writer)
		{
			MetaClass metaClass = DataContext.Current.GetMetaClass(className);
			DataTable table = new DataTable(className);
			foreach (MetaField field in metaClass.Fields)
				table.Columns.Add(field.Name, typeof(string)).Caption = field.FriendlyName;
			foreach (EntityObject entity in BusinessManager.List(className, new FilterElement[0]))
			{
				DataRow row = table.NewRow();
				foreach (EntityObjectProperty property in entity.Properties)
					if (table.Columns.Contains(property.Name) && property.Value != null)
						row[property.Name] = property.Value.ToString();
				table.Rows.Add(row);
			}

			switch (mode)
			{
				case ExportMode.Excel:
					writer.Write("<table><tr>");
					foreach (DataColumn column in table.Columns)
						writer.Write("<th>{0}</th>", HttpUtility.HtmlEncode(column.Caption));
					writer.Write("</tr>");
					foreach (DataRow row in table.Rows)
					{
						writer.Write("<tr>");
						foreach (DataColumn column in table.Columns)
							writer.Write("<td>{0}</td>", HttpUtility.HtmlEncode(row[column] as string));
						writer.Write("</tr>");
					}
					writer.Write("</table>");
					break;
				case ExportMode.Xml:
					DataSet set = new DataSet(metaClass.PluralName ?? className);
					set.Tables.Add(table);
					set.WriteXml(writer);
					break;
				case ExportMode.Vcf:
					foreach (DataRow row in table.Rows)
					{
						writer.WriteLine("BEGIN:VCARD");
						writer.WriteLine("VERSION:3.0");
						writer.WriteLine("FN:" + (row[metaClass.TitleFieldName] as string));
						foreach (MetaField field in metaClass.Fields)
							if (field.TypeName == MetaFieldType.EMail && !String.IsNullOrEmpty(row[field.Name] as string))
								writer.WriteLine("EMAIL;TYPE=INTERNET:" + row[field.Name]);
						writer.WriteLine("END:VCARD");
					}
					break;
				default:
					throw new ArgumentOutOfRangeException("mode");
			}
		}
	}
}
