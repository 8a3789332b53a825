/*
 * Table kinds: system table (1), table (2) and view (3); no member is zero.
 */
using System.Data.Common;
using Mediachase.BusinessFoundation.Data.Sql;

namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	public enum TableType
	{
		SystemTable = 1,
		Table = 2,
		View = 3,
	}
}
