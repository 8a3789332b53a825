-- The archive of catalog nodes and entries (CatalogArchivedAdmin), the batch look-up of content guids by catalog, node
-- and entry id (CatalogGuidMapping) and the price details of an entry or of a node's entries (PriceDetailDatabase.List).

-- An archived node or entry (one of the two) with the catalog and parent it was taken from.
CREATE TABLE [dbo].[CatalogArchived] (
    [CatalogArchivedId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CatalogNodeId] int NULL,
    [CatalogEntryId] int NULL,
    [ArchivedDate] datetime NOT NULL,
    [OriginalCatalogId] int NOT NULL,
    [OriginalParentId] int NOT NULL,
    [ArchivedBy] nvarchar(256) NULL
)
GO
CREATE PROCEDURE [dbo].[calretec_CatalogArchived_Add]
    @CatalogEntryId int,
    @CatalogNodeId int,
    @ArchivedDate datetime,
    @OriginalCatalogId int,
    @OriginalParentId int,
    @ArchivedBy nvarchar(256)
AS
BEGIN
    INSERT INTO [dbo].[CatalogArchived] ([CatalogNodeId], [CatalogEntryId], [ArchivedDate], [OriginalCatalogId], [OriginalParentId], [ArchivedBy])
    VALUES (@CatalogNodeId, @CatalogEntryId, @ArchivedDate, @OriginalCatalogId, @OriginalParentId, @ArchivedBy)
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogArchived_Delete]
    @CatalogEntryId int,
    @CatalogNodeId int
AS
BEGIN
    DELETE FROM [dbo].[CatalogArchived] WHERE [CatalogEntryId] = @CatalogEntryId OR [CatalogNodeId] = @CatalogNodeId
END
GO
-- The archived items with the name of the node or entry, in the column order that GetArchives reads.
CREATE PROCEDURE [dbo].[calretec_CatalogArchived]
AS
BEGIN
    SELECT a.[CatalogArchivedId], a.[CatalogNodeId], a.[CatalogEntryId], a.[ArchivedDate], a.[OriginalCatalogId], a.[OriginalParentId],
        COALESCE(n.[Name], e.[Name], e.[Code], '') AS [Name], a.[ArchivedBy]
    FROM [dbo].[CatalogArchived] a
    LEFT JOIN [dbo].[CatalogNode] n ON n.[CatalogNodeId] = a.[CatalogNodeId]
    LEFT JOIN [dbo].[CatalogEntry] e ON e.[CatalogEntryId] = a.[CatalogEntryId]
    ORDER BY a.[ArchivedDate], a.[CatalogArchivedId]
END
GO
-- The relations that join an item of the archive catalog to one outside it: node to node, entry to entry, node to
-- entry, and an entry's association with another.
CREATE PROCEDURE [dbo].[calretec_CatalogArchived_InvalidRelations]
    @ArchiveCatalogId int
AS
BEGIN
    SELECT r.[ParentNodeId], r.[ChildNodeId] FROM [dbo].[CatalogNodeRelation] r
    INNER JOIN [dbo].[CatalogNode] p ON p.[CatalogNodeId] = r.[ParentNodeId] INNER JOIN [dbo].[CatalogNode] c ON c.[CatalogNodeId] = r.[ChildNodeId]
    WHERE CASE WHEN p.[CatalogId] = @ArchiveCatalogId THEN 1 ELSE 0 END <> CASE WHEN c.[CatalogId] = @ArchiveCatalogId THEN 1 ELSE 0 END

    SELECT r.[ParentEntryId], r.[ChildEntryId] FROM [dbo].[CatalogEntryRelation] r
    INNER JOIN [dbo].[CatalogEntry] p ON p.[CatalogEntryId] = r.[ParentEntryId] INNER JOIN [dbo].[CatalogEntry] c ON c.[CatalogEntryId] = r.[ChildEntryId]
    WHERE CASE WHEN p.[CatalogId] = @ArchiveCatalogId THEN 1 ELSE 0 END <> CASE WHEN c.[CatalogId] = @ArchiveCatalogId THEN 1 ELSE 0 END

    SELECT r.[CatalogNodeId], r.[CatalogEntryId] FROM [dbo].[NodeEntryRelation] r
    INNER JOIN [dbo].[CatalogNode] n ON n.[CatalogNodeId] = r.[CatalogNodeId] INNER JOIN [dbo].[CatalogEntry] e ON e.[CatalogEntryId] = r.[CatalogEntryId]
    WHERE CASE WHEN n.[CatalogId] = @ArchiveCatalogId THEN 1 ELSE 0 END <> CASE WHEN e.[CatalogId] = @ArchiveCatalogId THEN 1 ELSE 0 END

    SELECT ea.[CatalogEntryId] AS [AssociationEntryId], a.[CatalogEntryId] AS [EntryId] FROM [dbo].[CatalogAssociation] a
    INNER JOIN [dbo].[CatalogEntryAssociation] ea ON ea.[CatalogAssociationId] = a.[CatalogAssociationId]
    INNER JOIN [dbo].[CatalogEntry] o ON o.[CatalogEntryId] = a.[CatalogEntryId] INNER JOIN [dbo].[CatalogEntry] t ON t.[CatalogEntryId] = ea.[CatalogEntryId]
    WHERE CASE WHEN o.[CatalogId] = @ArchiveCatalogId THEN 1 ELSE 0 END <> CASE WHEN t.[CatalogId] = @ArchiveCatalogId THEN 1 ELSE 0 END
