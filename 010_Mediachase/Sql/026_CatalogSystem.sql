-- The reads of the catalog system (CatalogContextImpl): catalogs, nodes, entries, their searches, relations and
-- associations, each answering the result sets of its DTO in the order of the table mapping that the caller loads
-- them with. What an entry or node read returns beside the item rows follows its response group
-- (CatalogEntryResponseGroup, CatalogNodeResponseGroup, CatalogResponseGroup, CatalogRelationResponseGroup); a part
-- not asked for comes back as an empty result set, so that the mapping keeps its places.

-- Catalog items (entries, nodes or associations by id) in the order they are returned.
CREATE TYPE [dbo].[udttCatalogItemList] AS TABLE ([ItemId] int NOT NULL, [SortOrder] int NOT NULL)
GO
-- The result sets of CatalogEntryDto for the entries: CatalogEntry, CatalogItemSeo (ItemSeo, 512), Variation (Variations,
-- 4), CatalogItemAsset (Assets, 16), CatalogAssociation (Associations or CatalogEntryAssociations, 32 | 64),
-- NodeEntryRelation (Nodes, 256), SalePrice and Merchant (Variations, 4).
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_Load]
    @Entries [dbo].[udttCatalogItemList] READONLY,
    @ResponseGroup int
AS
BEGIN
    SELECT e.[CatalogEntryId], e.[CatalogId], e.[MetaClassId], e.[Name], e.[StartDate], e.[EndDate], e.[IsActive], e.[ClassTypeId],
        e.[Code], e.[TemplateName], e.[ContentGuid]
    FROM [dbo].[CatalogEntry] e INNER JOIN @Entries k ON k.[ItemId] = e.[CatalogEntryId]
    ORDER BY k.[SortOrder], e.[CatalogEntryId]

    SELECT s.[LanguageCode], s.[CatalogEntryId], s.[CatalogNodeId], s.[Uri], s.[Title], s.[Description], s.[Keywords], s.[UriSegment]
    FROM [dbo].[CatalogItemSeo] s
    WHERE (@ResponseGroup & 512) <> 0 AND s.[CatalogEntryId] IN (SELECT [ItemId] FROM @Entries)

    SELECT v.[CatalogEntryId], v.[ListPrice], v.[TaxCategoryId], v.[TrackInventory], v.[MerchantId], v.[WarehouseId], v.[Weight],
        v.[PackageId], v.[MinQuantity], v.[MaxQuantity], v.[Length], v.[Height], v.[Width]
    FROM [dbo].[Variation] v
    WHERE (@ResponseGroup & 4) <> 0 AND v.[CatalogEntryId] IN (SELECT [ItemId] FROM @Entries)

    SELECT a.[CatalogEntryId], a.[AssetType], a.[AssetKey], a.[GroupName], a.[SortOrder]
    FROM [dbo].[CatalogItemAsset] a
    WHERE (@ResponseGroup & 16) <> 0 AND a.[CatalogEntryId] IN (SELECT [ItemId] FROM @Entries)
    ORDER BY a.[CatalogEntryId], a.[SortOrder]

    SELECT a.[CatalogAssociationId], a.[CatalogEntryId], a.[AssociationName], a.[AssociationDescription], a.[SortOrder]
    FROM [dbo].[CatalogAssociation] a
    WHERE (@ResponseGroup & 96) <> 0 AND a.[CatalogEntryId] IN (SELECT [ItemId] FROM @Entries)
    ORDER BY a.[CatalogEntryId], a.[SortOrder]

    SELECT r.[CatalogId], r.[CatalogEntryId], r.[CatalogNodeId], r.[SortOrder], r.[IsPrimary]
    FROM [dbo].[NodeEntryRelation] r
    WHERE (@ResponseGroup & 256) <> 0 AND r.[CatalogEntryId] IN (SELECT [ItemId] FROM @Entries)
    ORDER BY r.[CatalogEntryId], r.[SortOrder]

    SELECT p.[SalePriceId], p.[ItemCode]
    FROM [dbo].[SalePrice] p
    WHERE (@ResponseGroup & 4) <> 0 AND p.[ItemCode] IN (SELECT e.[Code] FROM [dbo].[CatalogEntry] e INNER JOIN @Entries k ON k.[ItemId] = e.[CatalogEntryId])

    SELECT m.[MerchantId], m.[Name]
    FROM [dbo].[Merchant] m
    WHERE (@ResponseGroup & 4) <> 0 AND m.[MerchantId] IN (SELECT v.[MerchantId] FROM [dbo].[Variation] v INNER JOIN @Entries k ON k.[ItemId] = v.[CatalogEntryId])
END
GO
-- The result sets of CatalogNodeDto for the nodes: CatalogNode, CatalogItemSeo, CatalogItemAsset (Assets, 2).
CREATE PROCEDURE [dbo].[calretec_CatalogNode_Load]
    @Nodes [dbo].[udttCatalogItemList] READONLY,
    @ResponseGroup int
