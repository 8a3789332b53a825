using Mediachase.Data.Provider.Internal;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Core;

namespace Mediachase.BusinessFoundation
{
    /// <summary>
    /// MetaObject-based counterpart of CustomColumnBaseEntityType. It carries the same column
    /// settings on top of BaseType.
    /// </summary>
    public class CustomColumnBaseType : BaseType
    {
		private string className;
		private string viewName;
		private string place;
		private string primaryKeyIdField;
		private string columnId;

		/// <summary>
		/// Gets or sets the name of the class.
		/// </summary>
		/// <value>The name of the class.</value>
		public string ClassName
		{
			get
			{
				return className;
			}
			set
			{
				className = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the name of the view.
		/// </summary>
		/// <value>The name of the view.</value>
		public string ViewName
		{
			get
			{
				return viewName;
			}
			set
			{
				viewName = value;
			}
		}

		/// <summary>
		/// Gets or sets the place.
		/// </summary>
		/// <value>The place.</value>
		public string Place
		{
			get
			{
				return place;
			}
			set
			{
				place = value;
			}
		}

		/// <summary>
		/// Gets or sets the primary key id field.
		/// </summary>
		/// <value>The primary key id field.</value>
		public string PrimaryKeyIdField
		{
			get
			{
				return primaryKeyIdField;
			}
			set
			{
				primaryKeyIdField = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the column id.
		/// </summary>
		/// <value>The column id.</value>
		public string ColumnId
		{
			get
			{
				return columnId;
			}
			set
			{
				columnId = value;
			}
		}
    }
}
