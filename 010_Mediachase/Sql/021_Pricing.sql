-- Prices (Mediachase.Commerce.Pricing.Database): the price types that the start-up ensures, the optimized prices
-- of the price service (PriceServiceDatabase, PriceDto's Price table) and the price details that it replicates
-- into (PriceDetailDatabase). Prices are kept by catalog entry code.
CREATE TABLE [dbo].[PriceType] (
    [PriceTypeId] int NOT NULL PRIMARY KEY,
    [PriceTypeName] nvarchar(256) NOT NULL
)
GO
CREATE TABLE [dbo].[PriceValue] (
    [PriceValueId] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CatalogEntryCode] nvarchar(100) NOT NULL,
    [MarketId] nvarchar(8) NOT NULL,
    [CurrencyCode] nvarchar(8) NOT NULL,
    [PriceTypeId] int NOT NULL,
    [PriceCode] nvarchar(256) NOT NULL DEFAULT '',
    [ValidFrom] datetime NOT NULL,
    [ValidUntil] datetime NULL,
    [MinQuantity] decimal(38, 9) NOT NULL DEFAULT 0,
    [MaxQuantity] decimal(38, 9) NULL,
    [UnitPrice] decimal(38, 9) NOT NULL
)
GO
CREATE INDEX [IX_PriceValue_CatalogEntryCode] ON [dbo].[PriceValue] ([CatalogEntryCode])
GO
-- PriceDetail's ids are given by calretec_PriceDetail_Save, one above the highest, so that the column stays a bigint.
CREATE TABLE [dbo].[PriceDetail] (
    [PriceValueId] bigint NOT NULL PRIMARY KEY,
    [CatalogEntryCode] nvarchar(100) NOT NULL,
    [MarketId] nvarchar(8) NOT NULL,
    [CurrencyCode] nvarchar(8) NOT NULL,
    [PriceTypeId] int NOT NULL,
    [PriceCode] nvarchar(256) NOT NULL DEFAULT '',
    [ValidFrom] datetime NOT NULL,
    [ValidUntil] datetime NULL,
    [MinQuantity] decimal(38, 9) NOT NULL DEFAULT 0,
    [UnitPrice] decimal(38, 9) NOT NULL
)
GO
CREATE INDEX [IX_PriceDetail_CatalogEntryCode] ON [dbo].[PriceDetail] ([CatalogEntryCode])
GO
CREATE TYPE [dbo].[udttPriceType] AS TABLE ([PriceTypeId] int NOT NULL, [PriceTypeName] nvarchar(256) NULL)
GO
CREATE TYPE [dbo].[udttCatalogKey] AS TABLE ([CatalogEntryCode] nvarchar(100) NOT NULL)
GO
CREATE TYPE [dbo].[udttCatalogEntryPrice] AS TABLE (
    [CatalogEntryCode] nvarchar(100) NOT NULL,
    [MarketId] nvarchar(8) NOT NULL,
    [CurrencyCode] nvarchar(8) NOT NULL,
    [PriceTypeId] int NOT NULL,
    [PriceCode] nvarchar(256) NULL,
    [ValidFrom] datetime NOT NULL,
    [ValidUntil] datetime NULL,
    [MinQuantity] decimal(38, 9) NOT NULL,
    [MaxQuantity] decimal(38, 9) NULL,
    [UnitPrice] decimal(38, 9) NOT NULL
)
GO
-- Adds the price types that are not there yet; names of existing types are brought up to date.
CREATE PROCEDURE [dbo].[calretec_Pricing_EnsurePriceTypes]
    @PriceTypes [dbo].[udttPriceType] READONLY
AS
BEGIN
    UPDATE [dbo].[PriceType] SET [PriceTypeName] = (SELECT t.[PriceTypeName] FROM @PriceTypes t WHERE t.[PriceTypeId] = [PriceType].[PriceTypeId])
    WHERE [PriceTypeId] IN (SELECT [PriceTypeId] FROM @PriceTypes WHERE [PriceTypeName] IS NOT NULL)
    INSERT INTO [dbo].[PriceType] ([PriceTypeId], [PriceTypeName])
    SELECT [PriceTypeId], COALESCE([PriceTypeName], '') FROM @PriceTypes
    WHERE [PriceTypeId] NOT IN (SELECT [PriceTypeId] FROM [dbo].[PriceType])
