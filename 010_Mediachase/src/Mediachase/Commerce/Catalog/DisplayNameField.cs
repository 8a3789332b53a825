using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Catalog
{
	/// <summary>
	/// Default display name field.
	/// </summary>
	public class DisplayNameField : RequiredMetaFieldBase
	{
		public const string FieldName = "DisplayName";

        public override bool UseStandardEditControl => true;

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayNameField" /> class.
		/// </summary>
		public DisplayNameField() : base("CatalogNode")
		{
		}

		/// <summary>
		/// Gets the meta field.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override MetaField GetMetaField(MetaDataContext context)
		{
			// An existing field is returned as is; the attributes below are only set when the
			// field is created here.
			MetaField retVal = MetaField.Load(context, FieldName);
			if (retVal == null)
			{
				string ns = typeof(DisplayNameField).Namespace;
				// A short string of at most 512 characters, created in this class's namespace.
				retVal = MetaField.Create(context, ns, FieldName, "Display Name", string.Empty, MetaDataType.ShortString, 512, true, true, true, false);
				retVal.Attributes.Add("useincomparing", true.ToString());
				retVal.Attributes.Add("includeindefaultsearch", true.ToString());
				retVal.Attributes.Add("indexfield", "tokenized");
			}
			return retVal;

		}
	}
}