AS
BEGIN
    SELECT n.[CatalogNodeId], n.[CatalogId], n.[StartDate], n.[EndDate], n.[Name], n.[TemplateName], n.[Code], n.[ParentNodeId],
        n.[MetaClassId], n.[IsActive], n.[SortOrder], n.[ContentGuid]
    FROM [dbo].[CatalogNode] n INNER JOIN @Nodes k ON k.[ItemId] = n.[CatalogNodeId]
    ORDER BY k.[SortOrder], n.[CatalogNodeId]

    SELECT s.[LanguageCode], s.[CatalogEntryId], s.[CatalogNodeId], s.[Uri], s.[Title], s.[Description], s.[Keywords], s.[UriSegment]
    FROM [dbo].[CatalogItemSeo] s
    WHERE s.[CatalogNodeId] IN (SELECT [ItemId] FROM @Nodes)

    SELECT a.[CatalogNodeId], a.[AssetType], a.[AssetKey], a.[GroupName], a.[SortOrder]
    FROM [dbo].[CatalogItemAsset] a
    WHERE (@ResponseGroup & 2) <> 0 AND a.[CatalogNodeId] IN (SELECT [ItemId] FROM @Nodes)
    ORDER BY a.[CatalogNodeId], a.[SortOrder]
END
GO
-- The result sets of CatalogAssociationDto for the associations: every AssociationType, the CatalogAssociation rows and
-- their CatalogEntryAssociation rows, in the order of CatalogContextImpl's mapping.
CREATE PROCEDURE [dbo].[calretec_CatalogAssociation_Load]
    @Associations [dbo].[udttCatalogItemList] READONLY
AS
BEGIN
    SELECT [AssociationTypeId], [Description] FROM [dbo].[AssociationType]

    SELECT a.[CatalogAssociationId], a.[CatalogEntryId], a.[AssociationName], a.[AssociationDescription], a.[SortOrder]
    FROM [dbo].[CatalogAssociation] a INNER JOIN @Associations k ON k.[ItemId] = a.[CatalogAssociationId]
    ORDER BY k.[SortOrder], a.[SortOrder]

    SELECT ea.[CatalogAssociationId], ea.[CatalogEntryId], ea.[SortOrder], ea.[AssociationTypeId]
    FROM [dbo].[CatalogEntryAssociation] ea
    WHERE ea.[CatalogAssociationId] IN (SELECT [ItemId] FROM @Associations)
    ORDER BY ea.[CatalogAssociationId], ea.[SortOrder]
END
GO

-- Catalogs: CatalogDto's Catalog and CatalogLanguage.
CREATE PROCEDURE [dbo].[calretec_Catalog]
AS
BEGIN
    SELECT [CatalogId], [Name], [StartDate], [EndDate], [DefaultCurrency], [WeightBase], [LengthBase], [DefaultLanguage], [IsActive],
        [IsPrimary], [Created], [Modified], [CreatorId], [ModifierId], [SortOrder], [Owner], [ContentGuid], [MetaClassId]
    FROM [dbo].[Catalog] ORDER BY [SortOrder], [Name]
    SELECT [CatalogId], [LanguageCode], [UriSegment] FROM [dbo].[CatalogLanguage]
END
GO
-- The catalog, with its languages when the response group asks for them (CatalogInfo, 1, or CatalogLanguages, 2: an
-- editor of the catalog's entries reads its languages with its row).
CREATE PROCEDURE [dbo].[calretec_Catalog_CatalogId]
    @CatalogId int,
    @ResponseGroup int
AS
BEGIN
    SELECT [CatalogId], [Name], [StartDate], [EndDate], [DefaultCurrency], [WeightBase], [LengthBase], [DefaultLanguage], [IsActive],
        [IsPrimary], [Created], [Modified], [CreatorId], [ModifierId], [SortOrder], [Owner], [ContentGuid], [MetaClassId]
    FROM [dbo].[Catalog] WHERE [CatalogId] = @CatalogId
    SELECT [CatalogId], [LanguageCode], [UriSegment] FROM [dbo].[CatalogLanguage] WHERE (@ResponseGroup & 3) <> 0 AND [CatalogId] = @CatalogId
END
GO
-- The catalogs of a site: the catalogs keep no site, so each site has them all.
CREATE PROCEDURE [dbo].[calretec_Catalog_SiteId]
    @SiteId uniqueidentifier
AS
BEGIN
    EXEC [dbo].[calretec_Catalog]
END
GO

-- Nodes. A node stands under its parent node in its own catalog and, by a CatalogNodeRelation, under others.
CREATE PROCEDURE [dbo].[calretec_CatalogNode_CatalogParentNode]
    @CatalogId int,
    @ParentNodeId int,
    @ResponseGroup int
AS
BEGIN
    DECLARE @Nodes [dbo].[udttCatalogItemList]
    INSERT INTO @Nodes ([ItemId], [SortOrder])
    SELECT [CatalogNodeId], MIN([SortOrder]) FROM (
        SELECT n.[CatalogNodeId], n.[SortOrder] FROM [dbo].[CatalogNode] n WHERE n.[CatalogId] = @CatalogId AND n.[ParentNodeId] = @ParentNodeId
        UNION ALL
        SELECT r.[ChildNodeId], r.[SortOrder] FROM [dbo].[CatalogNodeRelation] r WHERE r.[CatalogId] = @CatalogId AND r.[ParentNodeId] = @ParentNodeId
    ) t GROUP BY [CatalogNodeId]
    EXEC [dbo].[calretec_CatalogNode_Load] @Nodes, @ResponseGroup
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogNode_Catalog]
    @CatalogId int,
    @ResponseGroup int
