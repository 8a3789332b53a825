namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// The user a <see cref="GlobalContext"/> runs for.
	/// </summary>
	public class UserInfo
	{
	}
}