END
GO
-- The prices of the given entries, sorted by customer pricing and quantity as the price filter expects.
CREATE PROCEDURE [dbo].[calretec_Pricing_GetCatalogEntryPrices]
    @CatalogKeys [dbo].[udttCatalogKey] READONLY
AS
BEGIN
    SELECT p.[CatalogEntryCode], p.[MarketId], p.[CurrencyCode], p.[PriceTypeId], p.[PriceCode], p.[ValidFrom], p.[ValidUntil], p.[MinQuantity], p.[UnitPrice]
    FROM [dbo].[PriceValue] p
    WHERE p.[CatalogEntryCode] IN (SELECT [CatalogEntryCode] FROM @CatalogKeys)
    ORDER BY p.[CatalogEntryCode], p.[PriceTypeId], p.[PriceCode], p.[CurrencyCode], p.[MinQuantity]
END
GO
-- Replaces all prices of the given entries with the given ones.
CREATE PROCEDURE [dbo].[calretec_Pricing_SetCatalogEntryPrices]
    @CatalogKeys [dbo].[udttCatalogKey] READONLY,
    @PriceValues [dbo].[udttCatalogEntryPrice] READONLY
AS
BEGIN
    DELETE FROM [dbo].[PriceValue] WHERE [CatalogEntryCode] IN (SELECT [CatalogEntryCode] FROM @CatalogKeys)
    INSERT INTO [dbo].[PriceValue] ([CatalogEntryCode], [MarketId], [CurrencyCode], [PriceTypeId], [PriceCode], [ValidFrom], [ValidUntil], [MinQuantity], [MaxQuantity], [UnitPrice])
    SELECT [CatalogEntryCode], [MarketId], [CurrencyCode], [PriceTypeId], COALESCE([PriceCode], ''), [ValidFrom], [ValidUntil], [MinQuantity], [MaxQuantity], [UnitPrice]
    FROM @PriceValues
END
GO
-- The price service's replication: the price details of the given entries become the given prices.
CREATE PROCEDURE [dbo].[calretec_PriceDetail_ReplacePrices]
    @CatalogKeys [dbo].[udttCatalogKey] READONLY,
    @PriceValues [dbo].[udttCatalogEntryPrice] READONLY
AS
BEGIN
    DELETE FROM [dbo].[PriceDetail] WHERE [CatalogEntryCode] IN (SELECT [CatalogEntryCode] FROM @CatalogKeys)
    INSERT INTO [dbo].[PriceDetail] ([PriceValueId], [CatalogEntryCode], [MarketId], [CurrencyCode], [PriceTypeId], [PriceCode], [ValidFrom], [ValidUntil], [MinQuantity], [UnitPrice])
    SELECT (SELECT COALESCE(MAX([PriceValueId]), 0) FROM [dbo].[PriceDetail]) + ROW_NUMBER() OVER (ORDER BY [CatalogEntryCode], [MarketId], [CurrencyCode], [MinQuantity]),
        [CatalogEntryCode], [MarketId], [CurrencyCode], [PriceTypeId], COALESCE([PriceCode], ''), [ValidFrom], [ValidUntil], [MinQuantity], [UnitPrice]
    FROM @PriceValues
END
GO
-- The price details to save (PriceDetailDatabase.Save and Delete): a row with a code is added (no id) or updated (an
-- id), a row without one deletes the price detail of its id.
CREATE TYPE [dbo].[udttPriceDetail] AS TABLE (
    [PriceValueId] bigint NULL,
    [CatalogEntryCode] nvarchar(100) NULL,
    [MarketId] nvarchar(8) NULL,
    [CurrencyCode] nvarchar(8) NULL,
    [PriceTypeId] int NULL,
    [PriceCode] nvarchar(256) NULL,
    [ValidFrom] datetime NULL,
    [ValidUntil] datetime NULL,
    [MinQuantity] decimal(38, 9) NULL,
    [UnitPrice] decimal(38, 9) NULL
)
GO
-- The codes of the entries whose price details one save changes, kept while the save runs.
CREATE TABLE [dbo].[PriceDetailSaveCodes] ([CatalogEntryCode] nvarchar(100) NOT NULL)
GO
CREATE PROCEDURE [dbo].[calretec_PriceDetail_Get]
    @priceValueId bigint
