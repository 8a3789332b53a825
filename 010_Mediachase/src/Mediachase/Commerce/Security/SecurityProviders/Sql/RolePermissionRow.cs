using System;
using System.Data;
using System.Data.SqlClient;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Sql;

namespace Mediachase.Commerce.Security.SecurityProviders.Sql {
	/// <summary>
	/// Represents a single row in the [dbo].[RolePermission] table.
	/// </summary>
	internal class RolePermissionRow {
		#region Constants


	    /// <summary>
        /// Represents the [dbo].[RolePermission].[RolePermissionId] column.
        /// </summary>
        public const string ColumnRolePermissionId =  "RolePermissionId";


	    /// <summary>
        /// Represents the [dbo].[RolePermission].[RoleName] column.
        /// </summary>
        public const string ColumnRoleName =  "RoleName";


	    /// <summary>
        /// Represents the [dbo].[RolePermission].[Permission] column.
        /// </summary>
        public const string ColumnPermission =  "Permission";


		#endregion

		#region Fields

		private int? _RolePermissionId;
		private string _RoleName;
		private string _Permission;

		/// <summary>
		/// Rows start as Unchanged, so only the constructors and property setters decide whether
		/// Update writes anything.
		/// </summary>
		private DataRowState _state = DataRowState.Unchanged;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new row in the [dbo].[RolePermission] table.
		/// </summary>
		public RolePermissionRow() {
    		// A new row is marked Added so that Update inserts it instead of updating it.
    		_state = DataRowState.Added;


		}

		/// <summary>
		/// Loads a single row from the [dbo].[RolePermission] table.
		/// </summary>
		/// <param name="primaryKeyId">The identifier of the row that will be loaded.</param>
		/// <exception cref="ArgumentException">If the specified row was not found, the primaryKeyId is invalid.</exception>
		public RolePermissionRow(int primaryKeyId) {
    		// The reader is disposed before the constructor returns, whether or not the row was
    		// found.
    		using (IDataReader reader = DataHelper.Select("RolePermission", ColumnRolePermissionId, SqlDbType.Int, primaryKeyId)) {
    			// Only the first matching record is read, and no record at all raises
    			// ArgumentException naming the table, column and key.
    			if (reader.Read()) Load(reader);
				else throw new ArgumentException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Record with {0}.{1}={2} not found", "RolePermission", ColumnRolePermissionId, primaryKeyId), "primaryKeyId");
			}
		}

		/// <summary>
		/// Loads a single row from the [dbo].[RolePermission] table.
		/// </summary>
		public RolePermissionRow(IDataReader reader) {
			Load(reader);
		}

		#endregion

		#region Methods

		/// <summary>
        /// Loads a row from the database.
        /// </summary>
		protected void Load(IDataReader reader) {
			// Loading resets the state, so a reused instance is no longer treated as Added or
			// Modified.
			_state = DataRowState.Unchanged;
			// A database null here would fail the cast to int, so the key column must hold a
			// value.
			_RolePermissionId =	(int)SqlHelper.DBNull2Null(reader[ColumnRolePermissionId]);
			_RoleName =	(string)SqlHelper.DBNull2Null(reader[ColumnRoleName]);
			_Permission =	(string)SqlHelper.DBNull2Null(reader[ColumnPermission]);

			// Subclasses get the same reader after the base fields are set, so they can read extra
			// columns.
			OnLoad(reader);
		}

		/// <summary>
		/// Occurs after the row is loaded.
		/// </summary>
		protected virtual void OnLoad(IDataReader reader) {}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the primary key for this instance.
		/// </summary>
		public virtual int? PrimaryKeyId {
			get { return this._RolePermissionId; }
            // Setting the key leaves the state alone, so changing it alone does not cause Update
            // to write.
            set { this._RolePermissionId = value; }
		}

		/// <summary>
        /// Gets the [dbo].[RolePermission].[RolePermissionId] column value.
        /// </summary>
		public virtual int RolePermissionId {
			// This throws when the key is null, as on a new row before Update has inserted it.
			get { return this._RolePermissionId.Value; }
		}

		/// <summary>
        /// Gets or sets the [dbo].[RolePermission].[RoleName] column value.
        /// </summary>
		public virtual string RoleName {
			get { return this._RoleName; }
			set {
				this._RoleName = value;
				// An Added row stays Added, so a change made before the first save still leads to
				// an insert.
				if (this._state == DataRowState.Unchanged) this._state = DataRowState.Modified;
			}
		}

		/// <summary>
        /// Gets or sets the [dbo].[RolePermission].[Permission] column value.
        /// </summary>
		public virtual string Permission {
			get { return this._Permission; }
			set {
				this._Permission = value;
				if (this._state == DataRowState.Unchanged) this._state = DataRowState.Modified;
			}
		}

		#endregion

		#region List methods

		public static RolePermissionRow[] List() {
			System.Collections.ArrayList retVal = new System.Collections.ArrayList();
			using (IDataReader reader = DataHelper.List("RolePermission")) {
				while (reader.Read()) retVal.Add(new RolePermissionRow(reader));
			}

			return (RolePermissionRow[])retVal.ToArray(typeof(RolePermissionRow)); 
		}