END
GO

-- The content guids of catalogs, nodes or entries by their ids (the column ContentId of CatalogGuidMapping's table).
CREATE TYPE [dbo].[udttContentIdList] AS TABLE ([ContentId] int NOT NULL)
GO
CREATE PROCEDURE [dbo].[calretec_GuidCatalog_Find]
    @ContentList [dbo].[udttContentIdList] READONLY
AS
BEGIN
    SELECT [CatalogId] AS [Id], [ContentGuid] FROM [dbo].[Catalog] WHERE [CatalogId] IN (SELECT [ContentId] FROM @ContentList)
END
GO
CREATE PROCEDURE [dbo].[calretec_GuidNode_Find]
    @ContentList [dbo].[udttContentIdList] READONLY
AS
BEGIN
    SELECT [CatalogNodeId] AS [Id], [ContentGuid] FROM [dbo].[CatalogNode] WHERE [CatalogNodeId] IN (SELECT [ContentId] FROM @ContentList)
END
GO
CREATE PROCEDURE [dbo].[calretec_GuidEntry_Find]
    @ContentList [dbo].[udttContentIdList] READONLY
AS
BEGIN
    SELECT [CatalogEntryId] AS [Id], [ContentGuid] FROM [dbo].[CatalogEntry] WHERE [CatalogEntryId] IN (SELECT [ContentId] FROM @ContentList)
END
GO

-- The price details of an entry and of its child entries (a product's variations), or of the entries in a node; of the
-- market, currencies and customer pricings given (an empty market or list narrows nothing); a node's paged from
-- @pagingOffset (counted from 0), with the count of all in @totalCount.
CREATE TYPE [dbo].[udttCustomerPricing] AS TABLE ([PriceTypeId] int NOT NULL, [PriceCode] nvarchar(256) NULL)
GO
CREATE PROCEDURE [dbo].[calretec_PriceDetail_List]
    @catalogEntryId int = NULL,
    @catalogNodeId int = NULL,
    @MarketId nvarchar(8),
    @CurrencyCodes [dbo].[udttCurrencyCode] READONLY,
    @CustomerPricing [dbo].[udttCustomerPricing] READONLY,
    @totalCount int OUTPUT,
    @pagingOffset int = NULL,
    @pagingCount int = NULL
AS
BEGIN
    DECLARE @Entries [dbo].[udttCatalogItemList]
    INSERT INTO @Entries ([ItemId], [SortOrder])
    SELECT @catalogEntryId, 0 WHERE @catalogEntryId IS NOT NULL
    UNION SELECT [ChildEntryId], 0 FROM [dbo].[CatalogEntryRelation] WHERE [ParentEntryId] = @catalogEntryId
    UNION SELECT [CatalogEntryId], 0 FROM [dbo].[NodeEntryRelation] WHERE [CatalogNodeId] = @catalogNodeId
    DECLARE @Prices [dbo].[udttCatalogItemList]
    INSERT INTO @Prices ([ItemId], [SortOrder])
    SELECT d.[PriceValueId], ROW_NUMBER() OVER (ORDER BY d.[CatalogEntryCode], d.[MarketId], d.[CurrencyCode], d.[MinQuantity], d.[PriceValueId])
    FROM [dbo].[PriceDetail] d
    WHERE d.[CatalogEntryCode] IN (SELECT e.[Code] FROM [dbo].[CatalogEntry] e INNER JOIN @Entries k ON k.[ItemId] = e.[CatalogEntryId])
        AND (COALESCE(@MarketId, '') = '' OR d.[MarketId] = @MarketId)
        AND (NOT EXISTS (SELECT 1 FROM @CurrencyCodes) OR d.[CurrencyCode] IN (SELECT [CurrencyCode] FROM @CurrencyCodes))
        AND (NOT EXISTS (SELECT 1 FROM @CustomerPricing) OR EXISTS (SELECT 1 FROM @CustomerPricing c
            WHERE c.[PriceTypeId] = d.[PriceTypeId] AND COALESCE(c.[PriceCode], '') = d.[PriceCode]))
    SET @totalCount = (SELECT COUNT(*) FROM @Prices)
    SELECT d.[PriceValueId], d.[CatalogEntryCode], d.[MarketId], d.[CurrencyCode], d.[PriceTypeId], d.[PriceCode],
        d.[ValidFrom], d.[ValidUntil], d.[MinQuantity], d.[UnitPrice]
    FROM [dbo].[PriceDetail] d INNER JOIN @Prices p ON p.[ItemId] = d.[PriceValueId]
    WHERE @pagingOffset IS NULL OR p.[SortOrder] > @pagingOffset AND p.[SortOrder] - @pagingOffset <= @pagingCount
    ORDER BY p.[SortOrder]
END
GO
