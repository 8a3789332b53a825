namespace Mediachase.Commerce.Manager.Apps.Core.Controls
{
	/// <summary>
	/// Represents the method that handles an event that indicates that a specified task is complete.
	/// </summary>
	/// <param name="data">The data object that was returned from the completed task.</param>
	public delegate void ProgressCompletedHandler(object data);
}
