using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.UI;
using EPiServer.Commerce.Storage;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Manager.Core.MetaData.Controls;
using Mediachase.Commerce.Manager.Core.MetaData.MetaControls;
using Mediachase.MetaDataPlus.Configurator;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The metadata field editors: a value loaded into the editor (DataBind) is read back into the
	/// edited item (UpdateExtendedItem); an invalid value is refused.
	/// </summary>
	public class MetaFieldEditorTests
	{
		private class Item : IExtendedProperties
		{
			private readonly Hashtable _properties = new Hashtable();
			public Hashtable Properties { get { return _properties; } }
		}

		private static MetaField Field(string name, bool allowNulls)
		{
			// Meta fields are loaded from the meta-data database; the editors read only their
			// names and flags, so one is built as the loader builds a new one.
			ConstructorInfo ctor = typeof(MetaField).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic)[0];
			foreach (ConstructorInfo c in typeof(MetaField).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic))
			{
				if (c.GetParameters().Length > 2)
					ctor = c;
			}
			return (MetaField)ctor.Invoke(new object[] { null, "Mediachase.Commerce.Catalog", name, name + " label", "desc", null, 0, allowNulls, false, false, false });
		}

		/// <summary>
		/// Creates the editor with the controls its markup declares, as the page parser does.
		/// </summary>
		private static T Editor<T>(string fieldName, bool allowNulls, object value) where T : ExtendedPropertyControlBase, new()
		{
			T editor = new T();
			for (Type t = typeof(T); t != typeof(ExtendedPropertyControlBase); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Control).IsAssignableFrom(f.FieldType) && f.GetValue(editor) == null)
					{
						Control child = (Control)Activator.CreateInstance(f.FieldType);
						child.ID = f.Name;
						editor.Controls.Add(child);
						f.SetValue(editor, child);
					}
				}
			}
			editor.MetaField = Field(fieldName, allowNulls);
			editor.ExtendedItem = new Item();
			editor.ExtendedItem.Properties[fieldName] = value;
			return editor;
		}

		private static object RoundTrip<T>(object value) where T : ExtendedPropertyControlBase, new()
		{
			T editor = Editor<T>("F", true, value);
			editor.DataBind();
			editor.ExtendedItem.Properties["F"] = "overwritten";
			editor.UpdateExtendedItem();
			return editor.ExtendedItem.Properties["F"];
		}

		[Fact]
		public void EachEditorReadsBackTheValueItLoaded()
		{
			Assert.Equal(42, RoundTrip<IntegerControl>(42));
			Assert.Equal(12.5m, RoundTrip<DecimalControl>(12.5m));
			Assert.Equal(9.99m, RoundTrip<MoneyControl>(9.99m));
			Assert.Equal("short text", RoundTrip<ShortStringControl>("short text"));
			Assert.Equal("a@b.example", RoundTrip<EmailControl>("a@b.example"));
			Assert.Equal("http://shop.example/", RoundTrip<URLControl>("http://shop.example/"));
			Assert.Equal("line one\nline two", RoundTrip<LongStringControl>("line one\nline two"));
			Assert.Equal("<p>long <b>html</b></p>", RoundTrip<LongHtmlStringControl>("<p>long <b>html</b></p>"));
		}

		[Fact]
		public void BooleanEditorSelectsAndReadsTheValue()
		{
			BooleanEditControl editor = new BooleanEditControl();
			System.Web.UI.WebControls.RadioButtonList list = new System.Web.UI.WebControls.RadioButtonList();
			list.Items.Add("True");
			list.Items.Add("False");
			typeof(BooleanEditControl).GetField("MySelectList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(editor, list);

			Assert.Throws<FormatException>(() => editor.IsSelected);
			editor.IsSelected = false;
			Assert.False(editor.IsSelected);
			editor.IsSelected = true;
			Assert.True(editor.IsSelected);
		}

		[Fact]
		public void EmptyValueIsNullWhereAllowedAndRefusedWhereNot()
		{
			Assert.Null(RoundTrip<IntegerControl>(null));
			Assert.Null(RoundTrip<EmailControl>(null));

			EmailControl required = Editor<EmailControl>("F", false, null);
			required.DataBind();
			required.ExtendedItem.Properties["F"] = "kept";
			Assert.Throws<InvalidOperationException>(() => required.UpdateExtendedItem());
			Assert.Equal("kept", required.ExtendedItem.Properties["F"]);
		}

		[Fact]
		public void IntegerEditorRejectsTextThatIsNoWholeNumber()
		{
			IntegerControl editor = Editor<IntegerControl>("F", true, 1);
			editor.DataBind();
			((System.Web.UI.WebControls.TextBox)editor.FindControl("MetaValueCtrl")).Text = "3000000000";
			Assert.Throws<OverflowException>(() => editor.UpdateExtendedItem());
			((System.Web.UI.WebControls.TextBox)editor.FindControl("MetaValueCtrl")).Text = "twelve";
			Assert.Throws<FormatException>(() => editor.UpdateExtendedItem());
			Assert.Equal(1, editor.ExtendedItem.Properties["F"]);
		}

		[Fact]
		public void DateEditorShowsTheStoredDateLocallyStoresItAsUtcAndRejectsTextThatIsNoDate()
		{
			DateTimePickerMetaControl editor = new DateTimePickerMetaControl();
			foreach (FieldInfo f in typeof(DateTimePickerMetaControl).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (typeof(Control).IsAssignableFrom(f.FieldType))
					f.SetValue(editor, Activator.CreateInstance(f.FieldType));
			Mediachase.Ibn.Web.UI.PickerControl picker = (Mediachase.Ibn.Web.UI.PickerControl)typeof(DateTimePickerMetaControl).GetField("DTClientControl1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
			DateTime utc = new DateTime(2026, 12, 14, 5, 30, 0, DateTimeKind.Utc);
			editor.MetaField = Field("Start", false);
			editor.MetaObject = new Mediachase.MetaDataPlus.MetaObject(null, 1);
			editor.MetaObject["Start"] = utc;

			editor.DataBind();
			Assert.Equal(utc.ToLocalTime(), picker.SelectedDate);
			Assert.True(picker.DateIsRequired);
			editor.MetaObject["Start"] = null;
			editor.Update();
			Assert.Equal(utc, editor.MetaObject["Start"]);

			picker.Text = "someday";
			Assert.Throws<FormatException>(() => editor.Update());
			Assert.Equal(utc, editor.MetaObject["Start"]);
		}
	}
}
