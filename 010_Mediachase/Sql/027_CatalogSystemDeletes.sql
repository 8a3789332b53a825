-- The deletes of the catalog system (CatalogContextImpl): an entry, node or catalog goes with what hangs on it in the
-- tables, its SEO rows, assets, relations and associations, and an entry also with its variation data, sale prices,
-- prices, price details and inventory, which are kept by its code.

-- Deletes the entries and what hangs on them.
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_DeleteList]
    @Entries [dbo].[udttCatalogItemList] READONLY
AS
BEGIN
    DELETE FROM [dbo].[SalePrice] WHERE [ItemCode] IN (SELECT e.[Code] FROM [dbo].[CatalogEntry] e INNER JOIN @Entries k ON k.[ItemId] = e.[CatalogEntryId])
    DELETE FROM [dbo].[PriceValue] WHERE [CatalogEntryCode] IN (SELECT e.[Code] FROM [dbo].[CatalogEntry] e INNER JOIN @Entries k ON k.[ItemId] = e.[CatalogEntryId])
    DELETE FROM [dbo].[PriceDetail] WHERE [CatalogEntryCode] IN (SELECT e.[Code] FROM [dbo].[CatalogEntry] e INNER JOIN @Entries k ON k.[ItemId] = e.[CatalogEntryId])
    DELETE FROM [dbo].[InventoryService] WHERE [CatalogEntryCode] IN (SELECT e.[Code] FROM [dbo].[CatalogEntry] e INNER JOIN @Entries k ON k.[ItemId] = e.[CatalogEntryId])
    DELETE FROM [dbo].[CatalogItemSeo] WHERE [CatalogEntryId] IN (SELECT [ItemId] FROM @Entries)
    DELETE FROM [dbo].[CatalogItemAsset] WHERE [CatalogEntryId] IN (SELECT [ItemId] FROM @Entries)
    DELETE FROM [dbo].[Variation] WHERE [CatalogEntryId] IN (SELECT [ItemId] FROM @Entries)
    DELETE FROM [dbo].[NodeEntryRelation] WHERE [CatalogEntryId] IN (SELECT [ItemId] FROM @Entries)
    DELETE FROM [dbo].[CatalogEntryRelation] WHERE [ParentEntryId] IN (SELECT [ItemId] FROM @Entries) OR [ChildEntryId] IN (SELECT [ItemId] FROM @Entries)
    DELETE FROM [dbo].[CatalogEntryAssociation] WHERE [CatalogEntryId] IN (SELECT [ItemId] FROM @Entries)
        OR [CatalogAssociationId] IN (SELECT [CatalogAssociationId] FROM [dbo].[CatalogAssociation] WHERE [CatalogEntryId] IN (SELECT [ItemId] FROM @Entries))
    DELETE FROM [dbo].[CatalogAssociation] WHERE [CatalogEntryId] IN (SELECT [ItemId] FROM @Entries)
    DELETE FROM [dbo].[CatalogArchived] WHERE [CatalogEntryId] IN (SELECT [ItemId] FROM @Entries)
    DELETE FROM [dbo].[CatalogEntry] WHERE [CatalogEntryId] IN (SELECT [ItemId] FROM @Entries)
END
GO
-- Deletes the nodes and what hangs on them; their entries stay, out of these nodes.
CREATE PROCEDURE [dbo].[calretec_CatalogNode_DeleteList]
    @Nodes [dbo].[udttCatalogItemList] READONLY
AS
BEGIN
    DELETE FROM [dbo].[CatalogItemSeo] WHERE [CatalogNodeId] IN (SELECT [ItemId] FROM @Nodes)
    DELETE FROM [dbo].[CatalogItemAsset] WHERE [CatalogNodeId] IN (SELECT [ItemId] FROM @Nodes)
    DELETE FROM [dbo].[NodeEntryRelation] WHERE [CatalogNodeId] IN (SELECT [ItemId] FROM @Nodes)
    DELETE FROM [dbo].[CatalogNodeRelation] WHERE [ParentNodeId] IN (SELECT [ItemId] FROM @Nodes) OR [ChildNodeId] IN (SELECT [ItemId] FROM @Nodes)
    DELETE FROM [dbo].[CatalogArchived] WHERE [CatalogNodeId] IN (SELECT [ItemId] FROM @Nodes)
    DELETE FROM [dbo].[CatalogNode] WHERE [CatalogNodeId] IN (SELECT [ItemId] FROM @Nodes)
END
GO
-- Deletes the entry and, when recursive, the entries below it (a product's variations).
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_Delete]
    @CatalogEntryId int,
    @Recursive bit
AS
BEGIN
    DECLARE @Entries [dbo].[udttCatalogItemList];
    WITH [Tree] ([CatalogEntryId]) AS (
        SELECT @CatalogEntryId
        UNION ALL
        SELECT r.[ChildEntryId] FROM [dbo].[CatalogEntryRelation] r INNER JOIN [Tree] t ON r.[ParentEntryId] = t.[CatalogEntryId] WHERE @Recursive = 1
    )
    INSERT INTO @Entries ([ItemId], [SortOrder]) SELECT DISTINCT [CatalogEntryId], 0 FROM [Tree]
    EXEC [dbo].[calretec_CatalogEntry_DeleteList] @Entries
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_DeleteMany]
    @CatalogEntryIds [dbo].[udttCatalogCodeId] READONLY
