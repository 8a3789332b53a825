using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Summary description for BaseFilter
	/// </summary>
	public abstract class BaseFilter : System.Web.UI.UserControl
	{
		/// <summary>
		/// Binds the data.
		/// </summary>
		public abstract void BindData();

		/// <summary>
		/// Gets or sets the field.
		/// </summary>
		/// <value>The field.</value>
		public MetaField Field
		{
			get
			{
				return field;
			}
			set
			{
				field = value;
			}
		}

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>The type.</value>
		public abstract FilterElementType Type
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public virtual object Value
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the interval value1.
		/// </summary>
		/// <value>The interval value1.</value>
		public virtual object IntervalValue1
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the interval value2.
		/// </summary>
		/// <value>The interval value2.</value>
		public virtual object IntervalValue2
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [value is template].
		/// </summary>
		/// <value><c>true</c> if [value is template]; otherwise, <c>false</c>.</value>
		public virtual bool ValueIsTemplate
		{
			get
			{
				return false;
			}
			set
			{
			}
		}
		
		/// <summary>
		/// Gets the filter condition control.
		/// </summary>
		/// <value>The filter condition control.</value>
		public abstract ConditionControl FilterConditionControl
		{
			get;
		}

		private MetaField field;
	}
}