AS
BEGIN
    SELECT [PriceValueId], [CatalogEntryCode], [MarketId], [CurrencyCode], [PriceTypeId], [PriceCode],
        [ValidFrom], [ValidUntil], [MinQuantity], [UnitPrice]
    FROM [dbo].[PriceDetail] WHERE [PriceValueId] = @priceValueId
END
GO
-- Saves and deletes the price details; returns the price details of every entry the save touched, then the same
-- again for the price service to copy, with a row holding only the code for an entry left without price details.
CREATE PROCEDURE [dbo].[calretec_PriceDetail_Save]
    @priceValues [dbo].[udttPriceDetail] READONLY
AS
BEGIN
    DELETE FROM [dbo].[PriceDetailSaveCodes]
    INSERT INTO [dbo].[PriceDetailSaveCodes] ([CatalogEntryCode])
    SELECT [CatalogEntryCode] FROM @priceValues WHERE [CatalogEntryCode] IS NOT NULL
    UNION SELECT [CatalogEntryCode] FROM [dbo].[PriceDetail] WHERE [PriceValueId] IN (SELECT [PriceValueId] FROM @priceValues)

    DELETE FROM [dbo].[PriceDetail] WHERE [PriceValueId] IN (SELECT [PriceValueId] FROM @priceValues WHERE [CatalogEntryCode] IS NULL)
    UPDATE [dbo].[PriceDetail] SET [CatalogEntryCode] = v.[CatalogEntryCode], [MarketId] = v.[MarketId], [CurrencyCode] = v.[CurrencyCode],
        [PriceTypeId] = v.[PriceTypeId], [PriceCode] = COALESCE(v.[PriceCode], ''), [ValidFrom] = v.[ValidFrom], [ValidUntil] = v.[ValidUntil],
        [MinQuantity] = v.[MinQuantity], [UnitPrice] = v.[UnitPrice]
    FROM @priceValues v WHERE [PriceDetail].[PriceValueId] = v.[PriceValueId] AND v.[CatalogEntryCode] IS NOT NULL
    INSERT INTO [dbo].[PriceDetail] ([PriceValueId], [CatalogEntryCode], [MarketId], [CurrencyCode], [PriceTypeId], [PriceCode], [ValidFrom], [ValidUntil], [MinQuantity], [UnitPrice])
    SELECT (SELECT COALESCE(MAX([PriceValueId]), 0) FROM [dbo].[PriceDetail]) + ROW_NUMBER() OVER (ORDER BY [CatalogEntryCode], [MarketId], [CurrencyCode], [MinQuantity]),
        [CatalogEntryCode], [MarketId], [CurrencyCode], [PriceTypeId], COALESCE([PriceCode], ''), [ValidFrom], [ValidUntil], [MinQuantity], [UnitPrice]
    FROM @priceValues WHERE [CatalogEntryCode] IS NOT NULL AND COALESCE([PriceValueId], 0) <= 0

    SELECT d.[PriceValueId], d.[CatalogEntryCode], d.[MarketId], d.[CurrencyCode], d.[PriceTypeId], d.[PriceCode],
        d.[ValidFrom], d.[ValidUntil], d.[MinQuantity], d.[UnitPrice]
    FROM [dbo].[PriceDetail] d WHERE d.[CatalogEntryCode] IN (SELECT [CatalogEntryCode] FROM [dbo].[PriceDetailSaveCodes])
    ORDER BY d.[CatalogEntryCode], d.[PriceValueId]

    SELECT d.[PriceValueId], d.[CatalogEntryCode], d.[MarketId], d.[CurrencyCode], d.[PriceTypeId], d.[PriceCode],
        d.[ValidFrom], d.[ValidUntil], d.[MinQuantity], d.[UnitPrice]
    FROM [dbo].[PriceDetail] d WHERE d.[CatalogEntryCode] IN (SELECT [CatalogEntryCode] FROM [dbo].[PriceDetailSaveCodes])
    UNION ALL
    SELECT NULL, c.[CatalogEntryCode], NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL
    FROM (SELECT DISTINCT [CatalogEntryCode] FROM [dbo].[PriceDetailSaveCodes]) c
    WHERE NOT EXISTS (SELECT 1 FROM [dbo].[PriceDetail] d WHERE d.[CatalogEntryCode] = c.[CatalogEntryCode])

    DELETE FROM [dbo].[PriceDetailSaveCodes]
END
GO
