using System;
using System.Data;
using System.Data.SqlClient;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Sql;

namespace Mediachase.Commerce.Security.SecurityProviders.Sql {
	/// <summary>
	/// Represents a single row in the [dbo].[Security_RoleAssignment] table.
	/// </summary>
	internal class Security_RoleAssignmentRow {
		#region Constants


	    /// <summary>
        /// Represents the [dbo].[Security_RoleAssignment].[SecurityRoleAssignmentId] column.
        /// </summary>
        public const string ColumnSecurityRoleAssignmentId =  "SecurityRoleAssignmentId";


	    /// <summary>
        /// Represents the [dbo].[Security_RoleAssignment].[RoleParticipant] column.
        /// </summary>
        public const string ColumnRoleParticipant =  "RoleParticipant";


	    /// <summary>
        /// Represents the [dbo].[Security_RoleAssignment].[Role] column.
        /// </summary>
        public const string ColumnRole =  "Role";


	    /// <summary>
        /// Represents the [dbo].[Security_RoleAssignment].[Scope] column.
        /// </summary>
        public const string ColumnScope =  "Scope";


	    /// <summary>
        /// Represents the [dbo].[Security_RoleAssignment].[CheckMode] column.
        /// </summary>
        public const string ColumnCheckMode =  "CheckMode";


	    /// <summary>
        /// Represents the [dbo].[Security_RoleAssignment].[IsOnlyForOwner] column.
        /// </summary>
        public const string ColumnIsOnlyForOwner =  "IsOnlyForOwner";


		#endregion

		#region Fields

		private Guid? _SecurityRoleAssignmentId;
		private Guid _RoleParticipant;
		private string _Role;
		private string _Scope;
		private int? _CheckMode;
		private bool _IsOnlyForOwner;

		private DataRowState _state = DataRowState.Unchanged;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new row in the [dbo].[Security_RoleAssignment] table.
		/// </summary>
		public Security_RoleAssignmentRow() {
    		// A new row is marked Added so that Update inserts it. The nullable and optional
    		// columns begin empty, and the owner flag begins as false.
    		_state = DataRowState.Added;

			_Scope = null;
			_CheckMode = null;
			_IsOnlyForOwner = false;

		}

		/// <summary>
		/// Loads a single row from the [dbo].[Security_RoleAssignment] table.
		/// </summary>
		/// <param name="primaryKeyId">The identifier of the row that will be loaded.</param>
		/// <exception cref="ArgumentException">If the specified row was not found, the primaryKeyId is invalid.</exception>
		public Security_RoleAssignmentRow(Guid primaryKeyId) {
    		// The key is passed as a uniqueidentifier, and the reader is disposed before the
    		// constructor returns.
    		using (IDataReader reader = DataHelper.Select("Security_RoleAssignment", ColumnSecurityRoleAssignmentId, SqlDbType.UniqueIdentifier, primaryKeyId)) {
    			// Only the first matching record is used, and no record at all raises
    			// ArgumentException.
    			if (reader.Read()) Load(reader);
				else throw new ArgumentException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Record with {0}.{1}={2} not found", "Security_RoleAssignment", ColumnSecurityRoleAssignmentId, primaryKeyId), "primaryKeyId");
			}
		}

		/// <summary>
		/// Loads a single row from the [dbo].[Security_RoleAssignment] table.
		/// </summary>
		public Security_RoleAssignmentRow(IDataReader reader) {
			Load(reader);
		}

		#endregion

		#region Methods

