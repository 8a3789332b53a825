/*
 * Builds a dictionary from field key to field name, covering every mcmd_MetaFieldRow whose
 * MetaClassId column equals the given class id.
 */
namespace Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization
{
	using System.Collections.Generic;

	internal static class MetaFieldId
	{
		public static Dictionary<int, string> GetIds(int metaClassId)
		{
			Dictionary<int, string> returnValue = new Dictionary<int, string>();

			foreach (mcmd_MetaFieldRow row in mcmd_MetaFieldRow.List(FilterElement.EqualElement("MetaClassId", metaClassId)))
			{
				returnValue.Add(row.PrimaryKeyId.Value, row.Name);
			}
			return returnValue;
		}
	}
}
