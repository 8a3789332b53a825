/*
 * Exposes an IsChanged flag and AcceptChanges; SqlSerializer checks the flag and calls
 * AcceptChanges once rows are written.
 */
namespace Mediachase.BusinessFoundation.Data
{
	public interface IChangeTracking
	{
		bool IsChanged { get; }

		void AcceptChanges();
	}
}
