using System;
using System.Reflection;
using System.Web.UI;
using Mediachase.Ibn.Web.UI.MetaDataBase.Primitives;
using Mediachase.Ibn.Web.UI.MetaUI.Primitives;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The business-foundation edit and manage primitives that the form builder loads for a field:
	/// a value given to the primitive is read back, and text it cannot read is refused.
	/// </summary>
	public class BusinessFoundationPrimitiveTests
	{
		/// <summary>
		/// Creates the primitive with the controls its markup declares, as the page parser does.
		/// </summary>
		private static T Primitive<T>() where T : Control, new()
		{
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
			return control;
		}

		[Fact]
		public void EditPrimitivesReadBackTheValueTheyWereGivenAndRefuseTextThatIsNoDate()
		{
			EMail_Edit email = Primitive<EMail_Edit>();
			email.AllowNulls = true;
			email.Value = " info@shop.example ";
			Assert.Equal("info@shop.example", email.Value);
			email.Value = null;
			Assert.Equal("info@shop.example", email.Value);
			((System.Web.UI.WebControls.TextBox)email.FindControl("txtValue")).Text = " ";
			Assert.Null(email.Value);
			email.AllowNulls = false;
			Assert.Equal(String.Empty, email.Value);

			DateTime_Edit date = Primitive<DateTime_Edit>();
			date.AllowNulls = true;
			Assert.Null(date.Value);
			DateTime start = new DateTime(2026, 12, 14, 9, 30, 0);
			date.Value = start;
			Assert.Equal(start, date.Value);
			((System.Web.UI.WebControls.TextBox)date.FindControl("dtcValue")).Text = "someday";
			Assert.Throws<FormatException>(() => date.Value);
		}

		[Fact]
		public void FloatFieldSettingsAreReadBackAndTextThatIsNoNumberIsRefused()
		{
			Float_Manage manage = Primitive<Float_Manage>();
			manage.BindData(null, "Float");
			Assert.Equal(-1000000000000d, manage.FieldAttributes["MinValue"]);
			Assert.Equal(1000000000000d, manage.FieldAttributes["MaxValue"]);
			Assert.Equal("0", manage.GetDefaultValue(true));

			((System.Web.UI.WebControls.TextBox)manage.FindControl("txtMaxValue")).Text = "";
			((System.Web.UI.WebControls.TextBox)manage.FindControl("txtDefaultValue")).Text = (2.5).ToString();
			Assert.False(manage.FieldAttributes.ContainsKey("MaxValue"));
			Assert.Equal("2.5", manage.GetDefaultValue(true));
			((System.Web.UI.WebControls.TextBox)manage.FindControl("txtMinValue")).Text = "low";
			Assert.Throws<FormatException>(() => manage.FieldAttributes);
		}
	}
}
