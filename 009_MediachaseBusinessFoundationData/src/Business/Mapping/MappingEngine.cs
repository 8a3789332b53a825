/*
 * Declares an internal delegate that converts one object into another, and a mapping error handler
 * that receives the MappingEngine and its error arguments.
 */
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Sql;

namespace Mediachase.BusinessFoundation.Data.Business.Mapping
{
	internal delegate object ConversionDelegate(object toConvert);
	public delegate void MappingErrorEventHandler(MappingEngine sender, MappingEngineErrorEventArgs e);
}
