namespace Mediachase.MetaDataPlus
{
	/// <summary>
	/// Specifies the root namespace for MetaData.
	/// </summary>
	public sealed class MetaNamespace
	{
		/// <exclude/>
		public MetaNamespace()
		{
		}

		/// <summary>
		/// Specifies the root namespace name <c>Mediachase.MetaDataPlus.System</c>.
		/// </summary>
		public const string SystemRoot = "Mediachase.MetaDataPlus.System";

		/// <summary>
		/// Specifies the root namespace name <c>Mediachase.MetaDataPlus.User</c>.
		/// </summary>
		public const string UserRoot = "Mediachase.MetaDataPlus.User";
	}
}
