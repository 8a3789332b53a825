using System;
using System.Collections.Generic;
using System.Linq;
using Commerce.Tests.Part010;
using Commerce.Tests.Part015;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Business.Configuration;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Core.RecentReferenceHistory;
using Mediachase.Commerce.Customers;
using Microsoft.Extensions.Options;
using Xunit;

namespace Commerce.Tests.Part009
{
    /// <summary>The plug-ins configured in the business manager's options run around a request, by stage in list order.</summary>
    [Collection("ServiceLocator")]
    public class RequestPluginTests
    {
        internal static readonly List<string> Ran = new List<string>();

        private static RequestPlugin Plugin<T>(string metaClass, string method, EventPipeLineStage stage) where T : IPlugin =>
            new RequestPlugin { MetaClass = metaClass, Method = method, EventStage = stage, TypeName = typeof(T).FullName + ", " + typeof(T).Assembly.GetName().Name };

        [Fact]
        public void A_create_request_runs_the_configured_plugins_of_its_class_and_method_in_order()
        {
            using (var host = new DatabaseHost(typeof(DataContext)))
            {
                DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
                string className = "Memo" + Guid.NewGuid().ToString("N").Substring(0, 8);
                using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
                {
                    MetaClass metaClass = DataContext.Current.MetaModel.CreateMetaClass(className, "Memo", "Memos", "cls_" + className, PrimaryKeyIdValueType.Identity);
                    using (MetaFieldBuilder builder = new MetaFieldBuilder(metaClass))
                    {
                        metaClass.TitleFieldName = "Title";
                        builder.CreateText("Title", "Title", true, 100, false);
                        builder.SaveChanges();
                    }
                    scope.SaveChanges();
                }
                BusinessManagerOptions options = host.Get<IOptions<BusinessManagerOptions>>().Value;
                options.Plugins = new List<RequestPlugin>
                {
                    Plugin<AuditPlugin>(className, "*", EventPipeLineStage.PostMainOperation),
                    Plugin<StampPlugin>(className, RequestMethod.Create, EventPipeLineStage.PreMainOperation),
                    Plugin<AuditPlugin>(className, "Create|Update", EventPipeLineStage.PreMainOperation | EventPipeLineStage.PostMainOperationInsideTranasaction),
                    Plugin<StampPlugin>(className, RequestMethod.Update, EventPipeLineStage.PreMainOperation),
                    Plugin<StampPlugin>("Other", "*", EventPipeLineStage.PreMainOperation)
                };
                var duplicate = new List<RequestPlugin>(options.Plugins) { Plugin<AuditPlugin>(className, "*", EventPipeLineStage.PostMainOperation) };
                Assert.Throws<ArgumentException>(() => options.Plugins = duplicate);

                Ran.Clear();
                var memo = BusinessManager.InitializeEntity(className);
                memo["Title"] = "Draft";
                PrimaryKeyId id = BusinessManager.Create(memo);

                // The first is the initialize request's, which only the plug-in for every method ("*") answers.
                Assert.Equal(new[] { "Audit PostMainOperation", "Stamp PreMainOperation", "Audit PreMainOperation", "Audit PostMainOperationInsideTranasaction", "Audit PostMainOperation" }, Ran);
                Assert.Equal("Draft (stamped)", BusinessManager.Load(className, id)["Title"]);
            }
        }

        [Fact]
        public void The_default_plugins_keep_a_users_recent_reference_and_remove_it_with_the_referenced_object()
        {
            using (new CommerceDatabaseHost("ReadWrite"))
            {
                var organization = Organization.CreateInstance();
                organization.Name = "Recent";
                organization = organization.SaveChanges();
                Guid user = Guid.NewGuid();
                FilterElement[] byUser = { FilterElement.EqualElement(RecentReferenceManager.FieldUserId, user.ToString()) };
                DataContext.Current.CurrentUserId = user;
                try
                {
                    var contact = CustomerContact.CreateInstance();
                    contact.LastName = "Berg";
                    contact.OwnerId = organization.PrimaryKeyId;
                    contact = contact.SaveChanges();
                    Assert.Equal("Organization", BusinessManager.List(RecentReferenceManager.RecentReferenceMetaClassName, byUser).Single()[RecentReferenceManager.FieldMetaClassName]);

                    contact.DeleteWithAllDependents();
                    organization.DeleteOrganizationOnly();
                    Assert.Empty(BusinessManager.List(RecentReferenceManager.RecentReferenceMetaClassName, byUser));
                }
                finally
                {
                    DataContext.Current.CurrentUserId = null;
                }
            }
        }
    }

    /// <summary>Changes the request's entity before it is stored.</summary>
    public class StampPlugin : IPlugin
    {
        public void Execute(BusinessContext context)
        {
            RequestPluginTests.Ran.Add("Stamp " + context.PluginStage);
            context.Request.Target["Title"] = context.Request.Target["Title"] + " (stamped)";
        }
    }

    public class AuditPlugin : IPlugin
    {
        public void Execute(BusinessContext context) => RequestPluginTests.Ran.Add("Audit " + context.PluginStage);
    }
}
