using System.Xml.Serialization;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Sql.Management;


namespace Mediachase.BusinessFoundation.Data.Meta
{
	#region IMetaObjectPropertyBinder
	/// <summary>
	/// Represents interface of load metaobject property
	/// </summary>
	public interface IMetaObjectPropertyBinder
	{
		/// <summary>
		/// Pres the load.
		/// </summary>
		/// <param name="metaObject">The meta object.</param>
		/// <param name="property">The property.</param>
		/// <param name="rowSource">The row source.</param>
		void PreLoad(MetaObject metaObject, MetaObjectProperty property, CustomTableRow rowSource);

		/// <summary>
		/// Posts the load.
		/// </summary>
		/// <param name="metaObject">The meta object.</param>
		/// <param name="property">The property.</param>
		void PostLoad(MetaObject metaObject, MetaObjectProperty property);

		/// <summary>
		/// Presaves the specified meta object.
		/// </summary>
		/// <param name="metaObject">The meta object.</param>
		/// <param name="property">The property.</param>
		/// <param name="rowSource">The row source.</param>
		void PreSave(MetaObject metaObject, MetaObjectProperty property, CustomTableRow rowSource);

		/// <summary>
		/// Posts the save.
		/// </summary>
		/// <param name="metaObject">The meta object.</param>
		/// <param name="property">The property.</param>
		void PostSave(MetaObject metaObject, MetaObjectProperty property);

		/// <summary>
		/// Deletes the property data.
		/// </summary>
		/// <param name="metaObject">The meta object.</param>
		/// <param name="property">The property.</param>
		/// <param name="rowSource">The row source.</param>
		void Delete(MetaObject metaObject, MetaObjectProperty property, CustomTableRow rowSource);

		/// <summary>
		/// Called by CheckSystemModel when creating table for meta class
		/// </summary>
		/// <param name="config">The config.</param>
		/// <param name="field">The field.</param>
		void InitTableConfig(TableConfig config, MetaField field);
	}
	#endregion //IMetaObjectPropertyBinder
}
