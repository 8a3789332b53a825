namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{
	using System.Collections.Generic;

	/// <summary>
	/// Maps the stored meta field types' ids and names.
	/// </summary>
	internal static class MetaFieldTypeId
	{
		/// <summary>
		/// Gets the names by id.
		/// </summary>
		public static Dictionary<int, string> GetIds()
		{
			Dictionary<int, string> returnValue = new Dictionary<int, string>();

			foreach (mcmd_MetaFieldTypeRow row in mcmd_MetaFieldTypeRow.List())
			{
				returnValue.Add(row.PrimaryKeyId.Value, row.Name);
			}
			return returnValue;
		}
	}
}
