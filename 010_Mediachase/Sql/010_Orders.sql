-- Orders (Mediachase.Commerce.Orders): the tables that the order classes keep their system fields in
-- (MetaStorageBase.Save writes the columns an object has fields for; OrderContext.Get reads them back),
-- the order meta classes with the tables of their meta fields, order notes and note types, and the
-- order-group locks of OrderGroupLockManager.

CREATE TABLE [dbo].[OrderGroup] (
    [OrderGroupId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MetaClassId] int NOT NULL,
    [InstanceId] uniqueidentifier NULL,
    [Name] nvarchar(64) NULL,
    [CustomerId] uniqueidentifier NOT NULL,
    [CustomerName] nvarchar(64) NULL,
    [CustomerEmail] nvarchar(256) NULL,
    [AddressId] nvarchar(64) NULL,
    [ProviderId] nvarchar(255) NULL,
    [SiteId] nvarchar(255) NULL,
    [Status] nvarchar(64) NULL,
    [BillingCurrency] nvarchar(64) NULL,
    [MarketId] nvarchar(8) NULL,
    [MarketName] nvarchar(50) NULL,
    [PricesIncludeTax] bit NOT NULL DEFAULT 0,
    [Organization] nvarchar(255) NULL,
    [Owner] nvarchar(255) NULL,
    [OwnerOrg] nvarchar(255) NULL,
    [Total] decimal(38, 9) NOT NULL DEFAULT 0,
    [SubTotal] decimal(38, 9) NOT NULL DEFAULT 0,
    [ShippingTotal] decimal(38, 9) NOT NULL DEFAULT 0,
    [HandlingTotal] decimal(38, 9) NOT NULL DEFAULT 0,
    [TaxTotal] decimal(38, 9) NOT NULL DEFAULT 0,
    [Created] datetime NULL,
    [Modified] datetime NULL
)
GO

CREATE TABLE [dbo].[OrderForm] (
    [OrderFormId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrderGroupId] int NOT NULL,
    [MetaClassId] int NULL,
    [Name] nvarchar(64) NULL,
    [BillingAddressId] nvarchar(64) NULL,
    [DiscountAmount] decimal(38, 9) NOT NULL DEFAULT 0,
    [SubTotal] decimal(38, 9) NOT NULL DEFAULT 0,
    [ShippingTotal] decimal(38, 9) NOT NULL DEFAULT 0,
    [HandlingTotal] decimal(38, 9) NOT NULL DEFAULT 0,
    [TaxTotal] decimal(38, 9) NOT NULL DEFAULT 0,
    [Total] decimal(38, 9) NOT NULL DEFAULT 0,
    [AuthorizedPaymentTotal] decimal(38, 9) NOT NULL DEFAULT 0,
    [CapturedPaymentTotal] decimal(38, 9) NOT NULL DEFAULT 0,
    [Status] nvarchar(64) NULL,
    [ProviderId] nvarchar(255) NULL,
    [ReturnComment] nvarchar(1024) NULL,
    [ReturnType] nvarchar(50) NULL,
    [ReturnAuthCode] nvarchar(255) NULL,
    [RMANumber] nvarchar(255) NULL,
    [OrigOrderFormId] int NULL,
    [ExchangeOrderGroupId] int NULL,
    [CreatorId] nvarchar(100) NULL,
    [Created] datetime NULL,
    [ModifierId] nvarchar(100) NULL,
    [Modified] datetime NULL
)
GO

CREATE TABLE [dbo].[OrderGroupAddress] (
    [OrderGroupAddressId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrderGroupId] int NOT NULL,
    [MetaClassId] int NULL,
    [Name] nvarchar(64) NULL,
    [FirstName] nvarchar(64) NULL,
    [LastName] nvarchar(64) NULL,
    [Organization] nvarchar(64) NULL,
    [Line1] nvarchar(80) NULL,
    [Line2] nvarchar(80) NULL,
    [City] nvarchar(64) NULL,
    [State] nvarchar(64) NULL,
    [CountryCode] nvarchar(50) NULL,
    [CountryName] nvarchar(50) NULL,
    [PostalCode] nvarchar(20) NULL,
    [RegionCode] nvarchar(50) NULL,
    [RegionName] nvarchar(64) NULL,
    [DaytimePhoneNumber] nvarchar(32) NULL,
    [EveningPhoneNumber] nvarchar(32) NULL,
    [FaxNumber] nvarchar(32) NULL,
    [Email] nvarchar(64) NULL,
    [Created] datetime NULL,
    [Modified] datetime NULL
)
GO

