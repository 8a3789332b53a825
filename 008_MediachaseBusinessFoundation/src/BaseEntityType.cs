using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Core;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Summary description for BaseType
	/// </summary>
	public class BaseEntityType : System.Web.UI.UserControl
	{
        public BaseEntityType()
		{
		}

		string fieldName;
		EntityObject dataItem;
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
		public EntityObject DataItem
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
					// With the field "title" (any letter case) and no property of that name, the
					// label comes from the meta class's title field. DataItem and FieldName must
					// be set before this getter runs.
					if (FieldName.ToLower() == "title" && DataItem.Properties[FieldName] == null)
					{
						MetaClass mc = MetaDataWrapper.GetMetaClassByName(DataItem.MetaClassName);
						fname = mc.TitleFieldName;
					}

					MetaField propMeta = MetaDataWrapper.GetMetaFieldByName(DataItem.MetaClassName, fname);
					// If no label was set, one is built each time from the meta field's friendly
					// name with a colon added, for example "Subject:".
					return propMeta.FriendlyName + ":";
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