AS
BEGIN
    DECLARE @Nodes [dbo].[udttCatalogItemList]
    INSERT INTO @Nodes ([ItemId], [SortOrder])
    SELECT [CatalogNodeId], MIN([SortOrder]) FROM (
        SELECT n.[CatalogNodeId], n.[SortOrder] FROM [dbo].[CatalogNode] n WHERE n.[CatalogId] = @CatalogId
        UNION ALL
        SELECT r.[ChildNodeId], r.[SortOrder] FROM [dbo].[CatalogNodeRelation] r WHERE r.[CatalogId] = @CatalogId
    ) t GROUP BY [CatalogNodeId]
    EXEC [dbo].[calretec_CatalogNode_Load] @Nodes, @ResponseGroup
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogNode_CatalogNodeId]
    @CatalogNodeId int,
    @ResponseGroup int
AS
BEGIN
    DECLARE @Nodes [dbo].[udttCatalogItemList]
    INSERT INTO @Nodes ([ItemId], [SortOrder]) VALUES (@CatalogNodeId, 0)
    EXEC [dbo].[calretec_CatalogNode_Load] @Nodes, @ResponseGroup
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogNode_CatalogNodeIds]
    @CatalogNodeIds [dbo].[udttCatalogCodeId] READONLY,
    @ResponseGroup int
AS
BEGIN
    DECLARE @Nodes [dbo].[udttCatalogItemList]
    INSERT INTO @Nodes ([ItemId], [SortOrder]) SELECT DISTINCT [ObjectId], 0 FROM @CatalogNodeIds WHERE [ObjectId] IS NOT NULL
    EXEC [dbo].[calretec_CatalogNode_Load] @Nodes, @ResponseGroup
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogNode_Code]
    @CatalogNodeCode nvarchar(100),
    @ResponseGroup int
AS
BEGIN
    DECLARE @Nodes [dbo].[udttCatalogItemList]
    INSERT INTO @Nodes ([ItemId], [SortOrder]) SELECT [CatalogNodeId], 0 FROM [dbo].[CatalogNode] WHERE [Code] = @CatalogNodeCode
    EXEC [dbo].[calretec_CatalogNode_Load] @Nodes, @ResponseGroup
END
GO
-- The nodes of the named catalog under the node with the parent code, or its top nodes for an empty code.
CREATE PROCEDURE [dbo].[calretec_CatalogNode_CatalogName]
    @CatalogName nvarchar(150),
    @ParentNodeCode nvarchar(100),
    @ResponseGroup int
AS
BEGIN
    DECLARE @CatalogId int
    DECLARE @ParentNodeId int
    SET @CatalogId = COALESCE((SELECT MIN([CatalogId]) FROM [dbo].[Catalog] WHERE [Name] = @CatalogName), 0)
    SET @ParentNodeId = COALESCE((SELECT MIN([CatalogNodeId]) FROM [dbo].[CatalogNode] WHERE [Code] = @ParentNodeCode), CASE WHEN @ParentNodeCode = '' THEN 0 ELSE -1 END)
    EXEC [dbo].[calretec_CatalogNode_CatalogParentNode] @CatalogId, @ParentNodeId, @ResponseGroup
END
GO
-- The node whose SEO URI is the given one, in the language, or in any language when none is given.
CREATE PROCEDURE [dbo].[calretec_CatalogNode_UriLanguage]
    @Uri nvarchar(255),
    @LanguageCode nvarchar(50),
    @ResponseGroup int
AS
BEGIN
    DECLARE @Nodes [dbo].[udttCatalogItemList]
    INSERT INTO @Nodes ([ItemId], [SortOrder])
    SELECT DISTINCT [CatalogNodeId], 0 FROM [dbo].[CatalogItemSeo]
    WHERE [CatalogNodeId] IS NOT NULL AND [Uri] = @Uri AND (@LanguageCode IS NULL OR [LanguageCode] = @LanguageCode)
    EXEC [dbo].[calretec_CatalogNode_Load] @Nodes, @ResponseGroup
END
GO
-- Searches: the nodes with the codes of @CatalogNodes (comma separated; all nodes when empty), of the meta classes named
-- in @Classes within @Namespace when classes are given; the page from @StartingRec (counted from 0) of at most
-- @NumRecords rows, and the count of all that match in @RecordCount.
CREATE PROCEDURE [dbo].[calretec_CatalogNode_Search]
    @CatalogNodes nvarchar(max),
    @Namespace nvarchar(1024),
    @Classes nvarchar(max),
    @StartingRec int,
    @NumRecords int,
    @ReturnTotalCount bit,
    @ResponseGroup int,
    @RecordCount int OUTPUT
