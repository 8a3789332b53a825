using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mediachase.Data.Provider.Internal;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Summary description for BaseType
	/// </summary>
    public class BaseType : System.Web.UI.UserControl
	{
        public BaseType()
		{
		}

		string fieldName;
		MetaObject dataItem;
		string label;
		bool showLabel = true;

		/// <summary>
		/// Gets or sets the name of the field.
		/// </summary>
		/// <value>The name of the field.</value>
		public string FieldName
		{
			get
			{
				return fieldName;
			}
			set
			{
				fieldName = value;
			}
		}

		/// <summary>
		/// Gets or sets the data item.
		/// </summary>
		/// <value>The data item.</value>
		public MetaObject DataItem
		{
			get
			{
				return dataItem;
			}
			set
			{
				dataItem = value;
			}
		}

		/// <summary>
		/// Gets or sets the label.
		/// </summary>
		/// <value>The label.</value>
		public string Label
		{
			get
			{
				if (label == null)
				{
					string fname = FieldName;
					// Same title fallback as in BaseEntityType, but it reads the title field name
					// from the object's own meta type. DataItem and FieldName must be set.
					if (FieldName.ToLower() == "title" && DataItem.Properties[FieldName] == null)
						fname = DataItem.GetMetaType().TitleFieldName;

					// The property must exist on DataItem for the chosen name; a missing one leads
					// to a failure at the next line.
					MetaObjectProperty prop = DataItem.Properties[fname];
					return prop.GetMetaType().FriendlyName + ":";
				}
				else
				{
					return label;
				}
			}
			set
			{
				label = value;
			}
		}

		/// <summary>
		/// Gets or sets the show label.
		/// </summary>
		/// <value>The show label.</value>
		public bool ShowLabel
		{
			get
			{
				return showLabel;
			}
			set
			{
				showLabel = value;
			}
		}
	}
}
