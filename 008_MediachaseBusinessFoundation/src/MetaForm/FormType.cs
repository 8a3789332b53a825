/*
 * Form kinds, with NotAssigned at zero before Edit, View and ViewEntity.
 */
namespace Mediachase.BusinessFoundation.MetaForm
{
	public enum FormType
	{
		NotAssigned = 0,
		Edit = 1,
		View = 2,
		ViewEntity = 3
	}
}
