/*
 * Section border styles, compared against FormSection.BorderType after an int cast.
 */
namespace Mediachase.BusinessFoundation
{
	public enum BorderType
	{
		None = 0,
		TemplateBorder = 1
	}
}
