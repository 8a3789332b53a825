using System;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// A function a filter expression node can apply (such as Sum or Count); its parameters are edited
	/// in the user control at CustomControlPath.
	/// </summary>
	[Serializable]
	public class MethodElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MethodElement"/> class.
		/// </summary>
		public MethodElement(string key, string name, string description)
		{
			Key = key;
			Name = name;
			Description = description;
		}

		public string Key { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string CustomControlPath { get; set; }

		/// <summary>
		/// Gets or sets the parameter values chosen for the method.
		/// </summary>
		public MethodElementParams Params { get; set; }
	}
}
