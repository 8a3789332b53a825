/*
 * Extends the schema element handler with setup of global storage and per-meta-class storage in a
 * SchemaContainer.
 */
using Mediachase.BusinessFoundation.Data.Meta.Schema;

namespace Mediachase.BusinessFoundation.Data.Modules
{
	public interface IModuleSchemaElementHandler : ISchemaElementHandler
	{
		void InitializeGlobalStorage(SchemaContainer container);
		void InitializeMetaClassStorage(SchemaContainer container);
	}
}