AS
BEGIN
    DECLARE @Matches [dbo].[udttCatalogItemList]
    INSERT INTO @Matches ([ItemId], [SortOrder])
    SELECT n.[CatalogNodeId], ROW_NUMBER() OVER (ORDER BY n.[CatalogNodeId])
    FROM [dbo].[CatalogNode] n LEFT JOIN [dbo].[MetaClass] c ON c.[MetaClassId] = n.[MetaClassId]
    WHERE (@CatalogNodes = '' OR ',' + @CatalogNodes + ',' LIKE '%,' + n.[Code] + ',%')
        AND (@Classes = '' OR c.[Namespace] LIKE @Namespace + '%' AND ',' + @Classes + ',' LIKE '%,' + c.[Name] + ',%')
    SET @RecordCount = (SELECT COUNT(*) FROM @Matches)
    DECLARE @Nodes [dbo].[udttCatalogItemList]
    INSERT INTO @Nodes ([ItemId], [SortOrder]) SELECT [ItemId], [SortOrder] FROM @Matches WHERE [SortOrder] > @StartingRec AND [SortOrder] - @StartingRec <= @NumRecords
    EXEC [dbo].[calretec_CatalogNode_Load] @Nodes, @ResponseGroup
END
GO

-- Entries. An entry stands in nodes by its NodeEntryRelation rows; parent node 0 asks for all entries of the catalog.
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_CatalogParentNode]
    @CatalogId int,
    @ParentNodeId int,
    @ResponseGroup int
AS
BEGIN
    DECLARE @Entries [dbo].[udttCatalogItemList]
    INSERT INTO @Entries ([ItemId], [SortOrder])
    SELECT e.[CatalogEntryId], 0 FROM [dbo].[CatalogEntry] e WHERE @ParentNodeId = 0 AND e.[CatalogId] = @CatalogId
    UNION ALL
    SELECT r.[CatalogEntryId], r.[SortOrder] FROM [dbo].[NodeEntryRelation] r WHERE @ParentNodeId <> 0 AND r.[CatalogId] = @CatalogId AND r.[CatalogNodeId] = @ParentNodeId
    EXEC [dbo].[calretec_CatalogEntry_Load] @Entries, @ResponseGroup
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_CatalogNameParentNode]
    @CatalogName nvarchar(150),
    @ParentNodeId int,
    @ResponseGroup int
AS
BEGIN
    DECLARE @CatalogId int
    SET @CatalogId = COALESCE((SELECT MIN([CatalogId]) FROM [dbo].[Catalog] WHERE [Name] = @CatalogName), 0)
    EXEC [dbo].[calretec_CatalogEntry_CatalogParentNode] @CatalogId, @ParentNodeId, @ResponseGroup
END
GO
-- The entries of the named catalog in the node with the code, or all its entries for an empty code.
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_CatalogNameParentNodeCode]
    @CatalogName nvarchar(150),
    @ParentNodeCode nvarchar(100),
    @ResponseGroup int
AS
BEGIN
    DECLARE @CatalogId int
    DECLARE @ParentNodeId int
    SET @CatalogId = COALESCE((SELECT MIN([CatalogId]) FROM [dbo].[Catalog] WHERE [Name] = @CatalogName), 0)
    SET @ParentNodeId = COALESCE((SELECT MIN([CatalogNodeId]) FROM [dbo].[CatalogNode] WHERE [Code] = @ParentNodeCode), CASE WHEN COALESCE(@ParentNodeCode, '') = '' THEN 0 ELSE -1 END)
    EXEC [dbo].[calretec_CatalogEntry_CatalogParentNode] @CatalogId, @ParentNodeId, @ResponseGroup
END
GO
-- The child entries of an entry (a product's variations, a package's or bundle's entries), of the class and relation type
-- when given.
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_ParentEntryId]
    @ParentEntryId int,
    @ClassTypeId nvarchar(50),
    @RelationTypeId nvarchar(50),
    @ResponseGroup int
AS
BEGIN
    DECLARE @Entries [dbo].[udttCatalogItemList]
    INSERT INTO @Entries ([ItemId], [SortOrder])
    SELECT r.[ChildEntryId], MIN(r.[SortOrder]) FROM [dbo].[CatalogEntryRelation] r INNER JOIN [dbo].[CatalogEntry] e ON e.[CatalogEntryId] = r.[ChildEntryId]
    WHERE r.[ParentEntryId] = @ParentEntryId AND (@ClassTypeId = '' OR e.[ClassTypeId] = @ClassTypeId) AND (@RelationTypeId = '' OR r.[RelationTypeId] = @RelationTypeId)
    GROUP BY r.[ChildEntryId]
    EXEC [dbo].[calretec_CatalogEntry_Load] @Entries, @ResponseGroup
END
GO
-- The entries whose name is like the pattern (the entry search service passes %text%), of the class when given.
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_Name]
    @Name nvarchar(100),
    @ClassTypeId nvarchar(50),
    @ResponseGroup int
