namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{
	using System.Collections.Generic;

	internal static class ModuleDataStorageId
	{
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <param name="Id">The id.</param>
		/// <returns></returns>
		public static string GetName(int Id)
		{
			mcmd_ModuleRow[] row = mcmd_ModuleRow.List(FilterElement.EqualElement(mcmd_ModuleRow.ColumnModuleId, Id));
			if (row.Length == 1)
				return (row[0].Name);
			return null;
		}

		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <param name="metaClassName">Name of the module.</param>
		/// <returns></returns>
		public static int GetId(string metaClassName)
		{
			mcmd_ModuleRow[] row = mcmd_ModuleRow.List(FilterElement.EqualElement("Name", metaClassName));
			if (row.Length == 1)
				return row[0].PrimaryKeyId.Value;
			return -1;
		}

		/// <summary>
		/// Gets the ids.
		/// </summary>
		/// <returns></returns>
		public static Dictionary<int, string> GetIds()
		{
			Dictionary<int, string> returnValue = new Dictionary<int, string>();

			foreach (mcmd_ModuleRow row in mcmd_ModuleRow.List())
			{
				returnValue.Add(row.PrimaryKeyId.Value, row.Name);
			}
			return returnValue;
		}

		/// <summary>
		/// Gets the names.
		/// </summary>
		/// <returns></returns>
		public static Dictionary<string, int> GetNames()
		{
			Dictionary<string, int> returnValue = new Dictionary<string, int>();

			foreach (mcmd_ModuleRow row in mcmd_ModuleRow.List())
			{
				returnValue.Add(row.Name, row.PrimaryKeyId.Value);
			}
			return returnValue;
		}
	}
}
