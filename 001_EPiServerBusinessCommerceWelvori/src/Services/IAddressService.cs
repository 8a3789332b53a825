/*
 * Declares a JSON WCF contract for adding, editing and reading an address. Each operation comes in
 * two forms: one for the calling user and one that names a contact by primary key id. Every
 * operation is a POST whose parameters arrive wrapped in one JSON object keyed by parameter name,
 * and every one answers with an AddressResult.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    [ServiceContract]
    public interface IAddressService
    {
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        AddressResult AddAddress(Address address, bool isDefaultBillingAddress, bool isDefaultShippingAddress);

        /// <summary>
        /// The member forms take the contact's primary key id first, then the same address and
        /// default flags as AddAddress.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        AddressResult AddMemberAddress(Guid contactPrimaryKeyId, Address address, bool isDefaultBillingAddress, bool isDefaultShippingAddress);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        AddressResult EditAddress(Address address, bool isDefaultBillingAddress, bool isDefaultShippingAddress);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        AddressResult EditMemberAddress(Guid contactPrimaryKeyId, Address address, bool isDefaultBillingAddress, bool isDefaultShippingAddress);

        /// <summary>
        /// Reading also uses POST, so the address id travels in the wrapped JSON body and not in
        /// the query string.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        AddressResult GetAddress(Guid addressId);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest, Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        AddressResult GetMemberAddress(Guid contactPrimaryKeyId, Guid addressId);
    }
}
