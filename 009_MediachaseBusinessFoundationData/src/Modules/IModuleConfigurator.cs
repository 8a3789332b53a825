/*
 * Declares a module's lifecycle: install with attributes, update, uninstall and initialize, plus
 * activation and deactivation for each meta class, and access to its supported methods and schema
 * element handler.
 */
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Meta.Schema;
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.BusinessFoundation.Data.Modules
{
	public interface IModuleConfigurator
	{
		void Install(AttributeCollection attributes);
		void Uninstall();
		void Update();
		void Initialize();
		void Activate(MetaClass metaClass);
		void Deactivate(MetaClass metaClass);
		MethodInfo[] GetSupportedMethods();
		IModuleSchemaElementHandler GetSchemaElementHandler();
	}
}