AS
BEGIN
    DECLARE @Entries [dbo].[udttCatalogItemList]
    INSERT INTO @Entries ([ItemId], [SortOrder])
    SELECT [CatalogEntryId], 0 FROM [dbo].[CatalogEntry] WHERE [Name] LIKE @Name AND (@ClassTypeId = '' OR [ClassTypeId] = @ClassTypeId)
    EXEC [dbo].[calretec_CatalogEntry_Load] @Entries, @ResponseGroup
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_CatalogEntryIds]
    @CatalogEntryIds [dbo].[udttCatalogCodeId] READONLY,
    @ResponseGroup int
AS
BEGIN
    DECLARE @Entries [dbo].[udttCatalogItemList]
    INSERT INTO @Entries ([ItemId], [SortOrder]) SELECT DISTINCT [ObjectId], 0 FROM @CatalogEntryIds WHERE [ObjectId] IS NOT NULL
    EXEC [dbo].[calretec_CatalogEntry_Load] @Entries, @ResponseGroup
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_CatalogEntryId]
    @CatalogEntryId int,
    @ResponseGroup int
AS
BEGIN
    DECLARE @Entries [dbo].[udttCatalogItemList]
    INSERT INTO @Entries ([ItemId], [SortOrder]) VALUES (@CatalogEntryId, 0)
    EXEC [dbo].[calretec_CatalogEntry_Load] @Entries, @ResponseGroup
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_Code]
    @CatalogEntryCode nvarchar(100),
    @ResponseGroup int
AS
BEGIN
    DECLARE @Entries [dbo].[udttCatalogItemList]
    INSERT INTO @Entries ([ItemId], [SortOrder]) SELECT [CatalogEntryId], 0 FROM [dbo].[CatalogEntry] WHERE [Code] = @CatalogEntryCode
    EXEC [dbo].[calretec_CatalogEntry_Load] @Entries, @ResponseGroup
END
GO
-- The entry whose SEO URI is the given one, in the language, or in any language when none is given.
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_UriLanguage]
    @Uri nvarchar(255),
    @LanguageCode nvarchar(50),
    @ResponseGroup int
AS
BEGIN
    DECLARE @Entries [dbo].[udttCatalogItemList]
    INSERT INTO @Entries ([ItemId], [SortOrder])
    SELECT DISTINCT [CatalogEntryId], 0 FROM [dbo].[CatalogItemSeo]
    WHERE [CatalogEntryId] IS NOT NULL AND [Uri] = @Uri AND (@LanguageCode IS NULL OR [LanguageCode] = @LanguageCode)
    EXEC [dbo].[calretec_CatalogEntry_Load] @Entries, @ResponseGroup
END
GO
-- The entries that the entry's associations (the one named, or all for an empty name) associate, in their order.
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_Associated]
    @ParentEntryId int,
    @AssociationName nvarchar(150),
    @ResponseGroup int
AS
BEGIN
    DECLARE @Entries [dbo].[udttCatalogItemList]
    INSERT INTO @Entries ([ItemId], [SortOrder])
    SELECT ea.[CatalogEntryId], MIN(a.[SortOrder] * 10000 + ea.[SortOrder])
    FROM [dbo].[CatalogAssociation] a INNER JOIN [dbo].[CatalogEntryAssociation] ea ON ea.[CatalogAssociationId] = a.[CatalogAssociationId]
    WHERE a.[CatalogEntryId] = @ParentEntryId AND (@AssociationName = '' OR a.[AssociationName] = @AssociationName)
    GROUP BY ea.[CatalogEntryId]
    EXEC [dbo].[calretec_CatalogEntry_Load] @Entries, @ResponseGroup
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_AssociatedByCode]
    @ParentEntryCode nvarchar(100),
    @AssociationName nvarchar(150),
    @ResponseGroup int
AS
BEGIN
    DECLARE @ParentEntryId int
    SET @ParentEntryId = COALESCE((SELECT MIN([CatalogEntryId]) FROM [dbo].[CatalogEntry] WHERE [Code] = @ParentEntryCode), 0)
    EXEC [dbo].[calretec_CatalogEntry_Associated] @ParentEntryId, @AssociationName, @ResponseGroup
END
GO
-- The entries in the nodes with the codes of @CatalogNodes (comma separated; all entries when empty), paged and counted
-- as calretec_CatalogNode_Search does.
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_Search]
    @CatalogNodes nvarchar(max),
    @Namespace nvarchar(1024),
    @Classes nvarchar(max),
    @StartingRec int,
    @NumRecords int,
    @ReturnTotalCount bit,
    @ResponseGroup int,
    @RecordCount int OUTPUT