CREATE TABLE [dbo].[LineItem] (
    [LineItemId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrderFormId] int NOT NULL,
    [OrderGroupId] int NOT NULL,
    [MetaClassId] int NULL,
    [Catalog] nvarchar(255) NULL,
    [CatalogNode] nvarchar(255) NULL,
    [ParentCatalogEntryId] nvarchar(255) NULL,
    [CatalogEntryId] nvarchar(255) NULL,
    [DisplayName] nvarchar(128) NULL,
    [Description] nvarchar(255) NULL,
    [Quantity] decimal(38, 9) NOT NULL DEFAULT 0,
    [OldQuantity] decimal(38, 9) NULL,
    [MinQuantity] decimal(38, 9) NOT NULL DEFAULT 0,
    [MaxQuantity] decimal(38, 9) NOT NULL DEFAULT 0,
    [PlacedPrice] decimal(38, 9) NOT NULL DEFAULT 0,
    [ListPrice] decimal(38, 9) NOT NULL DEFAULT 0,
    [ExtendedPrice] decimal(38, 9) NOT NULL DEFAULT 0,
    [LineItemDiscountAmount] decimal(38, 9) NOT NULL DEFAULT 0,
    [OrderLevelDiscountAmount] decimal(38, 9) NOT NULL DEFAULT 0,
    [SalesTax] decimal(38, 9) NOT NULL DEFAULT 0,
    [ShippingAddressId] nvarchar(64) NULL,
    [ShippingMethodName] nvarchar(128) NULL,
    [ShippingMethodId] uniqueidentifier NULL,
    [WarehouseCode] nvarchar(50) NULL,
    [InventoryStatus] int NOT NULL DEFAULT 0,
    [InStockQuantity] decimal(38, 9) NOT NULL DEFAULT 0,
    [BackorderQuantity] decimal(38, 9) NOT NULL DEFAULT 0,
    [PreorderQuantity] decimal(38, 9) NOT NULL DEFAULT 0,
    [ReturnQuantity] decimal(38, 9) NOT NULL DEFAULT 0,
    [ReturnReason] nvarchar(255) NULL,
    [Status] nvarchar(64) NULL,
    [OrigLineItemId] int NULL,
    [TaxCategoryId] int NULL,
    [AllowBackordersAndPreorders] bit NOT NULL DEFAULT 0,
    [IsInventoryAllocated] bit NOT NULL DEFAULT 0,
    [IsGift] bit NOT NULL DEFAULT 0,
    [Created] datetime NULL,
    [Modified] datetime NULL
)
GO

CREATE TABLE [dbo].[Shipment] (
    [ShipmentId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrderFormId] int NOT NULL,
    [OrderGroupId] int NOT NULL,
    [MetaClassId] int NULL,
    [ShippingMethodId] uniqueidentifier NULL,
    [ShippingMethodName] nvarchar(128) NULL,
    [ShippingAddressId] nvarchar(64) NULL,
    [ShipmentTrackingNumber] nvarchar(128) NULL,
    [ShippingSubTotal] decimal(38, 9) NOT NULL DEFAULT 0,
    [ShippingDiscountAmount] decimal(38, 9) NOT NULL DEFAULT 0,
    [ShippingTax] decimal(38, 9) NOT NULL DEFAULT 0,
    [SubTotal] decimal(38, 9) NOT NULL DEFAULT 0,
    [Status] nvarchar(64) NULL,
    [LineItemIds] nvarchar(max) NULL,
    [PickListId] int NULL,
    [WarehouseCode] nvarchar(50) NULL,
    [CreatorId] nvarchar(100) NULL,
    [Created] datetime NULL,
    [ModifierId] nvarchar(100) NULL,
    [Modified] datetime NULL,
    -- The operation keys of the stock requests for the shipment's line items, "index:key.key,index:key".
    [OperationKeys] nvarchar(max) NULL
)
GO

