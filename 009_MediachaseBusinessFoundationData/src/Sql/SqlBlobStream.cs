using System;
using System.Data;
using System.IO;
using System.Text;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Data.Sql
{
	/// <summary>
	/// A stream over a binary column of one row of the current <see cref="SqlContext"/>'s database
	/// (or a connection string's); the row is found by the key parameters (column = parameter name
	/// without '@'). The value is
	/// read when the stream opens for reading and written back when a writable stream is flushed or
	/// closed.
	/// </summary>
	public class SqlBlobStream : Stream
	{
		#region Fields
		private SqlContext _context;
		private string _table;
		private string _column;
		private SqlBlobAccess _access;
		private SqlParameter[] _keys;
		private MemoryStream _buffer;
		private bool _changed;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlBlobStream"/> class.
		/// </summary>
		/// <param name="table">The table.</param>
		/// <param name="column">The binary column.</param>
		/// <param name="access">The access.</param>
		/// <param name="keys">The key parameters that select the row.</param>
		public SqlBlobStream(string table, string column, SqlBlobAccess access, params SqlParameter[] keys)
			: this((SqlContext)null, table, column, access, keys)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlBlobStream"/> class over the database of the connection string.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="table">The table.</param>
		/// <param name="column">The binary column.</param>
		/// <param name="access">The access.</param>
		/// <param name="keys">The key parameters that select the row.</param>
		public SqlBlobStream(string connectionString, string table, string column, SqlBlobAccess access, params SqlParameter[] keys)
			: this(new SqlContext(connectionString), table, column, access, keys)
		{
		}

		private SqlBlobStream(SqlContext context, string table, string column, SqlBlobAccess access, SqlParameter[] keys)
		{
			if (table == null)
				throw new ArgumentNullException("table");
			if (column == null)
				throw new ArgumentNullException("column");
			if (keys == null || keys.Length == 0)
				throw new ArgumentNullException("keys");

			_context = context ?? SqlContext.Current;
			_table = table;
			_column = column;
			_access = access;
			_keys = keys;

			_buffer = new MemoryStream();
			if ((access & SqlBlobAccess.Read) == SqlBlobAccess.Read)
			{
				byte[] data = SqlHelper.DBNull2Null(SqlHelper.ExecuteScalar(_context, CommandType.Text,
					"SELECT [" + Quote(_column) + "] FROM [" + Quote(_table) + "] WHERE " + GetWhere(), CloneKeys())) as byte[];
				if (data != null)
				{
					_buffer.Write(data, 0, data.Length);
					_buffer.Position = 0;
				}
			}
			else
			{
				// Write access replaces the stored value.
				_changed = true;
			}
		}

		private static string Quote(string name)
		{
			return name.Replace("]", "]]");
		}

		private string GetWhere()
		{
			StringBuilder sb = new StringBuilder();
			foreach (SqlParameter key in _keys)
			{
				if (sb.Length > 0)
					sb.Append(" AND ");
				sb.Append("[" + Quote(key.ParameterName.TrimStart('@')) + "] = " + key.ParameterName);
			}
			return sb.ToString();
		}

		private SqlParameter[] CloneKeys()
		{
			SqlParameter[] keys = new SqlParameter[_keys.Length];
			for (int i = 0; i < _keys.Length; i++)
				keys[i] = SqlHelper.SqlParameter(_keys[i].ParameterName, _keys[i].SqlDbType, _keys[i].Value);
			return keys;
		}

		#region Stream
		public override bool CanRead
		{
			get { return _buffer != null && (_access & SqlBlobAccess.Read) == SqlBlobAccess.Read; }
		}

		public override bool CanSeek
		{
			get { return _buffer != null; }
		}

		public override bool CanWrite
		{
			get { return _buffer != null && (_access & SqlBlobAccess.Write) == SqlBlobAccess.Write; }
		}

		public override long Length
		{
			get { return _buffer.Length; }
		}

		public override long Position
		{
			get { return _buffer.Position; }
			set { _buffer.Position = value; }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (!CanRead)
				throw new NotSupportedException("The stream is not readable.");
			return _buffer.Read(buffer, offset, count);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (!CanWrite)
				throw new NotSupportedException("The stream is not writable.");
			_buffer.Write(buffer, offset, count);
			_changed = true;
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			return _buffer.Seek(offset, origin);
		}

		public override void SetLength(long value)
		{
			if (!CanWrite)
				throw new NotSupportedException("The stream is not writable.");
			_buffer.SetLength(value);
			_changed = true;
		}

		/// <summary>
		/// Writes the value back when it was changed.
		/// </summary>
		public override void Flush()
		{
			if (_buffer == null || !_changed || !CanWrite)
				return;

			SqlParameter[] parameters = new SqlParameter[_keys.Length + 1];
			CloneKeys().CopyTo(parameters, 0);
			parameters[_keys.Length] = SqlHelper.SqlParameter("@BlobStreamData", SqlDbType.VarBinary, -1, _buffer.ToArray());

			SqlHelper.ExecuteNonQuery(_context, CommandType.Text,
				"UPDATE [" + Quote(_table) + "] SET [" + Quote(_column) + "] = @BlobStreamData WHERE " + GetWhere(), parameters);
			_changed = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _buffer != null)
			{
				Flush();
				_buffer.Dispose();
				_buffer = null;
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
