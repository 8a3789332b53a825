/*
 * Holds the request parameter key naming the related-contact action on delete.
 */
namespace Mediachase.Commerce.Customers.Request
{
    public static class OrganizationRequestParameters
    {
        public const string Delete_RelatedContactAction = "RelatedContactAction";
    } 
}
