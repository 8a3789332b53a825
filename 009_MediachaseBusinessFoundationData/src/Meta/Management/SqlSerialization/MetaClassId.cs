namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{
	using System.Collections.Generic;

	/// <summary>
	/// Maps the stored meta classes' ids and names.
	/// </summary>
	internal static class MetaClassId
	{
		/// <summary>
		/// Gets the names by id.
		/// </summary>
		public static Dictionary<int, string> GetIds()
		{
			Dictionary<int, string> returnValue = new Dictionary<int, string>();

			foreach (mcmd_MetaClassRow row in mcmd_MetaClassRow.List())
			{
				returnValue.Add(row.PrimaryKeyId.Value, row.Name);
			}
			return returnValue;
		}

		/// <summary>
		/// Gets the ids by name.
		/// </summary>
		public static Dictionary<string, int> GetNames()
		{
			Dictionary<string, int> returnValue = new Dictionary<string, int>();

			foreach (mcmd_MetaClassRow row in mcmd_MetaClassRow.List())
			{
				returnValue.Add(row.Name, row.PrimaryKeyId.Value);
			}
			return returnValue;
		}
	}
}