-- Payments of every payment class share this table; ImplementationClass names the class a row loads as,
-- and the fields of the credit-card, invoice and other payments are columns here too, since a form loads
-- its payments from this table alone.
CREATE TABLE [dbo].[OrderFormPayment] (
    [PaymentId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrderFormId] int NOT NULL,
    [OrderGroupId] int NOT NULL,
    [MetaClassId] int NULL,
    [ImplementationClass] nvarchar(255) NULL,
    [PaymentType] int NOT NULL DEFAULT 0,
    [PaymentMethodId] uniqueidentifier NULL,
    [PaymentMethodName] nvarchar(128) NULL,
    [Amount] decimal(38, 9) NOT NULL DEFAULT 0,
    [BillingAddressId] nvarchar(64) NULL,
    [CustomerName] nvarchar(64) NULL,
    [Status] nvarchar(64) NULL,
    [TransactionType] nvarchar(255) NULL,
    [TransactionID] nvarchar(255) NULL,
    [ProviderTransactionID] nvarchar(255) NULL,
    [AuthorizationCode] nvarchar(255) NULL,
    [ValidationCode] nvarchar(64) NULL,
    [CardType] nvarchar(64) NULL,
    [CreditCardNumber] nvarchar(255) NULL,
    [CreditCardSecurityCode] nvarchar(255) NULL,
    [ExpirationMonth] int NULL,
    [ExpirationYear] int NULL,
    [ProviderPaymentId] nvarchar(255) NULL,
    [InvoiceNumber] nvarchar(255) NULL,
    [Token] nvarchar(255) NULL,
    [Created] datetime NULL,
    [Modified] datetime NULL
)
GO

-- The order meta classes and the tables of their meta fields, keyed by the object id of their storage row.
INSERT INTO [dbo].[MetaClass] ([Namespace], [Name], [FriendlyName], [IsSystem], [IsAbstract], [ParentClassId], [TableName]) VALUES
    ('Mediachase.Commerce.Orders.System', 'PurchaseOrder', 'Purchase Order', 0, 0, 0, 'OrderGroup_PurchaseOrder'),
    ('Mediachase.Commerce.Orders.System', 'ShoppingCart', 'Shopping Cart', 0, 0, 0, 'OrderGroup_ShoppingCart'),
    ('Mediachase.Commerce.Orders.System', 'PaymentPlan', 'Payment Plan', 0, 0, 0, 'OrderGroup_PaymentPlan'),
    ('Mediachase.Commerce.Orders.System', 'OrderFormEx', 'Order Form', 0, 0, 0, 'OrderFormEx'),
    ('Mediachase.Commerce.Orders.System', 'LineItemEx', 'Line Item', 0, 0, 0, 'LineItemEx'),
    ('Mediachase.Commerce.Orders.System', 'ShipmentEx', 'Shipment', 0, 0, 0, 'ShipmentEx'),
    ('Mediachase.Commerce.Orders.System', 'OrderGroupAddressEx', 'Order Address', 0, 0, 0, 'OrderGroupAddressEx'),
    ('Mediachase.Commerce.Orders.System', 'OtherPayment', 'Other Payment', 0, 0, 0, 'OrderFormPayment_Other'),
    ('Mediachase.Commerce.Orders.System', 'CreditCardPayment', 'Credit Card Payment', 0, 0, 0, 'OrderFormPayment_CreditCard'),
    ('Mediachase.Commerce.Orders.System', 'InvoicePayment', 'Invoice Payment', 0, 0, 0, 'OrderFormPayment_Invoice'),
    ('Mediachase.Commerce.Orders.System', 'ExchangePayment', 'Exchange Payment', 0, 0, 0, 'OrderFormPayment_Exchange')
GO

