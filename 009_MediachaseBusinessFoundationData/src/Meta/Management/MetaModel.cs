/*
 * Facade over a storage provider for the meta model, where every member delegates to Provider. The
 * constructor installs a SQL provider initialized under the name 'McSqlMetaModel' with empty
 * settings. The Provider setter lets another provider be swapped in after construction.
 */
using System.Collections.Specialized;
using Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	public class MetaModel
	{
		private MetaModelStorageProvider _provider;
		public MetaModel()
		{
			this.Provider = new SqlMetaModelStorageProvider();
			this.Provider.Initialize("McSqlMetaModel", new NameValueCollection());
		}

		public MetaModelStorageProvider Provider
		{
			get { return _provider; }
			set { _provider = value; }
		}

		public MetaFieldType[] RegisteredTypes
		{
			// Asks the provider on every read; nothing is cached here.
			get { return Provider.GetMetaFieldTypes(); }
		}

		public string[] MetaClasses
		{
			get { return Provider.GetMetaClassNames(); }
		}

		public MetaClass GetMetaClass(string metaClassName)
		{
			return Provider.GetMetaClass(metaClassName);
		}

		#region GetMetaViews
		public MetaView[] GetMetaViews(string metaClassName)
		{
			return Provider.GetMetaViews(metaClassName);
		}
		#endregion
	}
}
