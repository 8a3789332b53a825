namespace Mediachase.Web.Console.Config
{
	/// <summary>
	/// The kinds of column a console grid view declares in its <c>columnType</c> attribute.
	/// </summary>
	public enum ColumnType
	{
		/// <summary>A column bound to a data field.</summary>
		Bound,
		/// <summary>The row's check box.</summary>
		Check,
		/// <summary>An icon.</summary>
		Icon,
		/// <summary>Action links.</summary>
		Action,
		/// <summary>A command button.</summary>
		Command,
		/// <summary>A column rendered by a template control.</summary>
		Template
	}
}
