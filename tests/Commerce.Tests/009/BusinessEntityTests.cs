using System;
using System.Linq;
using Commerce.Tests.Part015;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Sql;
using Xunit;

namespace Commerce.Tests.Part009
{
    /// <summary>
    /// A business class installed through the meta model, as the customer and asset classes are, and its entity
    /// objects created, loaded, listed, updated and deleted through BusinessManager.
    /// </summary>
    [Collection("ServiceLocator")]
    public class BusinessEntityTests
    {
        private static string InstallClass(string suffix)
        {
            string name = "Asset" + suffix;
            MetaFieldType condition = MetaEnum.Create("Condition" + suffix, "Condition", false);
            MetaEnum.AddItem(condition, "New", 1);
            MetaEnum.AddItem(condition, "Used", 2);
            using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
            {
                MetaClass room = DataContext.Current.MetaModel.CreateMetaClass("Room" + suffix, "Room", "Rooms", "cls_Room" + suffix, PrimaryKeyIdValueType.Identity);
                using (MetaFieldBuilder builder = new MetaFieldBuilder(room))
                {
                    room.TitleFieldName = "Title";
                    builder.CreateText("Title", "Title", false, 100, false);
                    builder.SaveChanges();
                }
                MetaClass metaClass = DataContext.Current.MetaModel.CreateMetaClass(name, "Asset", "Assets", "cls_" + name, PrimaryKeyIdValueType.Identity);
                using (MetaFieldBuilder builder = new MetaFieldBuilder(metaClass))
                {
                    metaClass.TitleFieldName = "Title";
                    builder.CreateText("Title", "Title", false, 100, false);
                    builder.CreateInteger("Quantity", "Quantity", true, null);
                    builder.CreateDateTime("Bought", "Bought", true, false);
                    builder.CreateEnumField("Condition", "Condition", "Condition" + suffix, true, string.Empty, true);
                    builder.CreateReference("Room", "Room", true, "Room" + suffix, false);
                    builder.CreateReferencedField("RoomTitle", "Room", "RoomId", "Title");
                    builder.SaveChanges();
                }
                scope.SaveChanges();
            }
            return name;
        }

        [Fact]
        public void Entities_of_an_installed_class_are_created_loaded_listed_updated_and_deleted()
        {
            using (new DatabaseHost(typeof(DataContext)))
            {
                DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
                string suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
                string name = InstallClass(suffix);
                var kitchen = BusinessManager.InitializeEntity("Room" + suffix);
                kitchen["Title"] = "Kitchen";
                var kitchenId = BusinessManager.Create(kitchen);

                var chair = BusinessManager.InitializeEntity(name);
                chair["Title"] = "Chair";
                chair["Quantity"] = 4;
                chair["Condition"] = 2;
                chair["RoomId"] = kitchenId;
                var chairId = BusinessManager.Create(chair);
                var table = BusinessManager.InitializeEntity(name);
                table["Title"] = "Table";
                table["Quantity"] = 1;
                BusinessManager.Create(table);

                var stored = BusinessManager.Load(name, chairId);
                Assert.Equal("Chair", stored["Title"]);
                Assert.Equal(2, stored["Condition"]);
                Assert.Equal(kitchenId, stored["RoomId"]);
                Assert.Equal("Kitchen", stored["RoomTitle"]);
                var listed = BusinessManager.List(name, new[] { FilterElement.EqualElement("Quantity", 4) }, new[] { SortingElement.Ascending("Title") });
                Assert.Equal(new[] { "Chair" }, listed.Select(e => (string)e["Title"]));
                Assert.Equal(new[] { "Table", "Chair" }, BusinessManager.List(name, new[] { SortingElement.Descending("Title") }).Select(e => (string)e["Title"]));

                var loaded = BusinessManager.Load(name, chairId);
                loaded["Quantity"] = 6;
                BusinessManager.Update(loaded);
                Assert.Equal(6, BusinessManager.Load(name, chairId)["Quantity"]);

                var inUse = Assert.Throws<Microsoft.Data.SqlClient.SqlException>(() => BusinessManager.Delete("Room" + suffix, kitchenId));
                Assert.Equal(547, inUse.Number);
                BusinessManager.Delete(loaded);
                Assert.Single(BusinessManager.List(name, new FilterElement[0]));
            }
        }

