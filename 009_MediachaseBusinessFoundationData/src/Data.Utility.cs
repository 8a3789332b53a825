/*
 * Exposes a typed array through IDataReader, so that each array element is a row and each public
 * property of T is a column. The properties are found by reflection once, in the constructor. Read
 * advances a cursor that starts before the first element. The typed getters read property i of the
 * element under the cursor and cast the result to the requested type. Close drops the array
 * reference, and that null array is the closed state that the guarded members check. The reader
 * always reports a single result set.
 */
using System;
using System.Reflection;
using System.Data;

namespace Mediachase.BusinessFoundation.Data
{
	/// <summary>
	/// ObjectArray DataReader that can be used to populate gridview (or any other control) with any kind of array data.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class ObjectArrayDataReader<T> : IDataReader
	{
		#region Constructor
		/// <summary>
		/// Cursor position; -1 means Read has not been called yet, so the first Read moves it to
		/// element 0.
		/// </summary>
		int _index = -1;
		T[] _array;
		/// <summary>
		/// Column list: ordinal i in FieldCount, GetName, GetOrdinal and GetValue is index i of
		/// this array, in the order reflection returned the properties.
		/// </summary>
		PropertyInfo[] _fields;
		public ObjectArrayDataReader(T[] array)
		{
			_array = array;
			LoadProperties(typeof(T));
		}
		private void LoadProperties(Type type)
		{
			_fields = type.GetProperties();
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Gets the fields.
		/// </summary>
		/// <returns></returns>
		protected PropertyInfo[] GetProperties()
		{
			return _fields;
		}
		/// <summary>
		/// Gets the inner array.
		/// </summary>
		/// <value>The inner array.</value>
		protected T[] InnerArray
		{
			get { return _array; }
		}
		/// <summary>
		/// Gets the index.
		/// </summary>
		/// <value>The index.</value>
		protected int Index
		{
			get { return _index; }
		}
		protected bool GetNextIndex()
		{
			_index++;
			// Increments before checking, so a 3-element array gives true for indices 0, 1 and 2,
			// then false once the index reaches 3; later calls keep incrementing and keep
			// returning false.
			if (_index >= _array.Length)
				return false;
			return true;
		}

		/// <summary>
		/// Throws the if data reader was closed.
		/// </summary>
		protected void ThrowIfDataReaderWasClosed()
		{
			if (IsClosed)
				throw new InvalidOperationException("DataReader is closed.");
		}
		#endregion

		#region IDataReader

		public void Close()
		{
			// The null array is the only closed marker: IsClosed tests it, and guarded members
			// then throw InvalidOperationException.
			_array = null;
		}

		public int Depth
		{
			get
			{
				this.ThrowIfDataReaderWasClosed();
				return 0;
			}
		}

		public DataTable GetSchemaTable()
		{
			throw new NotImplementedException("The method or operation is not implemented.");
		}

		public bool IsClosed
		{
			get { return _array == null; }
		}

		public bool NextResult()
		{
			this.ThrowIfDataReaderWasClosed();
			return false;
		}

		public bool Read()
		{
			this.ThrowIfDataReaderWasClosed();
			return GetNextIndex();
		}

		public int RecordsAffected
		{
			get
			{
				this.ThrowIfDataReaderWasClosed();
				return 0;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			// Dispose(false) does nothing, and an already closed reader is not closed again.
			if (disposing && !IsClosed)
			{
				Close();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region IDataRecord

		public int FieldCount
		{
			get
			{
				// Reads the cached property list rather than the array, so this does not check
				// whether the reader is closed.
				return GetProperties().Length;
			}
		}

		public bool GetBoolean(int i)
		{
			return (bool)GetValue(i);
		}

		public byte GetByte(int i)
		{
			return (byte)GetValue(i);
		}

		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			throw new NotImplementedException("The method or operation is not implemented.");
		}

		public char GetChar(int i)
		{
			return (char)GetValue(i);
		}

		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
		{
			throw new NotImplementedException("The method or operation is not implemented.");
		}

		public IDataReader GetData(int i)
		{
			throw new NotImplementedException("The method or operation is not implemented.");
		}

		public Type GetFieldType(int i)
		{
			this.ThrowIfDataReaderWasClosed();

			return GetProperties()[i].PropertyType;
		}

		public string GetDataTypeName(int i)
		{
			return GetFieldType(i).ToString();
		}

		public DateTime GetDateTime(int i)
		{
			return (DateTime)GetValue(i);
		}

		public decimal GetDecimal(int i)
		{
			return (decimal)GetValue(i);
		}

		public double GetDouble(int i)
		{
			return (double)GetValue(i);
		}

		public float GetFloat(int i)
		{
			return (float)GetValue(i);
		}

		public Guid GetGuid(int i)
		{
			return (Guid)GetValue(i);
		}

		public short GetInt16(int i)
		{
			return (short)GetValue(i);
		}

		public int GetInt32(int i)
		{
			return (int)GetValue(i);
		}

		public long GetInt64(int i)
		{
			return (long)GetValue(i);
		}

		public string GetName(int i)
		{
			this.ThrowIfDataReaderWasClosed();

			return GetProperties()[i].Name;
		}

		public int GetOrdinal(string name)
		{
			// Linear, case-sensitive search where the first matching property name wins; a name
			// that matches nothing throws ArgumentOutOfRangeException.
			for (int i = 0; i < GetProperties().Length; i++)
			{
				if (GetProperties()[i].Name == name)
				{ return i; }
			}
			throw new ArgumentOutOfRangeException("name");
		}

		public string GetString(int i)
		{
			return (string)GetValue(i);
		}

		public object GetValue(int i)
		{
			this.ThrowIfDataReaderWasClosed();

			// Uses the element chosen by the most recent Read, so Read must have returned true
			// before values are taken.
			object row = InnerArray[Index];
			return GetProperties()[i].GetValue(row, null);
		}

		public int GetValues(object[] values)
		{
			if (values == null)
				throw new ArgumentNullException("values");

			// Fills only as many slots as both the buffer and the column count allow: a 2-slot
			// buffer with 5 properties gets 2 values, and the method returns 2.
			int count = Math.Min(values.Length, this.FieldCount);
			for (int i = 0; i < count; i++)
			{
				values[i] = this.GetValue(i);
			}

			return count;
		}

		public bool IsDBNull(int i)
		{
			return (GetValue(i) == DBNull.Value);
		}
		/// <summary>
		/// Gets the <see cref="System.Object"/> with the specified name.
		/// </summary>
		/// <value></value>
		public object this[string name]
		{
			get
			{
				// Resolves the name with GetOrdinal first, so an unknown name fails there before
				// any value is read.
				return this.GetValue(this.GetOrdinal(name));
			}
		}
		/// <summary>
		/// Gets the <see cref="System.Object"/> with the specified i.
		/// </summary>
		/// <value></value>
		public object this[int i]
		{
			get { return this.GetValue(i); }
		}

		#endregion
	}
}
