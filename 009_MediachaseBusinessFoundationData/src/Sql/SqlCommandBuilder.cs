/*
 * Builds the text of an SQL script for one table: a subclass writes the main body into Script
 * through WriteQuery, and Build then wraps that body with the strings in Prefixes and Postfixes.
 * The table settings come from the constructor, and the string constructor looks the table up
 * through SqlContext.Current. Clear empties the script and both collections so the builder can be
 * reused, and Dispose releases the script.
 */
using System;
using System.Collections.Specialized;
using Microsoft.Data.SqlClient;
using Mediachase.BusinessFoundation.Data.Sql.Management;

namespace Mediachase.BusinessFoundation.Data.Sql
{
	public abstract class SqlCommandBuilder : IDisposable
	{
		#region Fields
		private SqlScript _script = new SqlScript();
		private StringCollection _spBodyPrefix = new StringCollection();
		private StringCollection _spBodyPostfix = new StringCollection();
		TableConfig _config;
		#endregion

		#region Abstract Methods
		protected abstract void WriteQuery();
		#endregion

		#region Constructors
		public SqlCommandBuilder()
		{
		}

		/// <summary>
		/// The name is resolved through SqlContext.Current, so a context must be available on the
		/// calling thread or request, and GetTable throws ArgumentException for an unknown table
		/// name.
		/// </summary>
		public SqlCommandBuilder(string table)
			: this(new TableConfig(SqlContext.Current.GetTable(table)))
		{
		}

		public SqlCommandBuilder(TableConfig config)
		{
			if (config == null)
				throw new ArgumentNullException("config");

			_config = config;
		}
		#endregion

		#region Properties

		public StringCollection Prefixes
		{
			get { return _spBodyPrefix; }
			protected set { _spBodyPrefix = value; }
		}

		public StringCollection Postfixes
		{
			get { return _spBodyPostfix; }
			protected set { _spBodyPostfix = value; }
		}

		/// <summary>
		/// Gets or sets the table config.
		/// </summary>
		/// <value>The table config.</value>
		public TableConfig TableConfig
		{
			get { return _config; }
            protected set { _config = value; }
		}


		public SqlScript Script
		{
			get { return _script; }
			set { _script = value; }
		}
		#endregion

		#region Methods

		public virtual void Clear()
		{
			this.Script.Clear();
			this.Prefixes.Clear();
			this.Postfixes.Clear();
		}

		public void Build()
		{
			// The body has to be written before the prefixes and postfixes are added, because they
			// wrap whatever text is already in Script.
			this.WriteQuery();

			this.InsertPrefixes();
			this.InsertPostfix();
		}

		protected virtual void InsertPrefixes()
		{
			foreach (string curPrefix in this.Prefixes)
			{
				// Each prefix goes in at position 0, so the prefixes end up in reverse order:
				// prefixes A then B around the body X give BAX.
				this.Script.Text.Insert(0, curPrefix);
			}
		}

		protected virtual void InsertPostfix()
		{
			foreach (string curPostfix in this.Postfixes)
			{
				this.Script.Text.Append(curPostfix);
			}
		}

		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_script != null)
				{
					_script.Dispose();
				}
				// Once these fields are null, a later call to Clear or Build throws
				// NullReferenceException.
				_script = null;
                _config = null;
                _spBodyPrefix = null;
                _spBodyPostfix = null;
            }
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
