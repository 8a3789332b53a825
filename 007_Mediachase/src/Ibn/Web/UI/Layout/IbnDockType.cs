using System.Xml.Serialization;

namespace Mediachase.Ibn.Web.UI.Layout
{
	/// <summary>
	/// Explicit values keep numeric conversions stable if members are reordered.
	/// </summary>
	public enum IbnDockType
	{
		/// <summary>
		/// Top
		/// </summary>
		Top = 0,
		/// <summary>
		/// Left
		/// </summary>
		Left = 1,
		/// <summary>
		/// Bottom
		/// </summary>
		Bottom = 2,
		/// <summary>
		/// Right
		/// </summary>
		Right = 3
	};
}
