/*
 * Uses a radio button list as a true/false editor: IsSelected selects the item matching the
 * boolean's text ("True"/"False") and parses the selected value back.
 */
using System;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Core.Controls
{
	public partial class BooleanEditControl : Mediachase.Web.Console.BaseClasses.CoreBaseUserControl
	{
        public bool Enabled
        {
            get { return MySelectList.Enabled; }
            set { MySelectList.Enabled = value; }
        }

        public bool IsSelected
        {
            set { ManagementHelper.SelectRadioListItem(MySelectList, value.ToString()); }
            // bool.Parse throws when nothing is selected, because SelectedValue is then empty.
            get { return bool.Parse(MySelectList.SelectedValue); }
        }

		protected void Page_Load(object sender, System.EventArgs e)
		{	
		}

		public override void DataBind()
		{
			base.DataBind();
		}
	}
}
