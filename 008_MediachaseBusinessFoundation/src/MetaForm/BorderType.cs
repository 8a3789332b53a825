/*
 * Border choices are None or TemplateBorder, and None is the zero default.
 */
namespace Mediachase.BusinessFoundation.MetaForm
{
	public enum BorderType
	{
		None,
		TemplateBorder
	}
}