        [Fact]
        public void A_view_on_a_card_lists_only_the_objects_of_that_card()
        {
            using (new DatabaseHost(typeof(DataContext)))
            {
                DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
                string name = "Vehicle" + Guid.NewGuid().ToString("N").Substring(0, 8);
                using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
                {
                    MetaClass metaClass = DataContext.Current.MetaModel.CreateMetaClass(name, "Vehicle", "Vehicles", "cls_" + name, PrimaryKeyIdValueType.Identity);
                    using (MetaFieldBuilder builder = new MetaFieldBuilder(metaClass))
                    {
                        metaClass.TitleFieldName = "Title";
                        builder.CreateText("Title", "Title", false, 100, false);
                        builder.CreateCardField("Kind", "Kind", true);
                        builder.SaveChanges();
                    }
                    DataContext.Current.MetaModel.CreateCardMetaClass(metaClass, name + "Car", "Car", "Cars", "cls_" + name + "Car");
                    DataContext.Current.MetaModel.CreateCardMetaClass(metaClass, name + "Boat", "Boat", "Boats", "cls_" + name + "Boat");
                    DataContext.Current.MetaModel.CreateMetaView(name, name + "Car", name + "Cars", "Cars", new[] { "Title" });
                    scope.SaveChanges();
                }
                var car = BusinessManager.InitializeEntity(name);
                car["Title"] = "Car";
                car["Kind"] = name + "Car";
                BusinessManager.Create(car);
                var boat = BusinessManager.InitializeEntity(name);
                boat["Title"] = "Boat";
                boat["Kind"] = name + "Boat";
                BusinessManager.Create(boat);

                MetaView view = DataContext.Current.MetaModel.MetaViews[name + "Cars"];
                Assert.Equal(new[] { "Car" }, view.List().Select(o => (string)o.Properties["Title"].Value));
            }
        }

        private static string[] TempProcedures()
        {
            using (var reader = SqlHelper.ExecuteReader(SqlContext.Current, System.Data.CommandType.StoredProcedure, "mc_tempsp_List"))
            {
                var names = new System.Collections.Generic.List<string>();
                while (reader.Read()) names.Add((string)reader["name"]);
                return names.ToArray();
            }
        }

        [Fact]
        public void With_the_procedure_setting_entities_go_through_temporary_procedures_which_the_clean_up_drops_and_the_next_call_makes_again()
        {
            using (new DatabaseHost(typeof(DataContext)))
            {
                DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
                string suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
                string name = InstallClass(suffix);
                DataHelper.UseSPOptimization = true;
                try
                {
                    var lamp = BusinessManager.InitializeEntity(name);
                    lamp["Title"] = "Lamp";
                    lamp["Quantity"] = 2;
                    var lampId = BusinessManager.Create(lamp);
                    var desk = BusinessManager.InitializeEntity(name);
                    desk["Title"] = "Desk";
                    BusinessManager.Create(desk);
                    var loaded = BusinessManager.Load(name, lampId);
                    loaded["Quantity"] = 3;
                    BusinessManager.Update(loaded);
                    Assert.Equal(new[] { "Desk", "Lamp" }, BusinessManager.List(name, new[] { SortingElement.Ascending("Title") }).Select(e => (string)e["Title"]));
                    Assert.Contains(TempProcedures(), n => n.StartsWith("tempsp_List_cls_" + name + "_", StringComparison.Ordinal));

                    // Procedures older than the date are dropped; a list then finds its own missing and makes it again.
                    DataHelper.CleanUpTempSP(DateTime.Now.AddMinutes(1));
                    Assert.Empty(TempProcedures());
                    Assert.Equal(3, BusinessManager.List(name, new[] { SortingElement.Ascending("Title") }).Last()["Quantity"]);
                    Assert.NotEmpty(TempProcedures());
                }
                finally
                {
                    DataHelper.UseSPOptimization = false;
                }
            }
        }
    }
}
