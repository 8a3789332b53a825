using System;
using System.Linq;
using Commerce.Tests.Part015;
using Mediachase.BusinessFoundation.Core;
using Mediachase.BusinessFoundation.Core.Database;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.MetaForm;
using Xunit;

namespace Commerce.Tests.Part008
{
    /// <summary>Form documents, saved filter sets and list-view profiles stored in the database and loaded back.</summary>
    [Collection("ServiceLocator")]
    public class UserInterfaceDataTests
    {
        [Fact]
        public void A_form_document_a_filter_set_and_a_list_view_profile_are_saved_and_loaded_back()
        {
            using (new DatabaseHost())
            {
                DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
                string className = "Asset" + Guid.NewGuid().ToString("N").Substring(0, 8);

                var document = new FormDocument { Owner = className, Name = "[MC_BaseForm]", DocumentType = "Edit", FormTable = new FormTable("100%", "50%;*", 5) };
                SqlFormDocumentManager.Save(document);
                document.DocumentType = "View";
                SqlFormDocumentManager.Save(document);
                var loaded = SqlFormDocumentManager.Load(className, "[MC_BaseForm]");
                Assert.Equal("View", loaded.DocumentType);
                Assert.Equal("50%;*", loaded.FormTable.Columns);
                Assert.Single(SqlFormDocumentManager.GetFormDocuments(className));

                var filters = new FilterElementCollection { FilterElement.EqualElement("Name", "Chair") };
                string id = FilterSet.Save(className, 7, "Chairs", filters);
                Assert.Equal("Chairs", FilterSet.GetInfoList(className, 7).Single(i => i.Id == id).Name);
                Assert.Equal("Chair", FilterSet.GetFilters(className, id, 7).Cast<FilterElement>().Single().Value);
                Assert.Empty(FilterSet.GetInfoList(className, 8));

                var profile = new ListViewProfile { Id = "chairs", Name = "Chairs", Filters = filters, IsPublic = false };
                ListViewProfile.SaveCustomProfile(className, "List", 7, profile);
                var loadedProfile = ListViewProfile.Load(className, "chairs", "List");
                Assert.Equal("Chairs", loadedProfile.Name);
                Assert.Equal("Chair", loadedProfile.Filters.Cast<FilterElement>().Single().Value);
                Assert.Single(ListViewProfile.GetProfiles(className, "List", 7));
                Assert.Empty(ListViewProfile.GetProfiles(className, "List", 8));
            }
        }

        [Fact]
        public void A_new_filter_set_row_and_profile_row_saved_again_after_a_change_stay_one_row_each()
        {
            using (new DatabaseHost())
            {
                DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
                string className = "Asset" + Guid.NewGuid().ToString("N").Substring(0, 8);

                var filterSet = new mcweb_FilterSetRow { UserId = 7, MetaClassName = className, Id = "chairs", Name = "Chairs", XSFilters = string.Empty };
                filterSet.Update();
                filterSet.Name = "Tables";
                filterSet.Update();
                Assert.Equal("Tables", Assert.Single(mcweb_FilterSetRow.List(FilterElement.EqualElement("MetaClassName", className))).Name);

                var profile = new mcweb_ListViewProfileRow { UserId = 7, MetaClassName = className, ViewName = "chairs", PlaceName = "List", XSListViewProfile = string.Empty };
                profile.Update();
                profile.IsPublic = true;
                profile.Update();
                Assert.True(Assert.Single(mcweb_ListViewProfileRow.List(FilterElement.EqualElement("MetaClassName", className))).IsPublic);
            }
        }

        [Fact]
        public void A_system_list_view_profile_loads_back_as_a_system_profile()
        {
            using (new DatabaseHost())
            {
                DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
                string className = "Asset" + Guid.NewGuid().ToString("N").Substring(0, 8);

                ListViewProfile.SaveSystemProfile(className, "List", 7, new ListViewProfile { Id = "general", Name = "General", IsPublic = true });

                Assert.True(ListViewProfile.Load(className, "general", "List").IsSystem);
            }
        }

        [Fact]
        public void A_users_meta_view_preference_is_saved_and_loaded_back()
        {
            using (new DatabaseHost(typeof(DataContext)))
            {
                DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
                string className = "Note" + Guid.NewGuid().ToString("N").Substring(0, 8);
                using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
                {
                    MetaClass metaClass = DataContext.Current.MetaModel.CreateMetaClass(className, "Note", "Notes", "cls_" + className, PrimaryKeyIdValueType.Identity);
                    using (MetaFieldBuilder builder = new MetaFieldBuilder(metaClass))
                    {
                        builder.CreateText("Title", "Title", true, 100, false);
                        builder.SaveChanges();
                    }
                    DataContext.Current.MetaModel.CreateMetaView(className, className + "List", "Notes", new[] { "Title" });
                    scope.SaveChanges();
                }
                MetaView view = DataContext.Current.MetaModel.MetaViews[className + "List"];

                var preference = new McMetaViewPreference { MetaView = view };
                preference.SetAttribute("Title", McMetaViewPreference.AttrWidth, 120);
                UserMetaViewPreference.Save(7, preference);

                // Read back through the stored row: UserMetaViewPreference.Load caches in System.Web's runtime cache, which under
                // Mono turns the process's configuration over to the web configuration for the tests that follow.
                var rows = mcweb_MetaViewPreferenceRow.List(FilterElement.EqualElement("MetaViewName", view.Name));
                Assert.Equal(7, Assert.Single(rows).PrincipalId);
                var stored = UserMetaViewPreference.GetPreferenceFromString(rows[0].XSMetaViewPreference);
                Assert.Equal(120, stored.GetAttribute<int>("Title", McMetaViewPreference.AttrWidth));
            }
        }
    }
}
