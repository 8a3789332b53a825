/*
 * Translates between a field map's numeric key and its name by querying mcmd_MetaFieldMapRow,
 * either for one record or as a dictionary over every row in either direction.
 */
namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{
	using System.Collections.Generic;

	internal static class MetaFieldMapId
	{

		public static string GetName(int Id)
		{
			mcmd_MetaFieldMapRow[] row = mcmd_MetaFieldMapRow.List(FilterElement.EqualElement("MetaFieldMapId", Id));
			// A missing id and more than one match both give null.
			if (row.Length == 1)
				return row[0].Name;
			return null;
		}

		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <param name="metaFieldMapName">Name of the meta field map.</param>
		/// <returns></returns>
		public static int GetId(string metaFieldMapName)
		{
			mcmd_MetaFieldMapRow[] row = mcmd_MetaFieldMapRow.List(FilterElement.EqualElement("Name", metaFieldMapName));
			// Returns -1 unless exactly one row has this name, so callers must check for it before
			// using the result.
			if (row.Length == 1)
				return row[0].PrimaryKeyId.Value;
			return -1;
		}

		public static Dictionary<int, string> GetIds()
		{
			Dictionary<int, string> returnValue = new Dictionary<int, string>();

			foreach (mcmd_MetaFieldMapRow row in mcmd_MetaFieldMapRow.List())
			{
				returnValue.Add(row.PrimaryKeyId.Value, row.Name);
			}
			return returnValue;
		}

		public static Dictionary<string, int> GetNames()
		{
			Dictionary<string, int> returnValue = new Dictionary<string, int>();

			foreach (mcmd_MetaFieldMapRow row in mcmd_MetaFieldMapRow.List())
			{
				// Dictionary.Add throws ArgumentException if two rows share a name.
				returnValue.Add(row.Name, row.PrimaryKeyId.Value);
			}
			return returnValue;
		}
	}
}
