-- Warehouses (Mediachase.Commerce.Inventory.Internal.WarehouseRepositoryDatabase, read into WarehouseDto's Warehouse
-- table) and the inventory records of the inventory service (InventoryService/Storage/Internal/InventoryDatabase),
-- kept by catalog entry code and warehouse code. Codes compare without case, as SQL Server's default collation does:
-- the stored column stands on the left of each comparison with a table-valued parameter.
CREATE TABLE [dbo].[Warehouse] (
    [WarehouseId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NOT NULL,
    [CreatorId] nvarchar(100) NULL,
    [Created] datetime NOT NULL DEFAULT (GETDATE()),
    [ModifierId] nvarchar(100) NULL,
    [Modified] datetime NOT NULL DEFAULT (GETDATE()),
    [IsActive] bit NOT NULL DEFAULT 1,
    [IsPrimary] bit NOT NULL DEFAULT 0,
    [SortOrder] int NOT NULL DEFAULT 0,
    [Code] nvarchar(50) NOT NULL UNIQUE,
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
    [IsFulfillmentCenter] bit NOT NULL DEFAULT 0,
    [IsPickupLocation] bit NOT NULL DEFAULT 0,
    [IsDeliveryLocation] bit NOT NULL DEFAULT 0
)
GO
-- The warehouse to save, one row, in the column order of the repository's table.
CREATE TYPE [dbo].[udttWarehouse] AS TABLE (
    [WarehouseId] int NULL, [Name] nvarchar(255) NULL, [CreatorId] nvarchar(100) NULL, [Created] datetime NULL,
    [ModifierId] nvarchar(100) NULL, [Modified] datetime NULL, [IsActive] bit NULL, [IsPrimary] bit NULL, [SortOrder] int NULL,
    [Code] nvarchar(50) NULL, [IsFulfillmentCenter] bit NULL, [IsPickupLocation] bit NULL, [IsDeliveryLocation] bit NULL,
    [FirstName] nvarchar(64) NULL, [LastName] nvarchar(64) NULL, [Organization] nvarchar(64) NULL, [Line1] nvarchar(80) NULL,
    [Line2] nvarchar(80) NULL, [City] nvarchar(64) NULL, [State] nvarchar(64) NULL, [CountryCode] nvarchar(50) NULL,
    [CountryName] nvarchar(50) NULL, [PostalCode] nvarchar(20) NULL, [RegionCode] nvarchar(50) NULL, [RegionName] nvarchar(64) NULL,
    [DaytimePhoneNumber] nvarchar(32) NULL, [EveningPhoneNumber] nvarchar(32) NULL, [FaxNumber] nvarchar(32) NULL, [Email] nvarchar(64) NULL
)
GO
CREATE PROCEDURE [dbo].[calretec_Warehouse_List]
AS
BEGIN
    SELECT * FROM [dbo].[Warehouse] ORDER BY [SortOrder], [WarehouseId]
END
GO
CREATE PROCEDURE [dbo].[calretec_Warehouse_GetById]
    @WarehouseId int
AS
BEGIN
    SELECT * FROM [dbo].[Warehouse] WHERE [WarehouseId] = @WarehouseId
END
GO
CREATE PROCEDURE [dbo].[calretec_Warehouse_GetByCode]
    @Code nvarchar(50)
AS
BEGIN
    SELECT * FROM [dbo].[Warehouse] WHERE [Code] = @Code
END
GO
-- A warehouse without an id is added (a code in use is refused by the unique key); one with an id is updated.
CREATE PROCEDURE [dbo].[calretec_Warehouse_Save]
    @Warehouse [dbo].[udttWarehouse] READONLY
AS
BEGIN
    INSERT INTO [dbo].[Warehouse] ([Name], [CreatorId], [Created], [ModifierId], [Modified], [IsActive], [IsPrimary], [SortOrder], [Code],
        [IsFulfillmentCenter], [IsPickupLocation], [IsDeliveryLocation], [FirstName], [LastName], [Organization], [Line1], [Line2], [City],
        [State], [CountryCode], [CountryName], [PostalCode], [RegionCode], [RegionName], [DaytimePhoneNumber], [EveningPhoneNumber], [FaxNumber], [Email])
    SELECT [Name], [CreatorId], COALESCE([Created], GETDATE()), [ModifierId], COALESCE([Modified], GETDATE()), COALESCE([IsActive], 1),
        COALESCE([IsPrimary], 0), COALESCE([SortOrder], 0), [Code], COALESCE([IsFulfillmentCenter], 0), COALESCE([IsPickupLocation], 0),
        COALESCE([IsDeliveryLocation], 0), [FirstName], [LastName], [Organization], [Line1], [Line2], [City], [State], [CountryCode],
        [CountryName], [PostalCode], [RegionCode], [RegionName], [DaytimePhoneNumber], [EveningPhoneNumber], [FaxNumber], [Email]
    FROM @Warehouse WHERE [WarehouseId] IS NULL

    UPDATE [dbo].[Warehouse] SET
        [Name] = w.[Name], [ModifierId] = w.[ModifierId], [Modified] = COALESCE(w.[Modified], GETDATE()), [IsActive] = w.[IsActive],
        [IsPrimary] = w.[IsPrimary], [SortOrder] = w.[SortOrder], [Code] = w.[Code], [IsFulfillmentCenter] = w.[IsFulfillmentCenter],
        [IsPickupLocation] = w.[IsPickupLocation], [IsDeliveryLocation] = w.[IsDeliveryLocation], [FirstName] = w.[FirstName],
        [LastName] = w.[LastName], [Organization] = w.[Organization], [Line1] = w.[Line1], [Line2] = w.[Line2], [City] = w.[City],
        [State] = w.[State], [CountryCode] = w.[CountryCode], [CountryName] = w.[CountryName], [PostalCode] = w.[PostalCode],
        [RegionCode] = w.[RegionCode], [RegionName] = w.[RegionName], [DaytimePhoneNumber] = w.[DaytimePhoneNumber],
        [EveningPhoneNumber] = w.[EveningPhoneNumber], [FaxNumber] = w.[FaxNumber], [Email] = w.[Email]
    FROM @Warehouse w WHERE w.[WarehouseId] = [Warehouse].[WarehouseId]
END
GO
CREATE PROCEDURE [dbo].[calretec_Warehouse_Delete]
    @WarehouseId int
AS
BEGIN
    DELETE FROM [dbo].[Warehouse] WHERE [WarehouseId] = @WarehouseId
END
GO
CREATE TABLE [dbo].[InventoryService] (
    [CatalogEntryCode] nvarchar(100) NOT NULL,
    [WarehouseCode] nvarchar(50) NOT NULL,
    [IsTracked] bit NOT NULL,
    [PurchaseAvailableQuantity] decimal(38, 9) NOT NULL,
    [PreorderAvailableQuantity] decimal(38, 9) NOT NULL,
    [BackorderAvailableQuantity] decimal(38, 9) NOT NULL,
    [PurchaseRequestedQuantity] decimal(38, 9) NOT NULL,
    [PreorderRequestedQuantity] decimal(38, 9) NOT NULL,
    [BackorderRequestedQuantity] decimal(38, 9) NOT NULL,
    [PurchaseAvailableUtc] datetime2 NOT NULL,
    [PreorderAvailableUtc] datetime2 NOT NULL,
    [BackorderAvailableUtc] datetime2 NOT NULL,
    [AdditionalQuantity] decimal(38, 9) NOT NULL,
    [ReorderMinQuantity] decimal(38, 9) NOT NULL,
    PRIMARY KEY ([CatalogEntryCode], [WarehouseCode])
)
GO
CREATE TYPE [dbo].[udttInventory] AS TABLE (
    [CatalogEntryCode] nvarchar(100) NOT NULL, [WarehouseCode] nvarchar(50) NOT NULL, [IsTracked] bit NOT NULL,
    [PurchaseAvailableQuantity] decimal(38, 9) NOT NULL, [PreorderAvailableQuantity] decimal(38, 9) NOT NULL,
    [BackorderAvailableQuantity] decimal(38, 9) NOT NULL, [PurchaseRequestedQuantity] decimal(38, 9) NOT NULL,
    [PreorderRequestedQuantity] decimal(38, 9) NOT NULL, [BackorderRequestedQuantity] decimal(38, 9) NOT NULL,
    [PurchaseAvailableUtc] datetime2 NOT NULL, [PreorderAvailableUtc] datetime2 NOT NULL, [BackorderAvailableUtc] datetime2 NOT NULL,
    [AdditionalQuantity] decimal(38, 9) NOT NULL, [ReorderMinQuantity] decimal(38, 9) NOT NULL
)
GO
CREATE TYPE [dbo].[udttInventoryChange] AS TABLE (
    [CatalogEntryCode] nvarchar(100) NOT NULL, [WarehouseCode] nvarchar(50) NOT NULL,
    [PurchaseAvailableChange] decimal(38, 9) NOT NULL, [PreorderAvailableChange] decimal(38, 9) NOT NULL,
    [BackorderAvailableChange] decimal(38, 9) NOT NULL, [PurchaseRequestedChange] decimal(38, 9) NOT NULL,
    [PreorderRequestedChange] decimal(38, 9) NOT NULL, [BackorderRequestedChange] decimal(38, 9) NOT NULL
)
GO
CREATE TYPE [dbo].[udttCatalogEntryCode] AS TABLE ([CatalogEntryCode] nvarchar(100) NOT NULL)
GO
CREATE TYPE [dbo].[udttWarehouseCode] AS TABLE ([WarehouseCode] nvarchar(50) NOT NULL)
GO
CREATE TYPE [dbo].[udttInventoryCode] AS TABLE ([CatalogEntryCode] nvarchar(100) NOT NULL, [WarehouseCode] nvarchar(50) NOT NULL)
GO
CREATE PROCEDURE [dbo].[calretec_Inventory_List]
AS
BEGIN
    SELECT * FROM [dbo].[InventoryService] ORDER BY [CatalogEntryCode], [WarehouseCode]
END
GO
-- The records of the given entries (in every warehouse), of the given warehouses (for every entry) and of the given
-- entry and warehouse pairs.
CREATE PROCEDURE [dbo].[calretec_Inventory_Query]
    @CatalogEntryCodes [dbo].[udttCatalogEntryCode] READONLY,
    @WarehouseCodes [dbo].[udttWarehouseCode] READONLY,
    @InventoryKeys [dbo].[udttInventoryCode] READONLY
AS
BEGIN
    SELECT * FROM [dbo].[InventoryService] i
    WHERE i.[CatalogEntryCode] IN (SELECT [CatalogEntryCode] FROM @CatalogEntryCodes)
       OR i.[WarehouseCode] IN (SELECT [WarehouseCode] FROM @WarehouseCodes)
       OR EXISTS (SELECT 1 FROM @InventoryKeys k WHERE i.[CatalogEntryCode] = k.[CatalogEntryCode] AND i.[WarehouseCode] = k.[WarehouseCode])
    ORDER BY i.[CatalogEntryCode], i.[WarehouseCode]
END
GO
CREATE PROCEDURE [dbo].[calretec_Inventory_Delete]
    @CatalogEntryCodes [dbo].[udttCatalogEntryCode] READONLY,
    @WarehouseCodes [dbo].[udttWarehouseCode] READONLY,
    @InventoryKeys [dbo].[udttInventoryCode] READONLY
AS
BEGIN
    DELETE FROM [dbo].[InventoryService]
    WHERE [CatalogEntryCode] IN (SELECT [CatalogEntryCode] FROM @CatalogEntryCodes)
       OR [WarehouseCode] IN (SELECT [WarehouseCode] FROM @WarehouseCodes)
       OR EXISTS (SELECT 1 FROM @InventoryKeys k WHERE [InventoryService].[CatalogEntryCode] = k.[CatalogEntryCode] AND [InventoryService].[WarehouseCode] = k.[WarehouseCode])
END
GO
-- Adds the records; one whose entry and warehouse already have a record is refused by the primary key.
CREATE PROCEDURE [dbo].[calretec_Inventory_Insert]
    @Inventory [dbo].[udttInventory] READONLY
AS
BEGIN
    INSERT INTO [dbo].[InventoryService] SELECT * FROM @Inventory
END
GO
-- Replaces the records that are there; records that are not there are left out.
CREATE PROCEDURE [dbo].[calretec_Inventory_Update]
    @Inventory [dbo].[udttInventory] READONLY
AS
BEGIN
    UPDATE [dbo].[InventoryService] SET
        [IsTracked] = k.[IsTracked], [PurchaseAvailableQuantity] = k.[PurchaseAvailableQuantity],
        [PreorderAvailableQuantity] = k.[PreorderAvailableQuantity], [BackorderAvailableQuantity] = k.[BackorderAvailableQuantity],
        [PurchaseRequestedQuantity] = k.[PurchaseRequestedQuantity], [PreorderRequestedQuantity] = k.[PreorderRequestedQuantity],
        [BackorderRequestedQuantity] = k.[BackorderRequestedQuantity], [PurchaseAvailableUtc] = k.[PurchaseAvailableUtc],
        [PreorderAvailableUtc] = k.[PreorderAvailableUtc], [BackorderAvailableUtc] = k.[BackorderAvailableUtc],
        [AdditionalQuantity] = k.[AdditionalQuantity], [ReorderMinQuantity] = k.[ReorderMinQuantity]
    FROM @Inventory k WHERE [InventoryService].[CatalogEntryCode] = k.[CatalogEntryCode] AND [InventoryService].[WarehouseCode] = k.[WarehouseCode]
END
GO
-- Adds the records or replaces those that are there.
CREATE PROCEDURE [dbo].[calretec_Inventory_Save]
    @Inventory [dbo].[udttInventory] READONLY
AS
BEGIN
    DELETE FROM [dbo].[InventoryService]
    WHERE EXISTS (SELECT 1 FROM @Inventory k WHERE [InventoryService].[CatalogEntryCode] = k.[CatalogEntryCode] AND [InventoryService].[WarehouseCode] = k.[WarehouseCode])
    INSERT INTO [dbo].[InventoryService] SELECT * FROM @Inventory
END
GO
-- Adds each change to the quantities of its record.
CREATE PROCEDURE [dbo].[calretec_Inventory_Adjust]
    @Changes [dbo].[udttInventoryChange] READONLY
AS
BEGIN
    UPDATE [dbo].[InventoryService] SET
        [PurchaseAvailableQuantity] = [PurchaseAvailableQuantity] + c.[PurchaseAvailableChange],
        [PreorderAvailableQuantity] = [PreorderAvailableQuantity] + c.[PreorderAvailableChange],
        [BackorderAvailableQuantity] = [BackorderAvailableQuantity] + c.[BackorderAvailableChange],
        [PurchaseRequestedQuantity] = [PurchaseRequestedQuantity] + c.[PurchaseRequestedChange],
        [PreorderRequestedQuantity] = [PreorderRequestedQuantity] + c.[PreorderRequestedChange],
        [BackorderRequestedQuantity] = [BackorderRequestedQuantity] + c.[BackorderRequestedChange]
    FROM @Changes c WHERE [InventoryService].[CatalogEntryCode] = c.[CatalogEntryCode] AND [InventoryService].[WarehouseCode] = c.[WarehouseCode]
END
GO