AS
BEGIN
    DECLARE @Matches [dbo].[udttCatalogItemList]
    INSERT INTO @Matches ([ItemId], [SortOrder])
    SELECT e.[CatalogEntryId], ROW_NUMBER() OVER (ORDER BY e.[CatalogEntryId])
    FROM [dbo].[CatalogEntry] e LEFT JOIN [dbo].[MetaClass] c ON c.[MetaClassId] = e.[MetaClassId]
    WHERE (@CatalogNodes = '' OR e.[CatalogEntryId] IN (SELECT r.[CatalogEntryId] FROM [dbo].[NodeEntryRelation] r
            INNER JOIN [dbo].[CatalogNode] n ON n.[CatalogNodeId] = r.[CatalogNodeId] WHERE ',' + @CatalogNodes + ',' LIKE '%,' + n.[Code] + ',%'))
        AND (@Classes = '' OR c.[Namespace] LIKE @Namespace + '%' AND ',' + @Classes + ',' LIKE '%,' + c.[Name] + ',%')
    SET @RecordCount = (SELECT COUNT(*) FROM @Matches)
    DECLARE @Entries [dbo].[udttCatalogItemList]
    INSERT INTO @Entries ([ItemId], [SortOrder]) SELECT [ItemId], [SortOrder] FROM @Matches WHERE [SortOrder] > @StartingRec AND [SortOrder] - @StartingRec <= @NumRecords
    EXEC [dbo].[calretec_CatalogEntry_Load] @Entries, @ResponseGroup
END
GO
-- The search sets of the indexing: the entries of a catalog (of every catalog for 0), numbered from 0, kept under the
-- set's id until the set is started again. An incremental set holds only the entries whose meta data was saved
-- (CatalogContentEx, ObjectTypeId 0) between the dates given, either left open when null.
CREATE TABLE [dbo].[CatalogEntrySearchResults] (
    [SearchSetId] uniqueidentifier NOT NULL,
    [ResultIndex] int NOT NULL,
    [CatalogEntryId] int NOT NULL,
    PRIMARY KEY ([SearchSetId], [ResultIndex])
)
GO
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_SearchForIndexing]
    @SearchSetId uniqueidentifier,
    @CatalogId int,
    @IsIncremental bit,
    @EarliestModifiedDate datetime,
    @LatestModifiedDate datetime,
    @RecordCount int OUTPUT
AS
BEGIN
    DELETE FROM [dbo].[CatalogEntrySearchResults] WHERE [SearchSetId] = @SearchSetId
    INSERT INTO [dbo].[CatalogEntrySearchResults] ([SearchSetId], [ResultIndex], [CatalogEntryId])
    SELECT @SearchSetId, ROW_NUMBER() OVER (ORDER BY [CatalogEntryId]) - 1, [CatalogEntryId] FROM [dbo].[CatalogEntry] WHERE (@CatalogId = 0 OR [CatalogId] = @CatalogId)
        AND (@IsIncremental = 0 OR [CatalogEntryId] IN (SELECT [ObjectId] FROM [dbo].[CatalogContentEx] WHERE [ObjectTypeId] = 0
            AND (@EarliestModifiedDate IS NULL OR [Modified] >= @EarliestModifiedDate) AND (@LatestModifiedDate IS NULL OR [Modified] <= @LatestModifiedDate)))
    SET @RecordCount = (SELECT COUNT(*) FROM [dbo].[CatalogEntrySearchResults] WHERE [SearchSetId] = @SearchSetId)
END
GO
-- A page of the search set, every part of the entries (CatalogEntryFull).
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_SearchForIndexingContinue]
    @SearchSetId uniqueidentifier,
    @FirstResultIndex int,
    @MaxResultCount int
AS
BEGIN
    DECLARE @Entries [dbo].[udttCatalogItemList]
    INSERT INTO @Entries ([ItemId], [SortOrder])
    SELECT [CatalogEntryId], [ResultIndex] FROM [dbo].[CatalogEntrySearchResults]
    WHERE [SearchSetId] = @SearchSetId AND [ResultIndex] >= @FirstResultIndex AND [ResultIndex] - @FirstResultIndex < @MaxResultCount
    EXEC [dbo].[calretec_CatalogEntry_Load] @Entries, 8191
END
GO
-- The nodes and entries right under a node of a catalog (its top level for parent 0: top nodes and the entries in no
-- node of it), nodes first, from record @StartingRec (counted from 1), inactive ones only when asked for; the columns
-- that ICatalogSystem.FindCatalogItemsTable names. Entries keep no modification date, so Updated stays empty.
CREATE PROCEDURE [dbo].[calretec_CatalogItems_Search]
    @CatalogId int,
    @ParentNodeId int,
    @MarketId nvarchar(8),
    @OrderBy nvarchar(max),
    @StartingRec int,
    @NumRecords int,
    @ReturnTotalCount bit,
    @ReturnInactive bit,
    @ResponseGroup int
