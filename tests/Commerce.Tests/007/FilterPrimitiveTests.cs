using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.UI.Web.Apps.MetaUIEntity.Primitives;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The "in" filter primitives of the business-foundation list filters (Text.Filter.@.@.In and
	/// Url.Filter.@.@.In): the values typed one a line become the condition's value, and the label
	/// shows the first one.
	/// </summary>
	[Collection("ServiceLocator")]
	public class FilterPrimitiveTests
	{
		private static T Primitive<T>() where T : UserControl, new()
		{
			// Under Mono a config section first read after System.Web has started comes back null, so
			// the commerce security section is read before a request is made up.
			_ = Mediachase.Commerce.Security.Configuration.SecurityConfigurationSection.Instance;
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Customer/List.aspx", ""), new HttpResponse(new StringWriter()));
			T control = new T();
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (typeof(Control).IsAssignableFrom(f.FieldType))
				{
					Control child = (Control)Activator.CreateInstance(f.FieldType);
					child.ID = f.Name;
					control.Controls.Add(child);
					f.SetValue(control, child);
				}
			}
			// The page that hosts the filter; built without its constructor, which reads the web configuration.
			control.Page = (Page)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Page));
			return control;
		}

		private static void Type<T>(T control, string text)
		{
			((HtmlTextArea)typeof(T).GetField("taText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control)).Value = text;
			typeof(T).GetMethod("GetValue", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, null);
		}

		private static string Label(Control control)
		{
			return ((Label)control.FindControl("lblText")).Text;
		}

		[Fact]
		public void TypedLinesBecomeTheValueAndClearingResetsTheFilter()
		{
			Url_Filter__In url = Primitive<Url_Filter__In>();
			((IConditionValue)url).BindData(null, null, null, null);
			Assert.Equal(new[] { "http://www.site.com/" }, (string[])url.Value);

			Type(url, "http://shop.example/a\r\n");
			Assert.Equal(new[] { "http://shop.example/a" }, (string[])url.Value);
			Assert.Equal("http://shop.example/a", Label(url));

			Type(url, "");
			Assert.Empty((string[])url.Value);
			Assert.Equal("http://www.site.com/", Label(url));

			Text_Filter__In text = Primitive<Text_Filter__In>();
			Type(text, "\nred\n\n");
			Assert.Equal(new[] { "red" }, (string[])text.Value);
			Assert.Equal("red", Label(text));
			Type(text, "");
			Assert.Equal("Text", Label(text));
		}
	}
}
