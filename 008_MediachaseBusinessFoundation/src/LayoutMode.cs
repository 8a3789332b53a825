namespace Mediachase.BusinessFoundation
{
	public enum LayoutMode
	{
		/// <summary>
		/// Default is 0, the value an unset field gets.
		/// </summary>
		Default = 0,
		WithTabs = 1,
		Split = 2,
		LeftMenu = 3,
		/// <summary>
		/// New jQuery UI 
		/// </summary>
		JQueryMode = 4,
		/// <summary>
		/// The edit form of a dialog: its sections laid out without tabs.
		/// </summary>
		Edit = 5,
		/// <summary>
		/// One item of a repeated list of objects.
		/// </summary>
		AlternatingItem = 6
	}
}
