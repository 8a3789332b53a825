namespace Mediachase.MetaDataPlus.Configurator
{
	/// <summary>
	/// A named meta type.
	/// </summary>
	public class MetaType
	{
		internal MetaType(string name)
		{
			Name = name;
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name { get; }
	}
}
