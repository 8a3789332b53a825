using System;
using System.Linq;
using Mediachase.Data.Provider;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.MetaDataPlus.Internal;
using Xunit;

namespace Commerce.Tests.Part015
{
    /// <summary>
    /// Meta classes and fields made through the meta installer (as the catalog and order options restore
    /// theirs), and meta objects saved, loaded, changed and deleted through the catalog meta-object repository.
    /// </summary>
    [Collection("ServiceLocator")]
    public class MetaObjectTests
    {
        private static string Field(string ns, string name, MetaDataType type, string owner, bool multiLanguage = false) =>
            "<MetaField><Namespace>" + ns + "</Namespace><Name>" + name + "</Name><DataType>" + type + "</DataType><Length>256</Length>" +
            "<AllowNulls>true</AllowNulls><MultiLanguageValue>" + multiLanguage + "</MultiLanguageValue><Owner>" + owner + "</Owner></MetaField>";

        private static string Install(MetaDataContext context, string suffix)
        {
            string name = "TestClass" + suffix;
            var xml = "<MetaClass><Namespace>Test</Namespace><Name>" + name + "</Name><TableName>" + name + "</TableName></MetaClass>" +
                string.Concat(new[]
                {
                    ("Title", MetaDataType.ShortString), ("Count", MetaDataType.Integer), ("Price", MetaDataType.Decimal),
                    ("Due", MetaDataType.DateTime), ("Flag", MetaDataType.Boolean), ("Color", MetaDataType.DictionarySingleValue),
                    ("Tags", MetaDataType.DictionaryMultiValue)
                }.Select(f => Field("Test", f.Item1 + suffix, f.Item2, name))) +
                Field("Test", "Name" + suffix, MetaDataType.LongString, name, true);
            new MetaInstaller().Restore(context, xml);
            return name;
        }

        [Fact]
        public void Meta_objects_are_saved_loaded_changed_and_deleted_and_a_field_added_to_a_class_in_use()
        {
            using (var host = new DatabaseHost())
            {
                var context = host.Get<MetaDataContext>();
                var repository = host.Get<CatalogMetaObjectRepository>();
                string s = Guid.NewGuid().ToString("N").Substring(0, 8);
                int id = new Random().Next(1000, int.MaxValue - 1);
                var metaClass = MetaClass.Load(context, Install(context, s));
                Assert.Equal(8, metaClass.MetaFields.Count());

                var color = MetaField.Load(context, "Color" + s).Dictionary;
                color.Add("Red");
                color.Add("Blue");
                var tags = MetaField.Load(context, "Tags" + s).Dictionary;
                tags.Add("New");
                tags.Add("Sale");
                var due = new DateTime(2026, 12, 24, 18, 0, 0, DateTimeKind.Utc);

                var first = new MetaObject(metaClass, id);
                first["Title" + s] = "First";
                first["Count" + s] = 3;
                first["Price" + s] = 12.5m;
                first["Due" + s] = due;
                first["Flag" + s] = true;
                first["Color" + s] = color[1];
                first["Tags" + s] = new[] { tags[0], tags[1] };
                first["Name" + s] = "English name";
                repository.Update(first, "en");
                var second = new MetaObject(metaClass, id + 1);
                second["Title" + s] = "Second";
                repository.Update(second, "en");

                var loaded = repository.Load(id, metaClass.Id, "en", ReadMode.FromPrimary);
                Assert.Equal("First", loaded["Title" + s]);
                Assert.Equal(3, loaded["Count" + s]);
                Assert.Equal(12.5m, loaded["Price" + s]);
                Assert.Equal(due, loaded["Due" + s]);
                Assert.Equal(true, loaded["Flag" + s]);
                Assert.Equal("Blue", ((MetaDictionaryItem)loaded["Color" + s]).Value);
                Assert.Equal(new[] { "New", "Sale" }, ((MetaDictionaryItem[])loaded["Tags" + s]).Select(i => i.Value));
                Assert.Equal("English name", loaded["Name" + s]);

                var swedish = repository.Load(id, metaClass.Id, "sv", ReadMode.FromPrimary);
                Assert.Null(swedish["Name" + s]);
                swedish["Name" + s] = "Svenskt namn";
                repository.Update(swedish, "sv");
                loaded["Count" + s] = 5;
                repository.Update(loaded, "en");

                loaded = repository.Load(id, metaClass.Id, "en", ReadMode.FromPrimary);
                Assert.Equal(5, loaded["Count" + s]);
                Assert.Equal("First", loaded["Title" + s]);
                Assert.Equal("English name", loaded["Name" + s]);
                Assert.Equal("Svenskt namn", repository.Load(id, metaClass.Id, "sv", ReadMode.FromPrimary)["Name" + s]);

                repository.Delete(repository.Load(id + 1, metaClass.Id, "en", ReadMode.FromPrimary));
                Assert.Null(repository.Load(id + 1, metaClass.Id, "en", ReadMode.FromPrimary));

                new MetaInstaller().Restore(context, Field("Test", "Added" + s, MetaDataType.ShortString, metaClass.Name));
                metaClass = MetaClass.Load(context, metaClass.Id);
                loaded = repository.Load(id, metaClass.Id, "en", ReadMode.FromPrimary);
                Assert.Null(loaded["Added" + s]);
                loaded["Added" + s] = "Later";
                repository.Update(loaded, "en");
                Assert.Equal("Later", repository.Load(id, metaClass.Id, "en", ReadMode.FromPrimary)["Added" + s]);
                Assert.Equal(5, repository.Load(id, metaClass.Id, "en", ReadMode.FromPrimary)["Count" + s]);
            }
        }