CREATE TABLE [dbo].[OrderGroup_PurchaseOrder] ([ObjectId] int NOT NULL PRIMARY KEY, [CreatorId] nvarchar(100) NULL, [Created] datetime NULL, [ModifierId] nvarchar(100) NULL, [Modified] datetime NULL,
    [TrackingNumber] nvarchar(128) NULL, [ExpirationDate] datetime NULL, [ParentOrderGroupId] int NULL)
GO
CREATE TABLE [dbo].[OrderGroup_ShoppingCart] ([ObjectId] int NOT NULL PRIMARY KEY, [CreatorId] nvarchar(100) NULL, [Created] datetime NULL, [ModifierId] nvarchar(100) NULL, [Modified] datetime NULL)
GO
CREATE TABLE [dbo].[OrderGroup_PaymentPlan] ([ObjectId] int NOT NULL PRIMARY KEY, [CreatorId] nvarchar(100) NULL, [Created] datetime NULL, [ModifierId] nvarchar(100) NULL, [Modified] datetime NULL,
    [CycleMode] int NULL, [CycleLength] int NULL, [MaxCyclesCount] int NULL, [CompletedCyclesCount] int NULL, [StartDate] datetime NULL, [EndDate] datetime NULL,
    [LastTransactionDate] datetime NULL, [IsActive] bit NULL)
GO
CREATE TABLE [dbo].[OrderFormEx] ([ObjectId] int NOT NULL PRIMARY KEY, [CreatorId] nvarchar(100) NULL, [Created] datetime NULL, [ModifierId] nvarchar(100) NULL, [Modified] datetime NULL)
GO
CREATE TABLE [dbo].[LineItemEx] ([ObjectId] int NOT NULL PRIMARY KEY, [CreatorId] nvarchar(100) NULL, [Created] datetime NULL, [ModifierId] nvarchar(100) NULL, [Modified] datetime NULL)
GO
CREATE TABLE [dbo].[ShipmentEx] ([ObjectId] int NOT NULL PRIMARY KEY, [CreatorId] nvarchar(100) NULL, [Created] datetime NULL, [ModifierId] nvarchar(100) NULL, [Modified] datetime NULL)
GO
CREATE TABLE [dbo].[OrderGroupAddressEx] ([ObjectId] int NOT NULL PRIMARY KEY, [CreatorId] nvarchar(100) NULL, [Created] datetime NULL, [ModifierId] nvarchar(100) NULL, [Modified] datetime NULL)
GO
CREATE TABLE [dbo].[OrderFormPayment_Other] ([ObjectId] int NOT NULL PRIMARY KEY, [CreatorId] nvarchar(100) NULL, [Created] datetime NULL, [ModifierId] nvarchar(100) NULL, [Modified] datetime NULL)
GO
CREATE TABLE [dbo].[OrderFormPayment_CreditCard] ([ObjectId] int NOT NULL PRIMARY KEY, [CreatorId] nvarchar(100) NULL, [Created] datetime NULL, [ModifierId] nvarchar(100) NULL, [Modified] datetime NULL)
GO
CREATE TABLE [dbo].[OrderFormPayment_Invoice] ([ObjectId] int NOT NULL PRIMARY KEY, [CreatorId] nvarchar(100) NULL, [Created] datetime NULL, [ModifierId] nvarchar(100) NULL, [Modified] datetime NULL)
GO
CREATE TABLE [dbo].[OrderFormPayment_Exchange] ([ObjectId] int NOT NULL PRIMARY KEY, [CreatorId] nvarchar(100) NULL, [Created] datetime NULL, [ModifierId] nvarchar(100) NULL, [Modified] datetime NULL)
GO