AS
BEGIN
    SELECT [CatalogId], [CatalogEntryId], [CatalogNodeId], [Name], [ItemType], [ClassTypeId], [NodeExists], [Updated], [Code], [Uri]
    FROM (
        SELECT i.*, ROW_NUMBER() OVER (ORDER BY i.[ItemOrder], i.[SortOrder], i.[Name]) AS [RowNumber]
        FROM (
            SELECT n.[CatalogId], CAST(NULL AS int) AS [CatalogEntryId], n.[CatalogNodeId], n.[Name], 'Node' AS [ItemType], 'Node' AS [ClassTypeId],
                CASE WHEN EXISTS (SELECT 1 FROM [dbo].[CatalogNode] c WHERE c.[ParentNodeId] = n.[CatalogNodeId])
                    OR EXISTS (SELECT 1 FROM [dbo].[NodeEntryRelation] r WHERE r.[CatalogNodeId] = n.[CatalogNodeId]) THEN 1 ELSE 0 END AS [NodeExists],
                CAST(NULL AS datetime) AS [Updated], n.[Code],
                (SELECT MIN(s.[Uri]) FROM [dbo].[CatalogItemSeo] s INNER JOIN [dbo].[Catalog] k ON k.[CatalogId] = n.[CatalogId]
                    WHERE s.[CatalogNodeId] = n.[CatalogNodeId] AND s.[LanguageCode] = k.[DefaultLanguage]) AS [Uri],
                0 AS [ItemOrder], n.[SortOrder]
            FROM [dbo].[CatalogNode] n
            WHERE n.[CatalogId] = @CatalogId AND n.[ParentNodeId] = @ParentNodeId AND (@ReturnInactive = 1 OR n.[IsActive] = 1)
            UNION ALL
            SELECT e.[CatalogId], e.[CatalogEntryId], CAST(NULL AS int), e.[Name], 'Entry', e.[ClassTypeId], 0, CAST(NULL AS datetime), e.[Code],
                (SELECT MIN(s.[Uri]) FROM [dbo].[CatalogItemSeo] s INNER JOIN [dbo].[Catalog] k ON k.[CatalogId] = e.[CatalogId]
                    WHERE s.[CatalogEntryId] = e.[CatalogEntryId] AND s.[LanguageCode] = k.[DefaultLanguage]),
                1, COALESCE((SELECT MIN(r.[SortOrder]) FROM [dbo].[NodeEntryRelation] r WHERE r.[CatalogEntryId] = e.[CatalogEntryId]
                    AND r.[CatalogId] = @CatalogId AND r.[CatalogNodeId] = @ParentNodeId), 0)
            FROM [dbo].[CatalogEntry] e
            WHERE (@ReturnInactive = 1 OR e.[IsActive] = 1)
                AND (@ParentNodeId <> 0 AND e.[CatalogEntryId] IN (SELECT r.[CatalogEntryId] FROM [dbo].[NodeEntryRelation] r
                        WHERE r.[CatalogId] = @CatalogId AND r.[CatalogNodeId] = @ParentNodeId)
                    OR @ParentNodeId = 0 AND e.[CatalogId] = @CatalogId AND NOT EXISTS (SELECT 1 FROM [dbo].[NodeEntryRelation] r
                        WHERE r.[CatalogId] = @CatalogId AND r.[CatalogEntryId] = e.[CatalogEntryId]))
        ) i
    ) p
    WHERE p.[RowNumber] >= @StartingRec AND p.[RowNumber] - @StartingRec < @NumRecords
    ORDER BY p.[RowNumber]
END
GO

-- Relations: CatalogRelationDto's CatalogNodeRelation (NodeRelation, 1), CatalogEntryRelation (CatalogEntry, 2) and
-- NodeEntryRelation (NodeEntry, 4). A 0 or an empty group name narrows nothing; the entry narrows the entry relations
-- to its children and the node-entry relations to its own.
CREATE PROCEDURE [dbo].[calretec_CatalogRelation]
    @CatalogId int,
    @CatalogNodeId int,
    @CatalogEntryId int,
    @GroupName nvarchar(100),
    @ResponseGroup int
AS
BEGIN
    SELECT r.[CatalogId], r.[ParentNodeId], r.[ChildNodeId], r.[SortOrder] FROM [dbo].[CatalogNodeRelation] r
    WHERE (@ResponseGroup & 1) <> 0 AND (@CatalogId = 0 OR r.[CatalogId] = @CatalogId)
        AND (@CatalogNodeId = 0 OR r.[ParentNodeId] = @CatalogNodeId OR r.[ChildNodeId] = @CatalogNodeId)
    ORDER BY r.[SortOrder]

    SELECT r.[ParentEntryId], r.[ChildEntryId], r.[RelationTypeId], r.[Quantity], r.[GroupName], r.[SortOrder]
    FROM [dbo].[CatalogEntryRelation] r INNER JOIN [dbo].[CatalogEntry] p ON p.[CatalogEntryId] = r.[ParentEntryId]
    WHERE (@ResponseGroup & 2) <> 0 AND (@CatalogId = 0 OR p.[CatalogId] = @CatalogId)
        AND (@CatalogEntryId = 0 OR r.[ParentEntryId] = @CatalogEntryId) AND (@GroupName = '' OR r.[GroupName] = @GroupName)
    ORDER BY r.[SortOrder]

    SELECT r.[CatalogId], r.[CatalogEntryId], r.[CatalogNodeId], r.[SortOrder], r.[IsPrimary] FROM [dbo].[NodeEntryRelation] r
    WHERE (@ResponseGroup & 4) <> 0 AND (@CatalogId = 0 OR r.[CatalogId] = @CatalogId)
        AND (@CatalogNodeId = 0 OR r.[CatalogNodeId] = @CatalogNodeId) AND (@CatalogEntryId = 0 OR r.[CatalogEntryId] = @CatalogEntryId)
    ORDER BY r.[SortOrder]
