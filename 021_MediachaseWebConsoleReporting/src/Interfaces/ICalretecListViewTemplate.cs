namespace Mediachase.Web.Console.Interfaces
{
	/// <summary>
	/// A cell template of the console's list view: takes the row's data item before it binds.
	/// </summary>
	public interface ICalretecListViewTemplate
	{
		/// <summary>Gets or sets the data item of the row.</summary>
		object DataItem { get; set; }
	}
}
