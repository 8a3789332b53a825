using System;
using System.Data;
using System.Xml.Serialization;


namespace Mediachase.BusinessFoundation.Data.Sql.Management {
	#region Column

	/// <summary>
	/// Represents a SQL table column.
	/// </summary>
	[Serializable]
	public class Column {
		#region Private Members
		/// <summary>
		/// Represents one column of a table. Once OwnerTable is set, the IdentitySeed,
		/// IdentityIncrement, Formula and IsPrimaryKey setters throw ReadOnlyException.
		/// </summary>
		private Table _ownerTable;
		private string _name;
		private int _precision;
		private int _length;
		private short _scale;
		private bool _isNullable;
		private string _defaultValue;
		private SqlDbType _sqlDbType;
		private bool _identity;
		private string _formula;
		private bool _isPrimaryKey;
		/// <summary>
		/// Seed and increment default to 1, so an identity column is written as IDENTITY(1,1)
		/// unless they are changed before the column joins a table.
		/// </summary>
		private int _identitySeed = 1;
		private int _identityIncrement = 1;
		#endregion

		#region Public Members
		public Column() { }
		/// <summary>
		/// Used when columns are read from the database. Precision and scale are stored as reported
		/// rather than derived from the type.
		/// </summary>
		public Column( Table ownerTable, string name, SqlDbType sqlDbType, bool isNullable, int lenght, string defaultValue, bool identity, bool primarykey, int precision, short scale ) {
			this._ownerTable = ownerTable;
			this._name = name;
			this._precision = precision;
			this._length = lenght;
			this._scale = scale;
			this._isNullable = isNullable;
			this._defaultValue = defaultValue;
			this._sqlDbType = sqlDbType;
			this._identity = identity;
			this._isPrimaryKey = primarykey;
		}

		public Column( string name, SqlDbType sqlDbType, bool isNullable, int lenght, string defaultValue, bool identity, bool primarykey, int precision, short scale ) {
			_ownerTable = null;

			this._name = name;
			this._precision = precision;
			this._length = lenght;
			this._scale = scale;
			this._isNullable = isNullable;
			this._defaultValue = defaultValue;
			this._sqlDbType = sqlDbType;
			this._identity = identity;
			this._isPrimaryKey = primarykey;
		}

		/// <summary>
		/// Derives precision and scale from the type: Money gives (19,4), Decimal (18,4), Float
		/// (53,0), Int (10,0), BigInt (19,0). Any type not listed gets (0,0). Length is kept
		/// exactly as passed.
		/// </summary>
		public Column( string name, SqlDbType sqlDbType, bool isNullable, int lenght, string defaultValue, bool identity, bool primarykey ) {
			_ownerTable = null;

			this._name = name;
			this._length = lenght;
			this._isNullable = isNullable;
			this._defaultValue = defaultValue;
			this._sqlDbType = sqlDbType;
			this._identity = identity;
			this._isPrimaryKey = primarykey;

			switch( sqlDbType ) {
				case SqlDbType.Money:
					this._precision = 19;
					this._scale = 4;
					break;
				case SqlDbType.Decimal:
					this._precision = 18;
					this._scale = 4;
					break;
				case SqlDbType.Float:
					this._precision = 53;
					this._scale = 0;
					break;
				case SqlDbType.Int:
					this._precision = 10;
					this._scale = 0;
					break;
				case SqlDbType.SmallInt:
					this._precision = 5;
					this._scale = 0;
					break;
				case SqlDbType.TinyInt:
					this._precision = 3;
					this._scale = 0;
					break;
				case SqlDbType.BigInt:
					this._precision = 19;
					this._scale = 0;
					break;
				default:
					this._scale = 0;
					this._precision = 0;
					break;
			}
		}

		/// <summary>
		/// Builds a plain column that is neither identity nor primary key, with precision and scale
		/// both set to 0.
		/// </summary>
		public Column( string name, SqlDbType sqlDbType, bool isNullable, int lenght, string defaultValue )
			: this( name, sqlDbType, isNullable, lenght, defaultValue, false, false, 0, 0 ) {
		}
		#endregion

