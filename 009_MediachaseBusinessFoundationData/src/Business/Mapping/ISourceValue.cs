/*
 * Declares a mapping value source that is set up from name-value parameters and then read for each
 * data row and column.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;

namespace Mediachase.BusinessFoundation.Data.Business.Mapping
{
	public interface ISourceValue
	{
		void Initialize(NameValueCollection param);
		object GetValue(DataRow row, DataColumn column, List<MappedObject> mappedObjectList);
	}
}
