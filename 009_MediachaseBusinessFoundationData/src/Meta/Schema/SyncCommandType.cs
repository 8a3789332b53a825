using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Sql;

namespace Mediachase.BusinessFoundation.Data.Meta.Schema
{
	/// <summary>
	/// This enum defines synchronization commands.
	/// </summary>
	public enum SyncCommandType
	{
		/// <summary>
		/// Command is not set.
		/// </summary>
		NotSet = 0,
		/// <summary>
		/// Command that adds element.
		/// </summary>
		Add = 1,
		/// <summary>
		/// Command that updates element.
		/// </summary>
		Update = 2,
		/// <summary>
		/// Command that deletes element.
		/// </summary>
		Remove = 3,
		/// <summary>
		/// Command that adds element; the same command as <see cref="Add"/>.
		/// </summary>
		Insert = Add
	}
}
