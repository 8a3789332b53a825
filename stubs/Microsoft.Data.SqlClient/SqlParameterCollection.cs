// Stands in for the Microsoft.Data.SqlClient package on this platform (its net48 build needs a Windows-only
// native library): the parameter list of a command, handed on to the framework's System.Data.SqlClient when
// the command runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Microsoft.Data.SqlClient
{
    /// <summary>
    /// The parameters of a <see cref="SqlCommand"/>.
    /// </summary>
    public sealed class SqlParameterCollection : DbParameterCollection
    {
        private readonly List<SqlParameter> _items = new List<SqlParameter>();

        internal SqlParameterCollection() { }

        public override int Count => _items.Count;

        public override object SyncRoot => ((ICollection)_items).SyncRoot;

        public new SqlParameter this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public new SqlParameter this[string parameterName]
        {
            get => _items[RangeCheck(parameterName)];
            set => _items[RangeCheck(parameterName)] = value;
        }

        public SqlParameter Add(SqlParameter value)
        {
            _items.Add(value);
            return value;
        }

        public override int Add(object value)
        {
            _items.Add((SqlParameter)value);
            return _items.Count - 1;
        }

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType) => Add(new SqlParameter(parameterName, sqlDbType));

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType, int size) => Add(new SqlParameter(parameterName, sqlDbType, size));

        public SqlParameter AddWithValue(string parameterName, object value) => Add(new SqlParameter(parameterName, value));

        public void AddRange(SqlParameter[] values) => _items.AddRange(values);

        public override void AddRange(Array values)
        {
            foreach (SqlParameter value in values)
            {
                _items.Add(value);
            }
        }

        public override void Clear() => _items.Clear();

        public override bool Contains(object value) => _items.Contains(value as SqlParameter);

        public override bool Contains(string value) => IndexOf(value) >= 0;

        public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);

        public override IEnumerator GetEnumerator() => _items.GetEnumerator();

        public override int IndexOf(object value) => _items.IndexOf(value as SqlParameter);

        public override int IndexOf(string parameterName)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (NameEquals(_items[i].ParameterName, parameterName))
                {
                    return i;
                }
            }
            return -1;
        }

        public override void Insert(int index, object value) => _items.Insert(index, (SqlParameter)value);

        public override void Remove(object value) => _items.Remove((SqlParameter)value);

        public override void RemoveAt(int index) => _items.RemoveAt(index);

        public override void RemoveAt(string parameterName) => _items.RemoveAt(RangeCheck(parameterName));

        protected override DbParameter GetParameter(int index) => _items[index];

        protected override DbParameter GetParameter(string parameterName) => this[parameterName];

        protected override void SetParameter(int index, DbParameter value) => _items[index] = (SqlParameter)value;

        protected override void SetParameter(string parameterName, DbParameter value) => this[parameterName] = (SqlParameter)value;

        /// <summary>Puts the inner parameters into <paramref name="target"/>, taking each out of the list it was last in.</summary>
        internal void CopyInto(System.Data.SqlClient.SqlParameterCollection target)
        {
            target.Clear();
            foreach (SqlParameter p in _items)
            {
                if (p.Owner != null && p.Owner != target && p.Owner.Contains(p.Inner))
                {
                    p.Owner.Remove(p.Inner);
                }
                target.Add(p.Inner);
                p.Owner = target;
            }
        }

        private int RangeCheck(string parameterName)
        {
            int index = IndexOf(parameterName);
            if (index < 0)
            {
                throw new IndexOutOfRangeException("An SqlParameter with ParameterName '" + parameterName + "' is not contained by this SqlParameterCollection.");
            }
            return index;
        }

        /// <summary>Names match without regard to case.</summary>
        private static bool NameEquals(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