AS
BEGIN
    DECLARE @Entries [dbo].[udttCatalogItemList]
    INSERT INTO @Entries ([ItemId], [SortOrder]) SELECT DISTINCT [ObjectId], 0 FROM @CatalogEntryIds WHERE [ObjectId] IS NOT NULL
    EXEC [dbo].[calretec_CatalogEntry_DeleteList] @Entries
END
GO
-- Deletes the node with the nodes below it. Asked from another catalog (@CatalogId, not 0) that holds the node by a
-- CatalogNodeRelation, only that link goes.
CREATE PROCEDURE [dbo].[calretec_CatalogNode_Delete]
    @CatalogNodeId int,
    @CatalogId int
AS
BEGIN
    DELETE FROM [dbo].[CatalogNodeRelation] WHERE [ChildNodeId] = @CatalogNodeId AND [CatalogId] = @CatalogId
        AND NOT EXISTS (SELECT 1 FROM [dbo].[CatalogNode] WHERE [CatalogNodeId] = @CatalogNodeId AND [CatalogId] = @CatalogId)
    DECLARE @Nodes [dbo].[udttCatalogItemList];
    WITH [Tree] ([CatalogNodeId]) AS (
        SELECT [CatalogNodeId] FROM [dbo].[CatalogNode] WHERE [CatalogNodeId] = @CatalogNodeId AND (@CatalogId = 0 OR [CatalogId] = @CatalogId)
        UNION ALL
        SELECT n.[CatalogNodeId] FROM [dbo].[CatalogNode] n INNER JOIN [Tree] t ON n.[ParentNodeId] = t.[CatalogNodeId]
    )
    INSERT INTO @Nodes ([ItemId], [SortOrder]) SELECT DISTINCT [CatalogNodeId], 0 FROM [Tree]
    EXEC [dbo].[calretec_CatalogNode_DeleteList] @Nodes
END
GO
-- As calretec_CatalogNode_Delete, and deletes the entries that stand in no other node than the deleted ones.
CREATE PROCEDURE [dbo].[calretec_CatalogNode_DeleteWithEntries]
    @CatalogNodeId int,
    @CatalogId int
AS
BEGIN
    DECLARE @Nodes [dbo].[udttCatalogItemList];
    WITH [Tree] ([CatalogNodeId]) AS (
        SELECT [CatalogNodeId] FROM [dbo].[CatalogNode] WHERE [CatalogNodeId] = @CatalogNodeId AND (@CatalogId = 0 OR [CatalogId] = @CatalogId)
        UNION ALL
        SELECT n.[CatalogNodeId] FROM [dbo].[CatalogNode] n INNER JOIN [Tree] t ON n.[ParentNodeId] = t.[CatalogNodeId]
    )
    INSERT INTO @Nodes ([ItemId], [SortOrder]) SELECT DISTINCT [CatalogNodeId], 0 FROM [Tree]
    DECLARE @Entries [dbo].[udttCatalogItemList]
    INSERT INTO @Entries ([ItemId], [SortOrder])
    SELECT DISTINCT r.[CatalogEntryId], 0 FROM [dbo].[NodeEntryRelation] r
    WHERE r.[CatalogNodeId] IN (SELECT [ItemId] FROM @Nodes)
        AND NOT EXISTS (SELECT 1 FROM [dbo].[NodeEntryRelation] o WHERE o.[CatalogEntryId] = r.[CatalogEntryId] AND o.[CatalogNodeId] NOT IN (SELECT [ItemId] FROM @Nodes))
    EXEC [dbo].[calretec_CatalogEntry_DeleteList] @Entries
    EXEC [dbo].[calretec_CatalogNode_Delete] @CatalogNodeId, @CatalogId
END
GO
-- Deletes the catalog with its nodes and entries, the links into it and its languages.
CREATE PROCEDURE [dbo].[calretec_Catalog_Delete]
    @CatalogId int
AS
BEGIN
    DECLARE @Entries [dbo].[udttCatalogItemList]
    INSERT INTO @Entries ([ItemId], [SortOrder]) SELECT [CatalogEntryId], 0 FROM [dbo].[CatalogEntry] WHERE [CatalogId] = @CatalogId
    EXEC [dbo].[calretec_CatalogEntry_DeleteList] @Entries
    DECLARE @Nodes [dbo].[udttCatalogItemList]
    INSERT INTO @Nodes ([ItemId], [SortOrder]) SELECT [CatalogNodeId], 0 FROM [dbo].[CatalogNode] WHERE [CatalogId] = @CatalogId
    EXEC [dbo].[calretec_CatalogNode_DeleteList] @Nodes
    DELETE FROM [dbo].[NodeEntryRelation] WHERE [CatalogId] = @CatalogId
    DELETE FROM [dbo].[CatalogNodeRelation] WHERE [CatalogId] = @CatalogId
    DELETE FROM [dbo].[CatalogLanguage] WHERE [CatalogId] = @CatalogId
    DELETE FROM [dbo].[Catalog] WHERE [CatalogId] = @CatalogId
END
GO
