using System.Web.UI;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Summary description for BaseGroup
	/// </summary>
    public abstract class BaseGroup : System.Web.UI.UserControl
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
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public virtual Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection Value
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
		/// Gets or sets the name of the view.
		/// </summary>
		/// <value>The name of the view.</value>
		public virtual string ViewName
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		private MetaField field;
    }
}
