/*
 * An internal type with only an empty constructor and no state.
 */
using Mediachase.Data.Provider;

namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	internal class DatabaseCollection
	{
		#region Constructors
		public DatabaseCollection()
		{
		}
		#endregion
	}
}
