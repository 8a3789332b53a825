namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Decides whether a command is enabled for a sender and element.
	/// </summary>
	public interface ICommandEnableHandler
	{
		/// <summary>
		/// Determines whether the specified sender is enable.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <returns>
		/// 	<c>true</c> if the specified sender is enable; otherwise, <c>false</c>.
		/// </returns>
		bool IsEnable(object sender, object element);
	}
}
