using System;
using System.Xml.Serialization;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Modules;

// The pre-generated XML serializers the code names by type; each is the framework's
// XmlSerializer for one type of this assembly.
namespace Microsoft.Xml.Serialization.GeneratedAssembly
{
	public sealed class AttributeCollectionSerializer : XmlSerializer
	{
		public AttributeCollectionSerializer() : base(typeof(AttributeCollection)) { }
	}

	public sealed class FilterElementCollectionSerializer : XmlSerializer
	{
		public FilterElementCollectionSerializer() : base(typeof(FilterElementCollection)) { }
	}

	public sealed class SortingElementCollectionSerializer : XmlSerializer
	{
		public SortingElementCollectionSerializer() : base(typeof(SortingElementCollection)) { }
	}

	public sealed class StringCollectionSerializer : XmlSerializer
	{
		public StringCollectionSerializer() : base(typeof(System.Collections.Specialized.StringCollection)) { }
	}

	public sealed class MetaFieldDataSourceSerializer : XmlSerializer
	{
		public MetaFieldDataSourceSerializer() : base(typeof(MetaFieldDataSource)) { }
	}

	public sealed class MetaClassDataSourceSerializer : XmlSerializer
	{
		public MetaClassDataSourceSerializer() : base(typeof(MetaClassDataSource)) { }
	}

	public sealed class ValidatorSerializer : XmlSerializer
	{
		public ValidatorSerializer() : base(typeof(Validator)) { }
	}

	public sealed class ValidatorCollectionSerializer : XmlSerializer
	{
		public ValidatorCollectionSerializer() : base(typeof(ValidatorCollection)) { }
	}

	public sealed class MetaClassSerializer : XmlSerializer
	{
		public MetaClassSerializer() : base(typeof(MetaClass)) { }
	}

	public sealed class MetaFieldSerializer : XmlSerializer
	{
		public MetaFieldSerializer() : base(typeof(MetaField)) { }
	}

	public sealed class ModuleManifestSerializer : XmlSerializer
	{
		public ModuleManifestSerializer() : base(typeof(ModuleManifest)) { }
	}
}
