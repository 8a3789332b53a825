/*
 * Base for editors whose value sits in a TextBox with ID MetaValueCtrl, saving and reading that
 * text for the bound meta field.
 */
#region

using Mediachase.Commerce.Manager.Core.MetaData;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider.Internal.Extensions;

#endregion

namespace Mediachase.Commerce.Manager.Core.MetaData.MetaControls
{
	/// <summary>
	///		Textbox as control
	/// </summary>
	public abstract class TextUserControlBase : MetaControlBase
	{

		public override void Update()
		{
			// If no such TextBox exists, Update writes nothing.
			System.Web.UI.WebControls.TextBox ctrl = this.FindControl("MetaValueCtrl") as System.Web.UI.WebControls.TextBox;
			if (ctrl == null)
				return;
			MetaHelper.SetMetaFieldValue(MDContext,
				MetaObject,
				MetaField.Name,
				new object[] { ctrl.Text.NullIfEmpty() });
		}

		protected override object GetControlValue()
		{
			System.Web.UI.WebControls.TextBox ctrl = this.FindControl("MetaValueCtrl") as System.Web.UI.WebControls.TextBox;
			// Empty text reads back as null, as does a missing text box.
			if (ctrl == null || string.IsNullOrEmpty(ctrl.Text))
				return null;
			else
				return ctrl.Text;
		}
	}
}
