namespace Mediachase.Web.Console.BaseClasses
{
	/// <summary>
	/// Base class of the back office's user controls shown on a customer profile's views (the
	/// role list).
	/// </summary>
	public class ProfileBaseUserControl : BaseUserControl
	{
	}
}
