using System;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// One choice of a select-type condition: Key is the value the condition holds, Name the text shown.
	/// </summary>
	[Serializable]
	public class ConditionSelectItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionSelectItem"/> class.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="name">The name.</param>
		/// <param name="description">The description.</param>
		public ConditionSelectItem(string key, string name, string description)
		{
			Key = key;
			Name = name;
			Description = description;
		}

		public string Key { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
	}
}
