// Stands in for the CMS host framework: typed shortcuts to the services that pages and controls use.
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using EPiServer.Web;

namespace EPiServer
{
    public static class ServiceLocationHelperExtensions
    {
        public static IContentTypeRepository ContentTypeRepository(this ServiceLocationHelper helper) =>
            helper.Advanced.GetInstance<IContentTypeRepository>();

        public static ILanguageBranchRepository LanguageBranchRepository(this ServiceLocationHelper helper) =>
            helper.Advanced.GetInstance<ILanguageBranchRepository>();

        public static TemplateResolver TemplateResolver(this ServiceLocationHelper helper) =>
            helper.Advanced.GetInstance<TemplateResolver>();
    }
}
