using System;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization;
using Mediachase.BusinessFoundation.Data.Modules;
using Mediachase.BusinessFoundation.Data.Sql;
using Microsoft.AspNetCore.Http;

namespace Mediachase.BusinessFoundation.Data
{
	/// <summary>
	/// The context of the business-foundation data layer: the database (<see cref="SqlContext"/>),
	/// the meta model loaded from it, the current user and per-context attributes and cache.
	/// </summary>
	public class DataContext
	{
		#region Static
		/// <summary>
		/// Within a web request the current context is kept in HttpContext.Items; outside one, in a
		/// thread-static field.
		/// </summary>
		static readonly Injected<IHttpContextAccessor> _httpContextAccessor;
		private static readonly object _dataContextKey = new Object();

		[ThreadStatic]
		private static DataContext _current;

		/// <summary>
		/// The user id that triggers and system work run as.
		/// </summary>
		public static readonly object SystemUser = Guid.Empty;

		/// <summary>
		/// Raised when the meta model has been loaded from the database, before it is cached; the
		/// sender is the <see cref="MetaClassManager"/>.
		/// </summary>
		public static event EventHandler MetaModelLoaded;

		/// <summary>
		/// Gets or sets the current context; setting it also makes its <see cref="SqlContext"/>
		/// the current one. Null when none is set.
		/// </summary>
		public static DataContext Current
		{
			get
			{
				return _httpContextAccessor.Service.HttpContext != null ?
					_httpContextAccessor.Service.HttpContext.Items[_dataContextKey] as DataContext :
					_current;
			}
			set
			{
				if (_httpContextAccessor.Service.HttpContext != null)
					_httpContextAccessor.Service.HttpContext.Items[_dataContextKey] = value;
				else
					_current = value;

				if (value != null)
					SqlContext.Current = value.SqlContext;
			}
		}

		/// <summary>
		/// Drops the cached meta model when the transaction rolls back.
		/// </summary>
		public static void RegisterResetMetaModelCallback(TransactionScope scope)
		{
			if (scope == null)
				throw new ArgumentNullException("scope");
			SqlSerializer.RegisterResetCallback(scope);
		}

		/// <summary>
		/// Runs the callback when the current transaction completes, or at once (as successful)
		/// when there is no transaction.
		/// </summary>
		public static void RegisterTransactionCallback(TransactionCallback callback, object state)
		{
			if (callback == null)
				throw new ArgumentNullException("callback");

			SqlContext sqlContext = SqlContext.Current;
			if (sqlContext != null && sqlContext.TransactionScope != null)
				sqlContext.TransactionScope.AddCallback(callback, state);
			else
				callback(true, state);
		}

		/// <summary>
		/// Raises <see cref="MetaModelLoaded"/>.
		/// </summary>
		public static void RaiseMetaModelLoaded(MetaClassManager metaModel)
		{
			EventHandler handler = MetaModelLoaded;
			if (handler != null)
				handler(metaModel, EventArgs.Empty);
		}
		#endregion

		#region Fields
		private SqlContext _sqlContext;
		private object _currentUserId;
		private TimeZone _currentUserTimeZone = TimeZone.CurrentTimeZone;
		private AttributeCollection _attributes = new AttributeCollection();
		private DataContextCache _cache = new DataContextCache();
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance over the database with the connection string.
		/// </summary>
		public DataContext(string connectionString)
			: this(new SqlContext(connectionString))
		{
		}

		/// <summary>
		/// Initializes a new instance over the SQL context.
		/// </summary>
		public DataContext(SqlContext sqlContext)
		{
			if (sqlContext == null)
				throw new ArgumentNullException("sqlContext");
			_sqlContext = sqlContext;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the SQL context.
		/// </summary>
		public SqlContext SqlContext
		{
			get { return _sqlContext; }
		}

		/// <summary>
		/// Gets the meta model of the database; it is loaded once and cached.
		/// </summary>
		public MetaClassManager MetaModel
		{
			get { return SqlSerializer.Deserialize(); }
		}

		/// <summary>
		/// Gets or sets the id of the current user.
		/// </summary>
		public object CurrentUserId
		{
			get { return _currentUserId; }
			set { _currentUserId = value; }
		}

		/// <summary>
		/// Gets or sets the time zone of the current user; date fields marked UseUserTimeZone are
		/// converted with it. The server's zone by default.
		/// </summary>
		public TimeZone CurrentUserTimeZone
		{
			get { return _currentUserTimeZone; }
			set { _currentUserTimeZone = value; }
		}

		/// <summary>
		/// Gets the attributes kept with this context.
		/// </summary>
		public AttributeCollection Attributes
		{
			get { return _attributes; }
		}

		/// <summary>
		/// Gets the object cache of this context.
		/// </summary>
		public DataContextCache Cache
		{
			get { return _cache; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Gets the meta class; null if there is none with the name, which its callers test for.
		/// </summary>
		public MetaClass GetMetaClass(string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			return this.MetaModel.MetaClasses[name];
		}

		/// <summary>
		/// Gets the registered field type; throws if there is none with the name.
		/// </summary>
		public MetaFieldType GetMetaFieldType(string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			MetaFieldType type = this.MetaModel.RegisteredTypes[name];
			if (type == null)
				throw new ArgumentException("Unknown meta field type name = " + name, "name");
			return type;
		}

		/// <summary>
		/// Gets the data storage of the module, or null.
		/// </summary>
		public ModuleDataStorage GetModuleDataStorage(string moduleName)
		{
			if (moduleName == null)
				throw new ArgumentNullException("moduleName");
			return this.MetaModel.ModuleDataStorages[moduleName];
		}

		/// <summary>
		/// Begins a transaction; a transaction begun inside another is part of it.
		/// </summary>
		public TransactionScope BeginTransaction()
		{
			return new TransactionScope(this.SqlContext.BeginTransaction());
		}

		/// <summary>
		/// Saves the meta model to the database.
		/// </summary>
		public void SaveMetaModel()
		{
			SqlSerializer.Serialize(this.MetaModel);
		}
		#endregion
	}
}
