/*
 * Declares one Load method that fills a DataSet supplied by the caller.
 */
using System.Data;

namespace Mediachase.BusinessFoundation.Data
{
	public interface IDataSetLoader
	{
		void Load(DataSet dataSet);
	}
}
