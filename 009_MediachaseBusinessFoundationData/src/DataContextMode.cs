/*
 * The two data context modes, Sql (zero, the default) and DataSet.
 */
namespace Mediachase.BusinessFoundation.Data
{
	public enum DataContextMode
	{
		Sql,
		DataSet
	}
}
