using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Mediachase.Data.Provider
{
	internal class DataParameterTypeToSqlDbType
	{
		private static DataParameterTypeToSqlDbType _instance;

		private readonly HashSet<DataParameterType> _invalidItems;

		public static DataParameterTypeToSqlDbType Instance => _instance ?? (_instance = new DataParameterTypeToSqlDbType());

		public DataParameterTypeToSqlDbType()
		{
			var dptDic = EnumToDictionary<DataParameterType>();
			var sqlDbTypeDic = EnumToDictionary<SqlDbType>();

			_invalidItems = new HashSet<DataParameterType>();

			// Date is excluded from the check, so requesting it never throws.
			foreach (var item in dptDic.Where(item => item.Key != DataParameterType.Date))
			{

				// A member counts as matching only when the SqlDbType with the same numeric value
				// has a name that stands for the same value here (Integer and Guid are other names
				// of Int and UniqueIdentifier); otherwise it is recorded as invalid.
				if (!sqlDbTypeDic.TryGetValue((SqlDbType)item.Key, out var value) || !Enum.TryParse(value, out DataParameterType named) || named != item.Key)
				{
					_invalidItems.Add(item.Key);
				}
			}

			if (_invalidItems.Count == 0)
			{
				// Null means every type matched, so lookups skip the set.
				_invalidItems = null;
			}
		}

		public SqlDbType GetSqlDbType(DataParameterType dpt)
		{
			if (_invalidItems != null && _invalidItems.Contains(dpt))
			{
				throw new Exception($"Data parameter type {dpt} does not have a matching SqlDbType.");
			}

			// Structured is mapped by name; every other type is cast by its numeric value.
			return dpt == DataParameterType.Structured ? SqlDbType.Structured : (SqlDbType)dpt;
		}

		#region Private Methods

		private Dictionary<TEnum, string> EnumToDictionary<TEnum>() => Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Distinct().ToDictionary(v => v, v => Enum.GetName(typeof(TEnum), v));

		#endregion
	}
}
