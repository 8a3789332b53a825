/*
 * Form modes; FormRenderer keeps one in ViewState and derives it when NotAssigned.
 */
namespace Mediachase.BusinessFoundation
{
	public enum FormType
	{
		NotAssigned = 0,
		Edit = 1,
		View = 2,
		/// <summary>
		/// Chosen instead of View when DataItem is an EntityObject.
		/// </summary>
		ViewEntity = 3
	}
}