        [Fact]
        public void A_dictionary_item_that_does_not_exist_and_a_second_field_of_one_name_are_refused()
        {
            using (var host = new DatabaseHost())
            {
                var context = host.Get<MetaDataContext>();
                var repository = host.Get<CatalogMetaObjectRepository>();
                string s = Guid.NewGuid().ToString("N").Substring(0, 8);
                int id = new Random().Next(1000, int.MaxValue);
                var metaClass = MetaClass.Load(context, Install(context, s));

                var metaObject = new MetaObject(metaClass, id);
                metaObject["Tags" + s] = new[] { new MetaDictionaryItem("Missing") };
                Assert.Equal(547, Assert.Throws<Microsoft.Data.SqlClient.SqlException>(() => repository.Update(metaObject, "en")).Number);
                Assert.Null(repository.Load(id, metaClass.Id, "en", ReadMode.FromPrimary));

                var duplicate = Assert.Throws<Microsoft.Data.SqlClient.SqlException>(() => MetaField.Create(context, "Test", "Title" + s, "Title", "", MetaDataType.ShortString, 256, true, false, false, false));
                Assert.Equal(2627, duplicate.Number);
            }
        }

        [Fact]
        public void A_meta_object_field_holds_another_object_until_it_is_cleared()
        {
            using (var host = new DatabaseHost())
            {
                var context = host.Get<MetaDataContext>();
                var repository = host.Get<CatalogMetaObjectRepository>();
                string s = Guid.NewGuid().ToString("N").Substring(0, 8);
                int id = new Random().Next(1000, int.MaxValue - 1);
                string name = "Linked" + s;
                new MetaInstaller().Restore(context, "<MetaClass><Namespace>Test</Namespace><Name>" + name + "</Name><TableName>" + name + "</TableName></MetaClass>" +
                    Field("Test", "Title" + s, MetaDataType.ShortString, name) + Field("Test", "Parent" + s, MetaDataType.MetaObject, name));
                var metaClass = MetaClass.Load(context, name);

                var cellar = new MetaObject(metaClass, id);
                cellar["Title" + s] = "Cellar";
                repository.Update(cellar, "en");
                var shelf = new MetaObject(metaClass, id + 1);
                shelf["Title" + s] = "Shelf";
                shelf["Parent" + s] = repository.Load(id, metaClass.Id, "en", ReadMode.FromPrimary);
                repository.Update(shelf, "en");

                var parent = (MetaObject)repository.Load(id + 1, metaClass.Id, "en", ReadMode.FromPrimary)["Parent" + s];
                Assert.Equal(id, parent.Id);
                Assert.Equal("Cellar", parent["Title" + s]);

                shelf = repository.Load(id + 1, metaClass.Id, "en", ReadMode.FromPrimary);
                shelf["Parent" + s] = null;
                repository.Update(shelf, "en");
                Assert.Null(repository.Load(id + 1, metaClass.Id, "en", ReadMode.FromPrimary)["Parent" + s]);
            }
        }
    }
}
