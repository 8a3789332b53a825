using Mediachase.BusinessFoundation.Data.Meta.Schema;

namespace Mediachase.BusinessFoundation.MetaForm
{
	/// <summary>
	/// Applies a batch of schema sync commands to meta forms.
	/// </summary>
	public interface IMetaFormSync
	{
		/// <summary>
		/// Executes the specified commands.
		/// </summary>
		/// <param name="commands">The commands.</param>
		void Execute(SyncCommand[] commands);
	}
}
