namespace Mediachase.Commerce.Customization
{
    /// <summary>
    /// Typed wrapper over the CustomizationItemArgument meta class: one named argument of a customization item
    /// command, such as its text, order or url.
    /// </summary>
    public class CustomizationItemArgumentEntity : Mediachase.BusinessFoundation.Data.Business.EntityObject
    {
        public const string ClassName = "CustomizationItemArgument";

        public const string FieldValue = "Value";

        public CustomizationItemArgumentEntity() : base(CustomizationItemArgumentEntity.ClassName)
        {
            // Added before any data is loaded, so the accessor finds the entry.
            this.Properties.Add(FieldValue, null);
        }

        public string Value
        {
            get
            {
                return (string)this.Properties[FieldValue].Value;
            }
            set
            {
                this.Properties[FieldValue].Value = value;
            }
        }
    }
}
