using System;
using System.Data;
using System.Globalization;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders.Search;
using Mediachase.Data.Provider;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// The entry to the order system: the configured order classes and meta classes, loading of order groups,
    /// and the events raised when one is saved or deleted.
    /// </summary>
    public partial class OrderContext
    {
        private const string OtherPaymentClass = "OtherPayment";
        private const string ExchangePaymentClass = "ExchangePayment";
        private const string InvoicePaymentClass = "InvoicePayment";
        private const string CreditCardPaymentClass = "CreditCardPayment";

        private static readonly Lazy<OrderContext> _current = new Lazy<OrderContext>(() => new OrderContext());
        private readonly Lazy<OrderOptions> _options = new Lazy<OrderOptions>(() => ServiceLocator.Current.GetInstance<OrderOptions>());
        private readonly System.Collections.Concurrent.ConcurrentDictionary<string, MetaClass> _metaClasses = new System.Collections.Concurrent.ConcurrentDictionary<string, MetaClass>(StringComparer.OrdinalIgnoreCase);
        private readonly System.Collections.Concurrent.ConcurrentDictionary<string, ClassInfo> _classInfos = new System.Collections.Concurrent.ConcurrentDictionary<string, ClassInfo>();

        /// <summary>
        /// Gets the order context.
        /// </summary>
        public static OrderContext Current
        {
            get { return _current.Value; }
        }

        /// <summary>
        /// Gets the meta-data context the order meta classes are kept in.
        /// </summary>
        public static MetaDataContext MetaDataContext
        {
            get { return MetaDataContext.Instance; }
        }

        /// <summary>
        /// Raised after an order group is saved.
        /// </summary>
        public event EventHandler<OrderGroupEventArgs> OrderGroupUpdated;

        /// <summary>
        /// Raised after an order group is deleted.
        /// </summary>
        public event EventHandler<OrderGroupEventArgs> OrderGroupDeleted;

        #region Meta classes
        public MetaClass PurchaseOrderMetaClass => GetMetaClass(_options.Value.MetaClasses.PurchaseOrderClass);

        public MetaClass ShoppingCartMetaClass => GetMetaClass(_options.Value.MetaClasses.ShoppingCartClass);

        public MetaClass PaymentPlanMetaClass => GetMetaClass(_options.Value.MetaClasses.PaymentPlanClass);

        public MetaClass OrderFormMetaClass => GetMetaClass(_options.Value.MetaClasses.OrderFormClass);

        public MetaClass LineItemMetaClass => GetMetaClass(_options.Value.MetaClasses.LineItemClass);

        public MetaClass ShipmentMetaClass => GetMetaClass(_options.Value.MetaClasses.ShipmentClass);

        public MetaClass OrderAddressMetaClass => GetMetaClass(_options.Value.MetaClasses.OrderAddressClass);

        public MetaClass OtherPaymentMetaClass => GetMetaClass(OtherPaymentClass);

        public MetaClass ExchangePaymentMetaClass => GetMetaClass(ExchangePaymentClass);

        public MetaClass InvoicePaymentMetaClass => GetMetaClass(InvoicePaymentClass);

        public MetaClass CreditCardPaymentMetaClass => GetMetaClass(CreditCardPaymentClass);

        private MetaClass GetMetaClass(string name)
        {
            return _metaClasses.GetOrAdd(name, key => MetaClass.Load(MetaDataContext, key));
        }
        #endregion

        #region Classes
        public ClassInfo PurchaseOrderClassInfo => GetClassInfo(_options.Value.MappedTypes.PurchaseOrderType);

        public ClassInfo ShoppingCartClassInfo => GetClassInfo(_options.Value.MappedTypes.ShoppingCartType);

        public ClassInfo PaymentPlanClassInfo => GetClassInfo(_options.Value.MappedTypes.PaymentPlanType);

        public ClassInfo OrderFormClassInfo => GetClassInfo(_options.Value.MappedTypes.OrderFormType);

        public ClassInfo LineItemClassInfo => GetClassInfo(_options.Value.MappedTypes.LineItemType);

        public ClassInfo ShipmentClassInfo => GetClassInfo(_options.Value.MappedTypes.ShipmentType);

        public ClassInfo OrderAddressClassInfo => GetClassInfo(_options.Value.MappedTypes.OrderGroupAddressType);

        private ClassInfo GetClassInfo(string typeName)
        {
            return _classInfos.GetOrAdd(typeName, name => new ClassInfo(name));
        }
        #endregion

        #region Loading
        /// <summary>
        /// Loads the order group with the id, or null when there is none of that type.
        /// </summary>
        /// <typeparam name="T">The order group type.</typeparam>
        /// <param name="orderGroupId">The order group id.</param>
        public T Get<T>(int orderGroupId) where T : OrderGroup
        {
            var instance = (T)new ClassInfo(GetMappedType(typeof(T))).CreateInstance();
            var command = OrderDataHelper.CreateTranDataCommand();
            command.CommandType = CommandType.Text;
            command.CommandTimeout = _options.Value.CommandTimeout;
            command.Parameters = new DataParameters();
            command.Parameters.Add(new DataParameter("OrderGroupId", orderGroupId, DataParameterType.Int));
            command.CommandText = string.Format(CultureInfo.InvariantCulture,
                "select g.*, m.* from OrderGroup g inner join [{0}] m on m.ObjectId = g.OrderGroupId where g.OrderGroupId = @OrderGroupId; " +
                "select * from OrderForm where OrderGroupId = @OrderGroupId; " +
                "select * from OrderGroupAddress where OrderGroupId = @OrderGroupId; " +
                "select * from LineItem where OrderGroupId = @OrderGroupId; " +
                "select * from Shipment where OrderGroupId = @OrderGroupId; " +
                "select * from OrderFormPayment where OrderGroupId = @OrderGroupId; " +
                "select * from OrderGroupNote where OrderGroupId = @OrderGroupId order by OrderNoteId; " +
                "select p.* from PromotionInformation p inner join OrderForm f on f.OrderFormId = p.OrderFormId where f.OrderGroupId = @OrderGroupId order by p.PromotionInformationId; " +
                "select e.* from PromotionInformationEntry e inner join PromotionInformation p on p.PromotionInformationId = e.PromotionInformationId inner join OrderForm f on f.OrderFormId = p.OrderFormId where f.OrderGroupId = @OrderGroupId; " +
                "select s.* from PromotionInformationShipment s inner join PromotionInformation p on p.PromotionInformationId = s.PromotionInformationId inner join OrderForm f on f.OrderFormId = p.OrderFormId where f.OrderGroupId = @OrderGroupId;",
                instance.MetaClass.TableName);
            command.DataSet = new DataSet();
            command.TableMapping = Storage.DataHelper.MapTables("OrderGroup", "OrderForm", "OrderGroupAddress", "LineItem", "Shipment", "OrderFormPayment", "OrderGroupNote",
                "PromotionInformation", "PromotionInformationEntry", "PromotionInformationShipment");

            var tables = DataService.LoadDataSet(command).DataSet.Tables;
            if (tables["OrderGroup"].Rows.Count == 0)
            {
                return null;
            }

            // The collections first: loading the row resets the group's views of them (a purchase order's return forms).
            instance.PopulateCollectionsInternal(tables, "OrderGroupId = " + orderGroupId.ToString(CultureInfo.InvariantCulture));
            instance.Load(tables["OrderGroup"].Rows[0]);
            instance.SetParent(instance);
            LoadNotes(instance, tables["OrderGroupNote"]);
            return instance;
        }

        /// <summary>
        /// Loads the stored notes of an order group (those that <see cref="Managers.OrderGroupNoteDatabase"/> saves) into its note collection.
        /// </summary>
        private static void LoadNotes(OrderGroup orderGroup, DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                orderGroup.OrderNotes.Add(new OrderNote
                {
                    OrderNoteId = (int)row["OrderNoteId"],
                    OrderGroupId = orderGroup.OrderGroupId,
                    CustomerId = (Guid)row["CustomerId"],
                    Title = row["Title"] as string,
                    Type = row["Type"] as string,
                    Detail = row["Detail"] as string,
                    Created = (DateTime)row["Created"],
                    LineItemId = row["LineItemId"] as int?,
                    IsModified = false
                });
            }
            orderGroup.OrderNotes.SetOriginalOrderNotes();
        }

        /// <summary>
        /// Loads the customer's cart with the name, or gives a new one when the customer has none.
        /// </summary>
        /// <param name="name">The cart name.</param>
        /// <param name="customerId">The customer id.</param>
        public Cart GetCart(string name, Guid customerId)
        {
            var command = OrderDataHelper.CreateConfigDataCommand();
            command.CommandType = CommandType.Text;
            command.CommandTimeout = _options.Value.CommandTimeout;
            command.Parameters = new DataParameters();
            command.Parameters.Add(new DataParameter("Name", name, DataParameterType.NVarChar));
            command.Parameters.Add(new DataParameter("CustomerId", customerId, DataParameterType.UniqueIdentifier));
            command.Parameters.Add(new DataParameter("MetaClassId", ShoppingCartMetaClass.Id, DataParameterType.Int));
            command.CommandText = string.Format(CultureInfo.InvariantCulture,
                "select top 1 g.OrderGroupId from OrderGroup g inner join [{0}] m on m.ObjectId = g.OrderGroupId " +
                "where g.Name = @Name and g.CustomerId = @CustomerId and g.MetaClassId = @MetaClassId",
                ShoppingCartMetaClass.TableName);
            var orderGroupId = DataService.ExecuteScalar(command).Scalar;

            Cart cart = orderGroupId == null || orderGroupId is DBNull ? null : Get<Cart>(Convert.ToInt32(orderGroupId, CultureInfo.InvariantCulture));
            return cart ?? new Cart(name, customerId);
        }

        /// <summary>
        /// Loads the order groups of the type that belong to the customer, oldest first.
        /// </summary>
        /// <typeparam name="T">The order group type.</typeparam>
        /// <param name="customerId">The customer id.</param>
        public T[] LoadByCustomerId<T>(Guid customerId) where T : OrderGroup
        {
            var metaClass = ((T)new ClassInfo(GetMappedType(typeof(T))).CreateInstance()).MetaClass;
            var command = OrderDataHelper.CreateTranDataCommand();
            command.CommandType = CommandType.Text;
            command.CommandTimeout = _options.Value.CommandTimeout;
            command.CommandText = "select OrderGroupId from OrderGroup where CustomerId = @CustomerId and MetaClassId = @MetaClassId order by OrderGroupId";
            command.Parameters = new DataParameters();
            command.Parameters.Add(new DataParameter("CustomerId", customerId, DataParameterType.UniqueIdentifier));
            command.Parameters.Add(new DataParameter("MetaClassId", metaClass.Id, DataParameterType.Int));

            var result = new System.Collections.Generic.List<T>();
            foreach (DataRow row in DataService.LoadTable(command).Rows)
            {
                var orderGroup = Get<T>(Convert.ToInt32(row["OrderGroupId"], CultureInfo.InvariantCulture));
                if (orderGroup != null)
                {
                    result.Add(orderGroup);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Finds the order groups of the type that match the parameters, in the page the options give.
        /// </summary>
        /// <typeparam name="T">The order group type.</typeparam>
        /// <param name="parameters">The parameters.</param>
        /// <param name="options">The options.</param>
        public T[] Search<T>(OrderSearchParameters parameters, OrderSearchOptions options) where T : OrderGroup
        {
            int totalRecords;
            return Search<T>(parameters, options, out totalRecords);
        }

        /// <summary>
        /// Finds the order groups of the type that match the parameters, in the page the options give, and counts all
        /// that match. The filters and the order are SQL on the columns of the order groups (the where clause and
        /// the order) and on the meta fields of the order class (the meta where clause).
        /// </summary>
        /// <typeparam name="T">The order group type.</typeparam>
        /// <param name="parameters">The parameters.</param>
        /// <param name="options">The options.</param>
        /// <param name="totalRecords">The number of all matching order groups.</param>
        public T[] Search<T>(OrderSearchParameters parameters, OrderSearchOptions options, out int totalRecords) where T : OrderGroup
        {
            return Search<T>(parameters, options, null, out totalRecords);
        }

        /// <summary>
        /// Finds the order groups of the type that match the parameters, in the page the options give, and counts all
        /// that match; the clauses may name the parameters that the values give (such as @StartDate).
        /// </summary>
        /// <typeparam name="T">The order group type.</typeparam>
        /// <param name="parameters">The parameters.</param>
        /// <param name="options">The options.</param>
        /// <param name="values">The values of the parameters that the clauses name, or null.</param>
        /// <param name="totalRecords">The number of all matching order groups.</param>
        public T[] Search<T>(OrderSearchParameters parameters, OrderSearchOptions options, DataParameters values, out int totalRecords) where T : OrderGroup
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            var metaClass = ((T)new ClassInfo(GetMappedType(typeof(T))).CreateInstance()).MetaClass;
            var filter = "MetaClassId = @MetaClassId" +
                (string.IsNullOrWhiteSpace(parameters.SqlWhereClause) ? string.Empty : " and (" + parameters.SqlWhereClause + ")") +
                (string.IsNullOrWhiteSpace(parameters.SqlMetaWhereClause) ? string.Empty : " and OrderGroupId in (select ObjectId from [" + metaClass.TableName + "] where " + parameters.SqlMetaWhereClause + ")");
            var orderBy = string.IsNullOrWhiteSpace(parameters.OrderByClause) ? "OrderGroupId" : parameters.OrderByClause;

            var command = OrderDataHelper.CreateTranDataCommand();
            command.CommandType = CommandType.Text;
            command.CommandTimeout = _options.Value.CommandTimeout;
            command.CommandText = "select count(*) from OrderGroup where " + filter + "; " +
                "select OrderGroupId from OrderGroup where " + filter + " order by " + orderBy + " offset @StartingRecord rows fetch next @RecordsToRetrieve rows only";
            command.Parameters = new DataParameters();
            command.Parameters.Add(new DataParameter("MetaClassId", metaClass.Id, DataParameterType.Int));
            command.Parameters.Add(new DataParameter("StartingRecord", Math.Max(options.StartingRecord, 0), DataParameterType.Int));
            command.Parameters.Add(new DataParameter("RecordsToRetrieve", Math.Max(options.RecordsToRetrieve, 0), DataParameterType.Int));
            foreach (var value in values ?? new DataParameters())
            {
                command.Parameters.Add(value);
            }
            command.DataSet = new DataSet();
            command.TableMapping = Storage.DataHelper.MapTables("Total", "OrderGroup");

            var tables = DataService.LoadDataSet(command).DataSet.Tables;
            totalRecords = Convert.ToInt32(tables["Total"].Rows[0][0], CultureInfo.InvariantCulture);

            var result = new System.Collections.Generic.List<T>();
            foreach (DataRow row in tables["OrderGroup"].Rows)
            {
                var orderGroup = Get<T>(Convert.ToInt32(row["OrderGroupId"], CultureInfo.InvariantCulture));
                if (orderGroup != null)
                {
                    result.Add(orderGroup);
                }
            }
            return result.ToArray();
        }

        private Type GetMappedType(Type type)
        {
            // A configured subclass of the asked type is loaded in its place.
            foreach (var classInfo in new[] { PurchaseOrderClassInfo, ShoppingCartClassInfo, PaymentPlanClassInfo })
            {
                if (type.IsAssignableFrom(classInfo.Type))
                {
                    return classInfo.Type;
                }
            }
            return type;
        }
        #endregion

        #region Taxes
        /// <summary>
        /// Gets the taxes of a tax category that apply at an address, in the language.
        /// </summary>
        /// <param name="siteId">The site id, Guid.Empty for all sites.</param>
        /// <param name="taxCategory">The tax category name.</param>
        /// <param name="languageCode">The language of the display names.</param>
        /// <param name="countryCode">The country code.</param>
        /// <param name="stateProvinceCode">The state or province code.</param>
        /// <param name="zipPostalCode">The postal code.</param>
        /// <param name="district">The district.</param>
        /// <param name="county">The county.</param>
        /// <param name="city">The city.</param>
        public TaxValue[] GetTaxes(Guid siteId, string taxCategory, string languageCode, string countryCode, string stateProvinceCode, string zipPostalCode, string district, string county, string city)
        {
            var key = OrderCache.CreateCacheKey("taxes", siteId.ToString(), taxCategory ?? string.Empty, languageCode ?? string.Empty, countryCode ?? string.Empty,
                stateProvinceCode ?? string.Empty, zipPostalCode ?? string.Empty, district ?? string.Empty, county ?? string.Empty, city ?? string.Empty);
            return OrderCache.ReadThrough(key, null, _options.Value.Cache.TaxCacheExpiration, () =>
            {
                var command = OrderDataHelper.CreateConfigDataCommand();
                command.CommandText = "[calretec_GetTaxes]";
                command.Parameters = new DataParameters();
                command.Parameters.Add(new DataParameter("SiteId", siteId, DataParameterType.UniqueIdentifier));
                command.Parameters.Add(new DataParameter("TaxCategory", (object)taxCategory ?? DBNull.Value, DataParameterType.NVarChar, 50));
                command.Parameters.Add(new DataParameter("LanguageCode", (object)languageCode ?? DBNull.Value, DataParameterType.NVarChar, 50));
                command.Parameters.Add(new DataParameter("CountryCode", (object)countryCode ?? DBNull.Value, DataParameterType.NVarChar, 50));
                command.Parameters.Add(new DataParameter("StateProvinceCode", (object)stateProvinceCode ?? DBNull.Value, DataParameterType.NVarChar, 50));
                command.Parameters.Add(new DataParameter("ZipPostalCode", (object)zipPostalCode ?? DBNull.Value, DataParameterType.NVarChar, 50));
                command.Parameters.Add(new DataParameter("District", (object)district ?? DBNull.Value, DataParameterType.NVarChar, 50));
                command.Parameters.Add(new DataParameter("County", (object)county ?? DBNull.Value, DataParameterType.NVarChar, 50));
                command.Parameters.Add(new DataParameter("City", (object)city ?? DBNull.Value, DataParameterType.NVarChar, 50));

                var table = DataService.LoadTable(command);
                var taxes = new TaxValue[table.Rows.Count];
                for (int i = 0; i < taxes.Length; i++)
                {
                    DataRow row = table.Rows[i];
                    taxes[i] = new TaxValue(
                        Convert.ToDouble(row["Percentage"], CultureInfo.InvariantCulture),
                        row["Name"] as string,
                        row["DisplayName"] as string ?? row["Name"] as string,
                        (TaxType)Convert.ToInt32(row["TaxType"], CultureInfo.InvariantCulture));
                }
                return taxes;
            });
        }
        #endregion

        #region Events
        /// <summary>
        /// Raises <see cref="OrderGroupUpdated"/>.
        /// </summary>
        public void RaiseOrderGroupUpdatedEvent(object sender, OrderGroupEventArgs args)
        {
            OrderGroupUpdated?.Invoke(sender, args);
        }

        /// <summary>
        /// Raises <see cref="OrderGroupDeleted"/>.
        /// </summary>
        public void RaiseOrderGroupDeletedEvent(object sender, OrderGroupEventArgs args)
        {
            OrderGroupDeleted?.Invoke(sender, args);
        }
        #endregion
    }
}
