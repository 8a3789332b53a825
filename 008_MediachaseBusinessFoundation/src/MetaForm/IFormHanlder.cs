namespace Mediachase.BusinessFoundation.MetaForm
{
	/// <summary>
	/// Interface for implementing Meta View extensions HARD WAY
	/// </summary>
	public interface IFormHanlder
	{
		/// <summary>
		/// Determines whether the specified context is enable.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns>
		/// 	<c>true</c> if the specified context is enable; otherwise, <c>false</c>.
		/// </returns>
		bool IsEnable(object context);
	}
}