END
GO
-- The relations that place the nodes and entries holding the asset.
CREATE PROCEDURE [dbo].[calretec_CatalogRelation_AssetKey]
    @AssetKey nvarchar(254)
AS
BEGIN
    SELECT r.[CatalogId], r.[ParentNodeId], r.[ChildNodeId], r.[SortOrder] FROM [dbo].[CatalogNodeRelation] r
    WHERE r.[ChildNodeId] IN (SELECT [CatalogNodeId] FROM [dbo].[CatalogItemAsset] WHERE [AssetKey] = @AssetKey)

    SELECT r.[ParentEntryId], r.[ChildEntryId], r.[RelationTypeId], r.[Quantity], r.[GroupName], r.[SortOrder] FROM [dbo].[CatalogEntryRelation] r
    WHERE r.[ChildEntryId] IN (SELECT [CatalogEntryId] FROM [dbo].[CatalogItemAsset] WHERE [AssetKey] = @AssetKey)

    SELECT r.[CatalogId], r.[CatalogEntryId], r.[CatalogNodeId], r.[SortOrder], r.[IsPrimary] FROM [dbo].[NodeEntryRelation] r
    WHERE r.[CatalogEntryId] IN (SELECT [CatalogEntryId] FROM [dbo].[CatalogItemAsset] WHERE [AssetKey] = @AssetKey)
END
GO
-- The relations that place the entry: under its parent entries and in its nodes.
CREATE PROCEDURE [dbo].[calretec_CatalogRelation_ChildEntryId]
    @ChildEntryId int
AS
BEGIN
    SELECT [CatalogId], [ParentNodeId], [ChildNodeId], [SortOrder] FROM [dbo].[CatalogNodeRelation] WHERE 1 = 0

    SELECT r.[ParentEntryId], r.[ChildEntryId], r.[RelationTypeId], r.[Quantity], r.[GroupName], r.[SortOrder] FROM [dbo].[CatalogEntryRelation] r
    WHERE r.[ChildEntryId] = @ChildEntryId ORDER BY r.[SortOrder]

    SELECT r.[CatalogId], r.[CatalogEntryId], r.[CatalogNodeId], r.[SortOrder], r.[IsPrimary] FROM [dbo].[NodeEntryRelation] r
    WHERE r.[CatalogEntryId] = @ChildEntryId ORDER BY r.[SortOrder]
END
GO

-- Associations: CatalogAssociationDto. Id 0 gives the association types alone.
CREATE PROCEDURE [dbo].[calretec_CatalogAssociation_CatalogAssociationId]
    @CatalogAssociationId int
AS
BEGIN
    DECLARE @Associations [dbo].[udttCatalogItemList]
    INSERT INTO @Associations ([ItemId], [SortOrder]) SELECT [CatalogAssociationId], 0 FROM [dbo].[CatalogAssociation] WHERE [CatalogAssociationId] = @CatalogAssociationId
    EXEC [dbo].[calretec_CatalogAssociation_Load] @Associations
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogAssociation_Name]
    @AssociationName nvarchar(150)
AS
BEGIN
    DECLARE @Associations [dbo].[udttCatalogItemList]
    INSERT INTO @Associations ([ItemId], [SortOrder]) SELECT [CatalogAssociationId], 0 FROM [dbo].[CatalogAssociation] WHERE [AssociationName] = @AssociationName
    EXEC [dbo].[calretec_CatalogAssociation_Load] @Associations
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogAssociation_CatalogEntryId]
    @CatalogEntryId int
AS
BEGIN
    DECLARE @Associations [dbo].[udttCatalogItemList]
    INSERT INTO @Associations ([ItemId], [SortOrder]) SELECT [CatalogAssociationId], 0 FROM [dbo].[CatalogAssociation] WHERE [CatalogEntryId] = @CatalogEntryId
    EXEC [dbo].[calretec_CatalogAssociation_Load] @Associations
END
GO
-- The associations of the entry with the code, in the catalog when one is given.
CREATE PROCEDURE [dbo].[calretec_CatalogAssociation_CatalogEntryCode]
    @CatalogId int,
    @CatalogEntryCode nvarchar(100)
AS
BEGIN
    DECLARE @Associations [dbo].[udttCatalogItemList]
    INSERT INTO @Associations ([ItemId], [SortOrder])
    SELECT a.[CatalogAssociationId], 0 FROM [dbo].[CatalogAssociation] a INNER JOIN [dbo].[CatalogEntry] e ON e.[CatalogEntryId] = a.[CatalogEntryId]
    WHERE e.[Code] = @CatalogEntryCode AND (@CatalogId = 0 OR e.[CatalogId] = @CatalogId)
    EXEC [dbo].[calretec_CatalogAssociation_Load] @Associations
END
GO