		#region Properties
		[XmlIgnore]
		public Table OwnerTable {
			get {
				return _ownerTable;
			}
			// Internal so that only schema code attaches a column. Once it is set, the guarded
			// setters below refuse changes.
			internal set {
				this._ownerTable = value;
			}
		}
		public string Name {
			get {
				return _name;
			}
		}
		public int Precision {
			get {
				return _precision;
			}
			set {
				this._precision = value;
			}
		}
		public int Length {
			get {
				return _length;
			}
		}
		public short Scale {
			get {
				return _scale;
			}
		}
		public bool IsNullable {
			get {
				return _isNullable;
			}
		}
		public string DefaultValue {
			get {
				return _defaultValue;
			}
		}
		public SqlDbType SqlDbType {
			get {
				return _sqlDbType;
			}
		}
		public bool Identity {
			get {
				return _identity;
			}
		}
		public int IdentitySeed {
			get {
				return _identitySeed;
			}
			set {
				// A column that belongs to a table mirrors a created schema, so its identity
				// settings can only be chosen before the column is attached.
				if( this._ownerTable != null ) {
					throw new ReadOnlyException( "IdentitySeed is read-only" );
				}
				this._identitySeed = value;
			}
		}
		public int IdentityIncrement {
			get {
				return _identityIncrement;
			}
			set {
				if( this._ownerTable != null ) {
					throw new ReadOnlyException( "IdentityIncrement is read-only" );
				}

				this._identityIncrement = value;
			}
		}
		public string Formula {
			get {
				return _formula;
			}
			set {
				if( this._ownerTable != null ) {
					throw new ReadOnlyException( "Formula is read-only" );
				}
				this._formula = value;
			}
		}
		public bool IsPrimaryKey {
			get {
				return _isPrimaryKey;
			}
			set {
				if( this._ownerTable != null ) {
					throw new ReadOnlyException( "PrimaryKey is read-only" );
				}
				this._isPrimaryKey = value;
			}
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Set's Primary Key Column without reqrding of the given parameter. This method WILL ignore ReadOnly settings.
		/// </summary>
		/// <param name="value"></param>
		internal void SetPrimaryKeyFlag( bool value ) {
			// Skips the owner check that the IsPrimaryKey setter makes. Used when a loaded column
			// turns out to be the table's primary key.
			_isPrimaryKey = value;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Turns a stored SQL default into a plain literal. Null or empty gives null. For bit, "1"
		/// gives "true", "0" gives "false" and anything else gives an empty string. Other types
		/// return the value only when it parses as Int64, otherwise null.
		/// </summary>
		public string GetDefaultValue() {
			string retVal = null;

			if( DefaultValue != null && DefaultValue != string.Empty ) {
				// Every leading '(' and trailing ')' is removed, not just one pair. For example,
				// "((0))" becomes "0".
				string defaultValue = DefaultValue.TrimStart( '(' );
				defaultValue = defaultValue.TrimEnd( ')' );

				if( SqlDbType == SqlDbType.Bit ) {
					if( defaultValue == "1" )
						return "true";
					else if( defaultValue == "0" )
						return "false";
					else
						return string.Empty;
				}
				else {
					// The conversion is used only as a test of whether the value parses; its
					// result is thrown away.
					try {
						//Check if this is a numeric type.
						Convert.ToInt64( defaultValue );
					}
					catch {
						return null;
					}

					return defaultValue;
				}
			}

			return retVal;
		}
		/// <summary>
		/// Only character types get a length, and Decimal gets (precision, scale). For example,
		/// NVarChar of length 50 gives "nvarchar(50)" and Decimal 18/4 gives "decimal(18, 4)". All
		/// other types are written bare.
		/// </summary>
		public string GetSqlTypeString() {
			string typeString = Table.ConvertSqlDbTypeToString( this.SqlDbType );

			if( this.SqlDbType == SqlDbType.VarChar ||
				this.SqlDbType == SqlDbType.NVarChar ||
				this.SqlDbType == SqlDbType.Char ||
				this.SqlDbType == SqlDbType.NChar ) {
				typeString += "(" + Length.ToString() + ")";
			}
			else if( this.SqlDbType == SqlDbType.Decimal ) {
				typeString += "(" + Precision.ToString() + ", " + Scale.ToString() + ")";
			}

			return typeString;
		}// end:GetSqlTypeString
		#endregion

		#region Static Methods
		/// <summary>
		/// Creates the Primary Key column. The type of PK is integer and identity.
		/// </summary>
		/// <param name="name">Name of the PK column.</param>
		/// <returns>Pimary Key column.</returns>
		public static Column CreatePrimaryKey( string name ) {
			return CreatePrimaryKey( name, true );
		}

		/// <summary>
		/// Creates the Primary Key column, specifying the wheather the PK should be identity or not.
		/// </summary>
		/// <param name="name">Name of the PK column.</param>
		/// <param name="identity">If set to <c>true</c> primary key is identity (int) column.</param>
		/// <returns>Pimary Key column.</returns>
		public static Column CreatePrimaryKey( string name, bool identity ) {
			return CreatePrimaryKey( name, SqlDbType.Int, identity );
		}
		/// <summary>
		/// Only UniqueIdentifier and Int are handled; any other pkType returns null. A
		/// UniqueIdentifier key is never identity, whatever the flag says.
		/// </summary>
		public static Column CreatePrimaryKey( string name, SqlDbType pkType, bool identity ) {
			Column retVal = null;

			if( pkType == SqlDbType.UniqueIdentifier ) {
				retVal = new Column( name, pkType, false, 16, string.Empty, false, true, 0, 0 );
			}
			else if( pkType == SqlDbType.Int ) {
				retVal = new Column( name, pkType, false, 4, string.Empty, identity, true, 10, 0 );
			}

			return retVal;
		}//endCreatePrimaryKey

		/// <summary>
		/// Creates the DateTime column.
		/// </summary>
		/// <param name="name">Name of the column.</param>
		/// <param name="isNullable">If set to <c>true</c> column is nullable.</param>
		/// <returns>Datetime column.</returns>
		public static Column CreateDateTime( string name, bool isNullable ) {
			return CreateDateTime( name, isNullable, string.Empty );
		}//end CreateDateTime

		/// <summary>
		/// Creates the DateTime column.
		/// </summary>
		/// <param name="name">Name of the column.</param>
		/// <param name="isNullable">If set to <c>true</c> column is nullable.</param>
		/// <param name="defaultValue">The default value of the column.</param>
		/// <returns>Datetime column.</returns>
		public static Column CreateDateTime( string name, bool isNullable, string defaultValue ) {
			return new Column( name, SqlDbType.DateTime, isNullable, 8, defaultValue, false, false, 0, 0 );
		}//end CreateDateTime

		/// <summary>
		/// Creates the Int column.
		/// </summary>
		/// <param name="name">Name of the column.</param>
		/// <param name="isNullable">If set to <c>true</c> column is nullable.</param>
		/// <returns>Int column.</returns>
		public static Column CreateInt( string name, bool isNullable ) {
			return CreateInt( name, isNullable, string.Empty );
		}//end CreateInt

		/// <summary>
		/// Creates the Int column.
		/// </summary>
		/// <param name="name">Name of the column.</param>
		/// <param name="isNullable">If set to <c>true</c> column is nullable.</param>
		/// <param name="defaultValue">The default value of the column.</param>
		/// <returns>Int column.</returns>
		public static Column CreateInt( string name, bool isNullable, string defaultValue ) {
			return new Column( name, SqlDbType.Int, isNullable, 8, defaultValue, false, false, 0, 0 );
		}//end CreateInt

		/// <summary>
		/// Creates the UniqueIdentifier column.
		/// </summary>
		/// <param name="name">Name of the column.</param>
		/// <param name="isNullable">If set to <c>true</c> column is nullable.</param>
		/// <returns>UniqueIdentifier column.</returns>
		public static Column CreateUniqueIdentifier( string name, bool isNullable ) {
			return CreateUniqueIdentifier( name, isNullable, string.Empty );
		}//end CreateUniqueIdentifier

		/// <summary>
		/// Creates the UniqueIdentifier column.
		/// </summary>
		/// <param name="name">Name of the column.</param>
		/// <param name="isNullable">If set to <c>true</c> column is nullable.</param>
		/// <param name="defaultValue">The default value of the column.</param>
		/// <returns>UniqueIdentifier column.</returns>
		public static Column CreateUniqueIdentifier( string name, bool isNullable, string defaultValue ) {
			return new Column( name, SqlDbType.UniqueIdentifier, isNullable, 16, defaultValue, false, false, 0, 0 );
		}

		#endregion

		#region Overrides
		public override string ToString() {
			// Gives "Table.Column" only when both names are present; otherwise falls back to the
			// type name.
			if( OwnerTable != null &&
				!string.IsNullOrEmpty( OwnerTable.Name ) &&
				!string.IsNullOrEmpty( Name ) ) {
				return OwnerTable.Name + "." + Name;
			}

			return base.ToString();
		}
		#endregion


		/// <summary>
		/// Only Binary and Image count as binary here.
		/// </summary>
		public static bool IsBinary( Column column ) {
			if( column == null ) {
				throw new ArgumentNullException( "column" );
			}
			SqlDbType dbType = column.SqlDbType;

			if( dbType == SqlDbType.Binary ||
				dbType == SqlDbType.Image ) {
				return true;
			}
			return false;

		}
	}// end:Column
	#endregion

}// end:Mediachase.BusinessFoundation.Data.Sql.Management
