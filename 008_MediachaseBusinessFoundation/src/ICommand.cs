namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Runs a command for the sender on the given element.
	/// </summary>
	public interface ICommand
	{
		/// <summary>
		/// Invokes the specified sender.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="element">The element.</param>
		void Invoke(object sender, object element);
	}
}
