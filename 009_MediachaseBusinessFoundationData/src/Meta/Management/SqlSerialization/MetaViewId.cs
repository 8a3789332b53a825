/*
 * Converts between a view's numeric key and its name using mcmd_MetaViewRow queries, either for a
 * single record or as full-table dictionaries keyed either way.
 */
namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{
	using System.Collections.Generic;

	internal static class MetaViewId
	{

		public static string GetName(int Id)
		{
			mcmd_MetaViewRow[] row = mcmd_MetaViewRow.List(FilterElement.EqualElement("MetaViewId", Id));
			// Null means that no row, or more than one row, matched the id.
			if (row.Length == 1)
				return (row[0].Name);
			return null;
		}

		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <param name="MetaViewName">Name of the meta view.</param>
		/// <returns></returns>
		public static int GetId(string MetaViewName)
		{
			mcmd_MetaViewRow[] row = mcmd_MetaViewRow.List(FilterElement.EqualElement("Name", MetaViewName));
			// -1 stands for no match or an ambiguous name; check for it before use.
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

			// Each call reads the whole view table.
			foreach (mcmd_MetaViewRow row in mcmd_MetaViewRow.List())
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

			foreach (mcmd_MetaViewRow row in mcmd_MetaViewRow.List())
			{
				// Add throws ArgumentException if two views share a name, so one duplicate name
				// makes the whole call fail.
				returnValue.Add(row.Name, row.PrimaryKeyId.Value);
			}
			return returnValue;
		}



	}
}
