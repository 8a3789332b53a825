/*
 * Declares a WCF GET contract that returns a syndication feed; ServiceKnownType registers both the
 * RSS 2.0 and Atom 1.0 formatters as possible return types.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Syndication;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    [ServiceContract]
    [ServiceKnownType(typeof(Rss20FeedFormatter))]
    [ServiceKnownType(typeof(Atom10FeedFormatter))]
    public interface IFeedService
    {
        [OperationContract]
        [WebGet(UriTemplate = "{action}/{format}")]
        SyndicationFeedFormatter GetSyndicationFeed(string action, string format);
    }
}
