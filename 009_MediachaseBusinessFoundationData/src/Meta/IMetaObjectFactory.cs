using System.Data.SqlTypes;
using System.Xml.Serialization;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Sql.Management;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	#region IMetaObjectFactory
	/// <summary>
	/// Represents interface of meta object factory.
	/// </summary>
	public interface IMetaObjectFactory
	{
		/// <summary>
		/// Determines whether instance of class can be created.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <returns>
		/// 	<c>true</c> if this instance can be created; otherwise, <c>false</c>.
		/// </returns>
		bool CanCreate(MetaClass metaClass);
		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <returns></returns>
		MetaObject CreateInstance(MetaClass metaClass);
		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="primaryKeyId">The primary key id.</param>
		/// <returns></returns>
		MetaObject CreateInstance(MetaClass metaClass, PrimaryKeyId primaryKeyId);
		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="row">The row.</param>
		/// <returns></returns>
		MetaObject CreateInstance(MetaClass metaClass, CustomTableRow row);
	}
	#endregion //IMetaObjectFactory
}