-- The order address class's system meta fields: the columns of its storage table OrderGroupAddress (types as in
-- 015's MetaDataType: 8 Int, 12 NVarChar, 4 DateTime), marked as the class's own by SystemMetaClassId and listed
-- among its fields, before the user fields that its table OrderGroupAddressEx keeps (CheckoutController.CopyAddress
-- copies an address by its class's fields).
DECLARE @ClassId int
SELECT @ClassId = [MetaClassId] FROM [dbo].[MetaClass] WHERE [Name] = 'OrderGroupAddressEx'
INSERT INTO [dbo].[MetaField] ([Namespace], [Name], [DataTypeId], [Length], [AllowNulls], [SystemMetaClassId]) VALUES
    ('Mediachase.Commerce.Orders.OrderAddress', 'OrderGroupAddressId', 8, 4, 0, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'OrderGroupId', 8, 4, 0, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'MetaClassId', 8, 4, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'Name', 12, 64, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'FirstName', 12, 64, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'LastName', 12, 64, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'Organization', 12, 64, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'Line1', 12, 80, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'Line2', 12, 80, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'City', 12, 64, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'State', 12, 64, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'CountryCode', 12, 50, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'CountryName', 12, 50, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'PostalCode', 12, 20, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'RegionCode', 12, 50, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'RegionName', 12, 64, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'DaytimePhoneNumber', 12, 32, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'EveningPhoneNumber', 12, 32, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'FaxNumber', 12, 32, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'Email', 12, 64, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'Created', 4, 8, 1, @ClassId),
    ('Mediachase.Commerce.Orders.OrderAddress', 'Modified', 4, 8, 1, @ClassId)
INSERT INTO [dbo].[MetaClassMetaFieldRelation] ([MetaClassId], [MetaFieldId])
SELECT [SystemMetaClassId], [MetaFieldId] FROM [dbo].[MetaField] WHERE [SystemMetaClassId] = @ClassId
GO

-- Order notes (OrderGroupNoteDatabase, OrderGroupNote_row) and their types (OrderNotesManager).
CREATE TABLE [dbo].[OrderGroupNote] (
    [OrderNoteId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrderGroupId] int NOT NULL,
    [CustomerId] uniqueidentifier NOT NULL,
    [Title] nvarchar(255) NULL,
    [Type] nvarchar(50) NULL,
    [Detail] nvarchar(max) NULL,
    [Created] datetime NOT NULL,
    [LineItemId] int NULL
)
GO

CREATE TABLE [dbo].[OrderNoteType] (
    [OrderNoteTypeId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NOT NULL UNIQUE
)
GO

-- Order-group locks (OrderGroupLockManager, OrderGroupLock_row): one lock an order group.
CREATE TABLE [dbo].[OrderGroupLock] (
    [OrderLockId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrderGroupId] int NOT NULL UNIQUE,
    [CustomerId] uniqueidentifier NOT NULL,
    [Created] datetime NOT NULL
)
GO

CREATE PROCEDURE [dbo].[mc_OrderGroupLockInsert]
    @CustomerId uniqueidentifier, @Created datetime, @OrderGroupId int, @OrderLockId int OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[OrderGroupLock] ([CustomerId], [Created], [OrderGroupId]) VALUES (@CustomerId, @Created, @OrderGroupId)
    SET @OrderLockId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_OrderGroupLockUpdate]
    @CustomerId uniqueidentifier, @Created datetime, @OrderGroupId int, @OrderLockId int
AS
    UPDATE [dbo].[OrderGroupLock] SET [CustomerId] = @CustomerId, [Created] = @Created, [OrderGroupId] = @OrderGroupId WHERE [OrderLockId] = @OrderLockId
GO

CREATE PROCEDURE [dbo].[mc_OrderGroupLockDelete] @OrderLockId int
AS
    DELETE FROM [dbo].[OrderGroupLock] WHERE [OrderLockId] = @OrderLockId
GO

CREATE PROCEDURE [dbo].[calretec_OrderGroupLock_GetByOrderGroupId] @OrderGroupId int
AS
    SELECT [OrderLockId], [OrderGroupId], [CustomerId], [Created] FROM [dbo].[OrderGroupLock] WHERE [OrderGroupId] = @OrderGroupId
GO

CREATE PROCEDURE [dbo].[calretec_OrderGroupLock_ListByCustomerId] @CustomerId uniqueidentifier
AS
    SELECT [OrderLockId], [OrderGroupId], [CustomerId], [Created] FROM [dbo].[OrderGroupLock] WHERE [CustomerId] = @CustomerId
GO
