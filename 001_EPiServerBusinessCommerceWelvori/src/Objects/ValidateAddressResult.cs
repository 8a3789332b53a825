/*
 * Outcome for one address field; Address leaves Message empty when IsValid is true.
 */
namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class ValidateAddressResult
    {
        public bool IsValid { get; set; }
        public string FieldName { get; set; }
        public string Message { get; set; }
    }
}