		public static RolePermissionRow[] List(params SortingElement[] sorting) {
			System.Collections.ArrayList retVal = new System.Collections.ArrayList();
			using (IDataReader reader = DataHelper.List("RolePermission", sorting)) {
				while (reader.Read()) retVal.Add(new RolePermissionRow(reader));
			}

			return (RolePermissionRow[])retVal.ToArray(typeof(RolePermissionRow)); 
		}

		public static RolePermissionRow[] List(params FilterElement[] filters) {
			System.Collections.ArrayList retVal = new System.Collections.ArrayList();
			using (IDataReader reader = DataHelper.List("RolePermission", filters)) {
				while (reader.Read()) retVal.Add(new RolePermissionRow(reader));
			}

			return (RolePermissionRow[])retVal.ToArray(typeof(RolePermissionRow)); 
		}

		public static RolePermissionRow[] List(FilterElementCollection filters, SortingElementCollection sorting) {
			System.Collections.ArrayList retVal = new System.Collections.ArrayList();
			using (IDataReader reader = DataHelper.List("RolePermission", filters, sorting)) {
				while (reader.Read()) retVal.Add(new RolePermissionRow(reader));
			}

			return (RolePermissionRow[])retVal.ToArray(typeof(RolePermissionRow)); 
		}

		public static RolePermissionRow[] List(FilterElementCollection filters, SortingElementCollection sorting, int start, int count) {
			System.Collections.ArrayList retVal = new System.Collections.ArrayList();
			using (IDataReader reader = DataHelper.List("RolePermission", filters, sorting)) {
				// Paging is done on the client: with start 10 and count 5, ten rows are read and
				// dropped, then the next five are kept. Reading stops once count reaches zero, so
				// a count of zero or less returns an empty array.
				while (reader.Read() && count > 0) {
					if (start == 0) {
						retVal.Add(new RolePermissionRow(reader));
						count--;
					}
					else start--;
				}
			}

			return (RolePermissionRow[])retVal.ToArray(typeof(RolePermissionRow)); 
		}

		public static RolePermissionRow[] List(SortingElementCollection sorting, int start, int count) {
			System.Collections.ArrayList retVal = new System.Collections.ArrayList();
			// Here sorting must not be null, because ToArray is called on it before the query
			// runs.
			using (IDataReader reader = DataHelper.List("RolePermission", sorting.ToArray())) {
				while (reader.Read() && count > 0) {
					if (start == 0) {
						retVal.Add(new RolePermissionRow(reader));
						count--;
					}
					else start--;
                }
			}

			return (RolePermissionRow[])retVal.ToArray(typeof(RolePermissionRow)); 
		}

		public static int GetTotalCount(params FilterElement[] filters) {
    		return DataHelper.GetTotalCount("RolePermission", filters);
		}

		/// <summary>
		/// The caller owns the open reader and must dispose it.
		/// </summary>
		public static IDataReader GetReader() {
			return DataHelper.List("RolePermission");
		}

		public static IDataReader GetReader(params FilterElement[] filters) {
			return DataHelper.List("RolePermission", filters);
		}

		public static IDataReader GetReader(FilterElementCollection filters, SortingElementCollection sorting) {
			return DataHelper.List("RolePermission", filters, sorting);
		}

		public static DataTable GetTable() {
			return DataHelper.GetDataTable("RolePermission");
		}

		public static DataTable GetTable(params FilterElement[] filters) {
			return DataHelper.GetDataTable("RolePermission", filters);
		}

		#endregion

		#region Update methods

		/// <summary>
		/// Deleted and Unchanged rows are skipped, so calling Update on them does nothing.
		/// </summary>
		public virtual void Update() {
			if (this._state == DataRowState.Modified) {
				DataHelper.Update("RolePermission",
					SqlHelper.SqlParameter("@RolePermissionId", SqlDbType.Int, _RolePermissionId),
					SqlHelper.SqlParameter("@RoleName", SqlDbType.NVarChar, 256, _RoleName),
					SqlHelper.SqlParameter("@Permission", SqlDbType.NVarChar, 256, _Permission));

			}
			else if (this._state == DataRowState.Added) {
				// The key generated by the database is stored back, so RolePermissionId can be
				// read after the insert. The row is then Unchanged, so a later change is
				// written by an update rather than inserted again.
				_RolePermissionId = (int)DataHelper.Insert("RolePermission", ColumnRolePermissionId,
					SqlHelper.SqlParameter("@RolePermissionId", SqlDbType.Int, _RolePermissionId),
					SqlHelper.SqlParameter("@RoleName", SqlDbType.NVarChar, 256, _RoleName),
					SqlHelper.SqlParameter("@Permission", SqlDbType.NVarChar, 256, _Permission));
				_state = DataRowState.Unchanged;

			}
		}

		#endregion

		#region Delete methods

		public virtual void Delete() {
			// The state is set to Deleted before the delete runs, so the instance is marked
			// Deleted even if the database call throws.
			this._state = DataRowState.Deleted;
			// This throws on a row that was never saved, because it has no key.
			Delete(RolePermissionId);
		}

        public static void Delete(int primaryKeyId) {
			DataHelper.Delete("RolePermission", ColumnRolePermissionId, SqlDbType.Int, primaryKeyId);
		}

		#endregion
	}
}
