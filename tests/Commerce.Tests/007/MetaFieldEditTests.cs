using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Manager.Core.MetaData.Admin;
using Mediachase.Commerce.Orders;
using Mediachase.MetaDataPlus.Configurator;
using Microsoft.Extensions.Options;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// A meta field added to an order and to a catalog meta class through the admin pages' field editor, pointed
	/// at its meta-data context by the host page's init as the shell runs it, on the database stand-in.
	/// </summary>
	[Collection("ServiceLocator")]
	public class MetaFieldEditTests
	{
		private static MetaFieldEditControl Editor(object host, string field, MetaClass metaClass, string name)
		{
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx",
				"FieldNamespace=" + metaClass.Namespace + "&class=" + metaClass.Id), new HttpResponse(new StringWriter()));
			var editor = new MetaFieldEditControl();
			foreach (var control in new[] { "tbName", "tbFriendlyName", "tbDescription", "tbLength" })
				typeof(MetaFieldEditControl).GetField(control, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(editor, new TextBox());
			var type = new DropDownList();
			type.Items.Add(new ListItem("ShortString"));
			typeof(MetaFieldEditControl).GetField("ddlDataType", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(editor, type);
			typeof(MetaFieldEditControl).GetField("chkAllowNulls", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(editor, new CheckBox { Checked = true });
			((TextBox)typeof(MetaFieldEditControl).GetField("tbName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor)).Text = name;
			((TextBox)typeof(MetaFieldEditControl).GetField("tbLength", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor)).Text = "64";

			host.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(host, editor);
			host.GetType().GetMethod("OnInit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(host, new object[] { EventArgs.Empty });
			return editor;
		}

		private static void Save(MetaFieldEditControl editor)
		{
			try
			{
				typeof(MetaFieldEditControl).GetMethod("SaveButton_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { null, EventArgs.Empty });
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		[Fact]
		public void A_field_is_added_to_an_order_meta_class_and_a_taken_or_invalid_name_is_refused()
		{
			using (new CommerceDatabaseHost("ReadWrite"))
			{
				string name = "GiftNote" + Guid.NewGuid().ToString("N").Substring(0, 8);
				MetaClass cart = MetaClass.Load(OrderContext.MetaDataContext, "ShoppingCart");

				Save(Editor(new Mediachase.Commerce.Manager.Order.MetaFieldEdit(), "MetaFieldEditControl1", cart, name));

				Assert.Contains(name, MetaClass.Load(OrderContext.MetaDataContext, "ShoppingCart").MetaFields.Select(f => f.Name));
				Assert.Equal(cart.Namespace, MetaField.Load(OrderContext.MetaDataContext, name).Namespace);

				Assert.Throws<ArgumentException>(() => Save(Editor(new Mediachase.Commerce.Manager.Order.MetaFieldEdit(), "MetaFieldEditControl1", cart, name)));
				Assert.Throws<ArgumentException>(() => Save(Editor(new Mediachase.Commerce.Manager.Order.MetaFieldEdit(), "MetaFieldEditControl1", cart, "2 words")));
				Assert.Null(MetaField.Load(OrderContext.MetaDataContext, "2 words"));
			}
		}

		[Fact]
		public void A_field_is_added_to_a_catalog_meta_class()
		{
			using (new CommerceDatabaseHost("ReadWrite"))
			{
				new DefaultCatalogMetaDataModule(Options.Create(new CatalogOptions())).EnsureDefaultMetaData();
				string name = "Vintage" + Guid.NewGuid().ToString("N").Substring(0, 8);
				MetaClass entry = MetaClass.Load(CatalogContext.MetaDataContext, "CatalogEntry");

				Save(Editor(new Mediachase.Commerce.Manager.Catalog.MetaFieldEdit(), "MetaFieldEditControl1", entry, name));

				Assert.Contains(name, MetaClass.Load(CatalogContext.MetaDataContext, "CatalogEntry").MetaFields.Select(f => f.Name));
			}
		}
	}
}
