using EPiServer.DataAnnotations;
using EPiServer.Security;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Provides all available permission flags in the catalog system. This is exposed as a CMS option element for edit rights.
    /// </summary>
    /// <remarks>
    ///
    /// Every permission type has an identifying string, which is used for persistence and in the APIs.
    /// The identifier consists of 4 segments:
    ///
    /// 1. System prefix, always "EPiCommerce" in this case
    /// 2. Major category, in this case "catalog" for catalog related stuffs
    /// 3. Minor category, for example "ctlg" for the actual catalog objects
    /// 4. Specific action, like "mng:create" for permission to create new objects
    ///
    /// If you add new permission types in a commerce add on, you create a derived class for "CatalogPermissions", where the inherited
    /// catalog permissions are automatically added to the CMS permission registry and also all of your own properties.
    ///
    /// se above for system prefix, major and minor categories. Make sure not to use the same prefixes to avoid conflicts
    /// between add-ons and the core product.
    ///
    /// </remarks>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    [PermissionTypes]
    public class CatalogPermissions
    {
        #region Catalog

        /// <summary>
        /// Viewing in catalog admin.
        /// </summary>
        public static readonly PermissionType CatalogView =
            new PermissionType("EPiCommerce", "catalog:ctlg:mng:view");

        /// <summary>
        /// Permission to create.
        /// </summary>
        public static readonly PermissionType CatalogCreate =
            new PermissionType("EPiCommerce", "catalog:ctlg:mng:create");

        /// <summary>
        /// Permission to modify.
        /// </summary>
        public static readonly PermissionType CatalogEdit =
            new PermissionType("EPiCommerce", "catalog:ctlg:mng:edit");

        /// <summary>
        /// Permission to delete.
        /// </summary>
        public static readonly PermissionType CatalogDelete =
            new PermissionType("EPiCommerce", "catalog:ctlg:mng:delete");

        /// <summary>
        /// Permission to import.
        /// </summary>
        public static readonly PermissionType CatalogImport =
            new PermissionType("EPiCommerce", "catalog:ctlg:mng:import");

        /// <summary>
        /// Permission to Export.
        /// </summary>
        public static readonly PermissionType CatalogExport =
            new PermissionType("EPiCommerce", "catalog:ctlg:mng:export");

        #endregion

        #region Nodes

        /// <summary>
        /// Permission to view.
        /// </summary>
        public static readonly PermissionType CatalogNodeView =
            new PermissionType("EPiCommerce", "catalog:ctlg:nodes:mng:view");

        /// <summary>
        /// Permission to modify.
        /// </summary>
        public static readonly PermissionType CatalogNodeEdit =
            new PermissionType("EPiCommerce", "catalog:ctlg:nodes:mng:edit");

        /// <summary>
        /// Permission to delete.
        /// </summary>
        public static readonly PermissionType CatalogNodeDelete =
            new PermissionType("EPiCommerce", "catalog:ctlg:nodes:mng:delete");

        /// <summary>
        /// Permission to create.
        /// </summary>
        public static readonly PermissionType CatalogNodeCreate =
            new PermissionType("EPiCommerce", "catalog:ctlg:nodes:mng:create");

        #endregion

        #region Entries

        /// <summary>
        /// Permission to view.
        /// </summary>
        public static readonly PermissionType CatalogEntryView =
            new PermissionType("EPiCommerce", "catalog:ctlg:entries:mng:view");

        /// <summary>
        /// Permission to create.
        /// </summary>
        public static readonly PermissionType CatalogEntryCreate =
            new PermissionType("EPiCommerce", "catalog:ctlg:entries:mng:create");

        /// <summary>
        /// Permission to modify.
        /// </summary>
        public static readonly PermissionType CatalogEntryEdit =
            new PermissionType("EPiCommerce", "catalog:ctlg:entries:mng:edit");

        /// <summary>
        /// Permission to delete.
        /// </summary>
        public static readonly PermissionType CatalogEntryDelete =
            new PermissionType("EPiCommerce", "catalog:ctlg:entries:mng:delete");

        #endregion

        #region Warehouses

        /// <summary>
        /// Permission to view.
        /// </summary>
        public static readonly PermissionType CatalogWarehouseView =
            new PermissionType("EPiCommerce", "catalog:admin:warehouses:mng:view");

        /// <summary>
        /// Permission to delete.
        /// </summary>
        public static readonly PermissionType CatalogWarehouseDelete =
            new PermissionType("EPiCommerce", "catalog:admin:warehouses:mng:delete");

        /// <summary>
        /// Permission to create.
        /// </summary>
        public static readonly PermissionType CatalogWarehouseCreate =
            new PermissionType("EPiCommerce", "catalog:admin:warehouses:mng:create");

        /// <summary>
        /// Permission to modify.
        /// </summary>
        public static readonly PermissionType CatalogWarehouseEdit =
            new PermissionType("EPiCommerce", "catalog:admin:warehouses:mng:edit");

        #endregion

        #region Country

        /// <summary>
        /// Permission to view.
        /// </summary>
        public static readonly PermissionType CatalogCountryView =
            new PermissionType("EPiCommerce", "catalog:admin:country:mng:view");

        /// <summary>
        /// Permission to delete.
        /// </summary>
        public static readonly PermissionType CatalogCountryDelete =
            new PermissionType("EPiCommerce", "catalog:admin:country:mng:delete");

        /// <summary>
        /// Permission to create.
        /// </summary>
        public static readonly PermissionType CatalogCountryCreate =
            new PermissionType("EPiCommerce", "catalog:admin:country:mng:create");

        /// <summary>
        /// Permission to modify.
        /// </summary>
        public static readonly PermissionType CatalogCountryEdit =
            new PermissionType("EPiCommerce", "catalog:admin:country:mng:edit");

        #endregion

        #region Sales Tax

        /// <summary>
        /// Permission to view.
        /// </summary>
        public static readonly PermissionType CatalogTaxCategoryView =
            new PermissionType("EPiCommerce", "catalog:admin:taxcategories:mng:view");

        /// <summary>
        /// Permission to delete.
        /// </summary>
        public static readonly PermissionType CatalogTaxCategoryDelete =
            new PermissionType("EPiCommerce", "catalog:admin:taxcategories:mng:delete");

        /// <summary>
        /// Permission to create.
        /// </summary>
        public static readonly PermissionType CatalogTaxCategoryCreate =
            new PermissionType("EPiCommerce", "catalog:admin:taxcategories:mng:create");

        /// <summary>
        /// Permission to modify.
        /// </summary>
        public static readonly PermissionType CatalogTaxCategoryEdit =
            new PermissionType("EPiCommerce", "catalog:admin:taxcategories:mng:edit");

        #endregion

        #region Currencies

        /// <summary>
        /// Permission to view.
        /// </summary>
        public static readonly PermissionType CatalogCurrencyView =
            new PermissionType("EPiCommerce", "catalog:admin:currencies:mng:view");

        /// <summary>
        /// Permission to delete.
        /// </summary>
        public static readonly PermissionType CatalogCurrencyDelete =
            new PermissionType("EPiCommerce", "catalog:admin:currencies:mng:delete");

        /// <summary>
        /// Permission to create.
        /// </summary>
        public static readonly PermissionType CatalogCurrencyCreate =
            new PermissionType("EPiCommerce", "catalog:admin:currencies:mng:create");

        /// <summary>
        /// Permission to modify.
        /// </summary>
        public static readonly PermissionType CatalogCurrencyEdit =
            new PermissionType("EPiCommerce", "catalog:admin:currencies:mng:edit");

        #endregion

        #region Meta classes

        /// <summary>
        /// Permission to view.
        /// </summary>
        public static readonly PermissionType CatalogMetaClassView =
            new PermissionType("EPiCommerce", "catalog:admin:meta:cls:mng:view");

        /// <summary>
        /// Permission to delete.
        /// </summary>
        public static readonly PermissionType CatalogMetaClassDelete =
            new PermissionType("EPiCommerce", "catalog:admin:meta:cls:mng:delete");

        /// <summary>
        /// Permission to create.
        /// </summary>
        public static readonly PermissionType CatalogMetaClassCreate =
            new PermissionType("EPiCommerce", "catalog:admin:meta:cls:mng:create");

        /// <summary>
        /// Permission to modify.
        /// </summary>
        public static readonly PermissionType CatalogMetaClassEdit =
            new PermissionType("EPiCommerce", "catalog:admin:meta:cls:mng:edit");

        #endregion

        #region Meta fields

        /// <summary>
        /// Permission to view.
        /// </summary>
        public static readonly PermissionType CatalogMetaFieldView =
            new PermissionType("EPiCommerce", "catalog:admin:meta:fld:mng:view");

        /// <summary>
        /// Permission to delete.
        /// </summary>
        public static readonly PermissionType CatalogMetaFieldDelete =
            new PermissionType("EPiCommerce", "catalog:admin:meta:fld:mng:delete");

        /// <summary>
        /// Permission to create.
        /// </summary>
        public static readonly PermissionType CatalogMetaFieldCreate =
            new PermissionType("EPiCommerce", "catalog:admin:meta:fld:mng:create");

        /// <summary>
        /// Permission to modify.
        /// </summary>
        public static readonly PermissionType CatalogMetaFieldEdit =
            new PermissionType("EPiCommerce", "catalog:admin:meta:fld:mng:edit");

        #endregion

        #region Tabs

        /// <summary>
        /// Tab of the module. Assign full permissions to grant access
        /// </summary>
        public static readonly PermissionType CatalogTabView =
            new PermissionType("EPiCommerce", "catalog:tabviewpermission");

        #endregion
        
        /// <summary>
        /// Instance accessors return the shared static permission types, so a resolved instance and
        /// the static fields always refer to the same identifiers.
        /// </summary>
        public PermissionType View => CatalogView;

        public PermissionType Create => CatalogCreate;

        public PermissionType Edit => CatalogEdit;

        public PermissionType Delete => CatalogDelete;

        public PermissionType Import => CatalogImport;

        public PermissionType Export => CatalogExport;

        /// <summary>
        /// Node permissions use the "catalog:ctlg:nodes" minor category, separate from
        /// catalog-level rights.
        /// </summary>
        public PermissionType NodeView => CatalogNodeView;

        public PermissionType NodeEdit => CatalogNodeEdit;

        public PermissionType NodeDelete => CatalogNodeDelete;

        public PermissionType NodeCreate => CatalogNodeCreate;

        /// <summary>
        /// Entry permissions use the "catalog:ctlg:entries" minor category.
        /// </summary>
        public PermissionType EntryView => CatalogEntryView;

        public PermissionType EntryCreate => CatalogEntryCreate;

        public PermissionType EntryEdit => CatalogEntryEdit;

        public PermissionType EntryDelete => CatalogEntryDelete;

        /// <summary>
        /// Warehouse, country, tax, currency and meta permissions sit under "catalog:admin" rather
        /// than "catalog:ctlg".
        /// </summary>
        public PermissionType WarehouseView => CatalogWarehouseView;

        public PermissionType WarehouseDelete => CatalogWarehouseDelete;

        public PermissionType WarehouseCreate => CatalogWarehouseCreate;

        public PermissionType WarehouseEdit => CatalogWarehouseEdit;

        public PermissionType CountryView => CatalogCountryView;

        public PermissionType CountryDelete => CatalogCountryDelete;

        public PermissionType CountryCreate => CatalogCountryCreate;

        public PermissionType CountryEdit => CatalogCountryEdit;

        public PermissionType TaxCategoryView => CatalogTaxCategoryView;

        public PermissionType TaxCategoryDelete => CatalogTaxCategoryDelete;

        public PermissionType TaxCategoryCreate => CatalogTaxCategoryCreate;

        public PermissionType TaxCategoryEdit => CatalogTaxCategoryEdit;

        public PermissionType CurrencyView => CatalogCurrencyView;

        public PermissionType CurrencyDelete => CatalogCurrencyDelete;

        public PermissionType CurrencyCreate => CatalogCurrencyCreate;

        public PermissionType CurrencyEdit => CatalogCurrencyEdit;

        /// <summary>
        /// Meta class and meta field permissions are distinguished by the "cls" and "fld" segments
        /// under "meta".
        /// </summary>
        public PermissionType MetaClassView => CatalogMetaClassView;

        public PermissionType MetaClassDelete => CatalogMetaClassDelete;

        public PermissionType MetaClassCreate => CatalogMetaClassCreate;

        public PermissionType MetaClassEdit => CatalogMetaClassEdit;

        public PermissionType MetaFieldView => CatalogMetaFieldView;

        public PermissionType MetaFieldDelete => CatalogMetaFieldDelete;

        public PermissionType MetaFieldCreate => CatalogMetaFieldCreate;

        public PermissionType MetaFieldEdit => CatalogMetaFieldEdit;

        /// <summary>
        /// A single tab permission with no "mng" action segment, unlike the others.
        /// </summary>
        public PermissionType TabView => CatalogTabView;
    }
}