		/// <summary>
        /// Loads a row from the database.
        /// </summary>
		protected void Load(IDataReader reader) {
			_state = DataRowState.Unchanged;
			// A database null in the key, participant or owner-flag columns would fail the casts
			// to Guid and bool, so those columns must hold values.
			_SecurityRoleAssignmentId =	(Guid)SqlHelper.DBNull2Null(reader[ColumnSecurityRoleAssignmentId]);
			_RoleParticipant =	(Guid)SqlHelper.DBNull2Null(reader[ColumnRoleParticipant]);
			_Role =	(string)SqlHelper.DBNull2Null(reader[ColumnRole]);
			_Scope =	(string)SqlHelper.DBNull2Null(reader[ColumnScope]);
			// CheckMode is the only value column read as nullable, so a database null stays null.
			_CheckMode =	(int?)SqlHelper.DBNull2Null(reader[ColumnCheckMode]);
			_IsOnlyForOwner =	(bool)SqlHelper.DBNull2Null(reader[ColumnIsOnlyForOwner]);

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
		public virtual Guid? PrimaryKeyId {
			get { return this._SecurityRoleAssignmentId; }
            // Setting the key here leaves the state alone, unlike the SecurityRoleAssignmentId
            // setter below.
            set { this._SecurityRoleAssignmentId = value; }
		}

		/// <summary>
        /// Gets or sets the [dbo].[Security_RoleAssignment].[SecurityRoleAssignmentId] column value.
        /// </summary>
		public virtual Guid SecurityRoleAssignmentId {
			// This throws when the key is null, which is the case for a new row until a key is
			// assigned.
			get { return this._SecurityRoleAssignmentId.Value; }
			set {
				this._SecurityRoleAssignmentId = value;
				// Changing the key on a loaded row marks it Modified, and Update then sends the
				// new key as its identifying value.
				if (this._state == DataRowState.Unchanged) this._state = DataRowState.Modified;
			}
		}

		/// <summary>
        /// Gets or sets the [dbo].[Security_RoleAssignment].[RoleParticipant] column value.
        /// </summary>
		public virtual Guid RoleParticipant {
			get { return this._RoleParticipant; }
			set {
				this._RoleParticipant = value;
				if (this._state == DataRowState.Unchanged) this._state = DataRowState.Modified;
			}
		}

		/// <summary>
        /// Gets or sets the [dbo].[Security_RoleAssignment].[Role] column value.
        /// </summary>
		public virtual string Role {
			get { return this._Role; }
			set {
				this._Role = value;
				if (this._state == DataRowState.Unchanged) this._state = DataRowState.Modified;
			}
		}

		/// <summary>
        /// Gets or sets the [dbo].[Security_RoleAssignment].[Scope] column value.
        /// </summary>
		public virtual string Scope {
			get { return this._Scope; }
			set {
				this._Scope = value;
				if (this._state == DataRowState.Unchanged) this._state = DataRowState.Modified;
			}
		}

		/// <summary>
        /// Gets or sets the [dbo].[Security_RoleAssignment].[CheckMode] column value.
        /// </summary>
		public virtual int? CheckMode {
			get { return this._CheckMode; }
			set {
				this._CheckMode = value;
				if (this._state == DataRowState.Unchanged) this._state = DataRowState.Modified;
			}
		}

		/// <summary>
        /// Gets or sets the [dbo].[Security_RoleAssignment].[IsOnlyForOwner] column value.
        /// </summary>
		public virtual bool IsOnlyForOwner {
			get { return this._IsOnlyForOwner; }
			set {
				this._IsOnlyForOwner = value;
				if (this._state == DataRowState.Unchanged) this._state = DataRowState.Modified;
			}
		}

		#endregion

		#region List methods

		public static Security_RoleAssignmentRow[] List() {
			System.Collections.ArrayList retVal = new System.Collections.ArrayList();
			using (IDataReader reader = DataHelper.List("Security_RoleAssignment")) {
				while (reader.Read()) retVal.Add(new Security_RoleAssignmentRow(reader));
			}

			return (Security_RoleAssignmentRow[])retVal.ToArray(typeof(Security_RoleAssignmentRow)); 
		}

		public static Security_RoleAssignmentRow[] List(params SortingElement[] sorting) {
			System.Collections.ArrayList retVal = new System.Collections.ArrayList();
			using (IDataReader reader = DataHelper.List("Security_RoleAssignment", sorting)) {
				while (reader.Read()) retVal.Add(new Security_RoleAssignmentRow(reader));
			}

			return (Security_RoleAssignmentRow[])retVal.ToArray(typeof(Security_RoleAssignmentRow)); 
		}

		public static Security_RoleAssignmentRow[] List(params FilterElement[] filters) {
			System.Collections.ArrayList retVal = new System.Collections.ArrayList();
			using (IDataReader reader = DataHelper.List("Security_RoleAssignment", filters)) {
				while (reader.Read()) retVal.Add(new Security_RoleAssignmentRow(reader));
			}

			return (Security_RoleAssignmentRow[])retVal.ToArray(typeof(Security_RoleAssignmentRow)); 
		}

		public static Security_RoleAssignmentRow[] List(FilterElementCollection filters, SortingElementCollection sorting) {
			System.Collections.ArrayList retVal = new System.Collections.ArrayList();
			using (IDataReader reader = DataHelper.List("Security_RoleAssignment", filters, sorting)) {
				while (reader.Read()) retVal.Add(new Security_RoleAssignmentRow(reader));
			}

			return (Security_RoleAssignmentRow[])retVal.ToArray(typeof(Security_RoleAssignmentRow)); 
		}

		public static Security_RoleAssignmentRow[] List(FilterElementCollection filters, SortingElementCollection sorting, int start, int count) {
			System.Collections.ArrayList retVal = new System.Collections.ArrayList();
			using (IDataReader reader = DataHelper.List("Security_RoleAssignment", filters, sorting)) {
				// Paging is done on the client, so skipped rows are still read from the database.
				// With start 20 and count 10, twenty rows are dropped and ten are returned. A
				// count of zero or less returns an empty array.
				while (reader.Read() && count > 0) {
					if (start == 0) {
						retVal.Add(new Security_RoleAssignmentRow(reader));
						count--;
					}
					else start--;
				}
			}

			return (Security_RoleAssignmentRow[])retVal.ToArray(typeof(Security_RoleAssignmentRow)); 
		}

		public static Security_RoleAssignmentRow[] List(SortingElementCollection sorting, int start, int count) {
			System.Collections.ArrayList retVal = new System.Collections.ArrayList();
			// Here sorting must not be null, because ToArray is called on it before the query
			// runs.
			using (IDataReader reader = DataHelper.List("Security_RoleAssignment", sorting.ToArray())) {
				while (reader.Read() && count > 0) {
					if (start == 0) {
						retVal.Add(new Security_RoleAssignmentRow(reader));
						count--;
					}
					else start--;
                }
			}

			return (Security_RoleAssignmentRow[])retVal.ToArray(typeof(Security_RoleAssignmentRow)); 
		}

		public static int GetTotalCount(params FilterElement[] filters) {
    		return DataHelper.GetTotalCount("Security_RoleAssignment", filters);
		}

		/// <summary>
		/// The caller owns the open reader and must dispose it.
		/// </summary>
		public static IDataReader GetReader() {
			return DataHelper.List("Security_RoleAssignment");
		}

		public static IDataReader GetReader(params FilterElement[] filters) {
			return DataHelper.List("Security_RoleAssignment", filters);
		}

		public static IDataReader GetReader(FilterElementCollection filters, SortingElementCollection sorting) {
			return DataHelper.List("Security_RoleAssignment", filters, sorting);
		}

		public static DataTable GetTable() {
			return DataHelper.GetDataTable("Security_RoleAssignment");
		}

		public static DataTable GetTable(params FilterElement[] filters) {
			return DataHelper.GetDataTable("Security_RoleAssignment", filters);
		}

		#endregion

		#region Update methods

		/// <summary>
		/// Deleted and Unchanged rows are skipped. Scope is sent as NText, so its length is not
		/// capped by a parameter size, while Role is capped at 255.
		/// </summary>
		public virtual void Update() {
			if (this._state == DataRowState.Modified) {
				DataHelper.Update("Security_RoleAssignment",
					SqlHelper.SqlParameter("@SecurityRoleAssignmentId", SqlDbType.UniqueIdentifier, _SecurityRoleAssignmentId),
					SqlHelper.SqlParameter("@RoleParticipant", SqlDbType.UniqueIdentifier, _RoleParticipant),
					SqlHelper.SqlParameter("@Role", SqlDbType.NVarChar, 255, _Role),
					SqlHelper.SqlParameter("@Scope", SqlDbType.NText, _Scope),
					SqlHelper.SqlParameter("@CheckMode", SqlDbType.Int, _CheckMode),
					SqlHelper.SqlParameter("@IsOnlyForOwner", SqlDbType.Bit, _IsOnlyForOwner));

			}
			else if (this._state == DataRowState.Added) {
				// The key set before this call is used, or a new one when it is still null, and it
				// is stored back. The row is then Unchanged, so a later change is written by an
				// update rather than inserted again.
				_SecurityRoleAssignmentId = (Guid)DataHelper.Insert("Security_RoleAssignment", ColumnSecurityRoleAssignmentId,
					SqlHelper.SqlParameter("@SecurityRoleAssignmentId", SqlDbType.UniqueIdentifier, _SecurityRoleAssignmentId),
					SqlHelper.SqlParameter("@RoleParticipant", SqlDbType.UniqueIdentifier, _RoleParticipant),
					SqlHelper.SqlParameter("@Role", SqlDbType.NVarChar, 255, _Role),
					SqlHelper.SqlParameter("@Scope", SqlDbType.NText, _Scope),
					SqlHelper.SqlParameter("@CheckMode", SqlDbType.Int, _CheckMode),
					SqlHelper.SqlParameter("@IsOnlyForOwner", SqlDbType.Bit, _IsOnlyForOwner));
				_state = DataRowState.Unchanged;

			}
		}

		#endregion

		#region Delete methods

		public virtual void Delete() {
			// The state is set to Deleted before the delete runs, so the instance is marked
			// Deleted even if the database call throws.
			this._state = DataRowState.Deleted;
			// This throws on a row with no key, because the getter reads the Value of a null Guid.
			Delete(SecurityRoleAssignmentId);
		}

        public static void Delete(Guid primaryKeyId) {
			DataHelper.Delete("Security_RoleAssignment", ColumnSecurityRoleAssignmentId, SqlDbType.UniqueIdentifier, primaryKeyId);
		}

		#endregion
	}
}
