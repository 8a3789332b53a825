-- The catalog's own tables besides CatalogEntry (020_Catalog.sql): catalogs, nodes, SEO, assets, variations,
-- associations, relations and merchants, with the columns of CatalogDto, CatalogNodeDto, CatalogEntryDto,
-- CatalogRelationDto and CatalogAssociationDto, whose rows DataHelper.SaveDataSetSimple writes by table name; and the
-- procedures that the catalog's data classes call past the catalog context (CatalogNodeAdmin, CatalogEntryManager,
-- CatalogAssociationManager, ContentGuidAdmin, UniqueValueGenerator, CatalogStoredProcedures,
-- UriSegmentConflictAnalyzer).
CREATE TABLE [dbo].[Catalog] (
    [CatalogId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(150) NOT NULL,
    [StartDate] datetime NOT NULL,
    [EndDate] datetime NOT NULL,
    [DefaultCurrency] nvarchar(150) NULL,
    [WeightBase] nvarchar(128) NULL,
    [LengthBase] nvarchar(128) NULL,
    [DefaultLanguage] nvarchar(20) NULL,
    [IsActive] bit NOT NULL DEFAULT 1,
    [IsPrimary] bit NOT NULL DEFAULT 0,
    [Created] datetime NOT NULL,
    [Modified] datetime NOT NULL,
    [CreatorId] nvarchar(100) NULL,
    [ModifierId] nvarchar(100) NULL,
    [SortOrder] int NOT NULL DEFAULT 0,
    [Owner] nvarchar(255) NULL,
    [ContentGuid] uniqueidentifier NOT NULL,
    [MetaClassId] int NULL
)
GO
CREATE TABLE [dbo].[CatalogLanguage] (
    [CatalogId] int NOT NULL,
    [LanguageCode] nvarchar(50) NOT NULL,
    [UriSegment] nvarchar(255) NULL,
    PRIMARY KEY ([CatalogId], [LanguageCode])
)
GO
CREATE TABLE [dbo].[CatalogNode] (
    [CatalogNodeId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CatalogId] int NOT NULL,
    [StartDate] datetime NOT NULL,
    [EndDate] datetime NOT NULL,
    [Name] nvarchar(100) NOT NULL,
    [TemplateName] nvarchar(50) NULL,
    [Code] nvarchar(100) NOT NULL UNIQUE,
    [ParentNodeId] int NOT NULL DEFAULT 0,
    [MetaClassId] int NOT NULL,
    [IsActive] bit NOT NULL DEFAULT 1,
    [SortOrder] int NOT NULL DEFAULT 0,
    [ContentGuid] uniqueidentifier NOT NULL
)
GO
-- The SEO rows of entries and nodes: each row names one of the two.
CREATE TABLE [dbo].[CatalogItemSeo] (
    [LanguageCode] nvarchar(50) NOT NULL,
    [CatalogEntryId] int NULL,
    [CatalogNodeId] int NULL,
    [Uri] nvarchar(255) NOT NULL,
    [Title] nvarchar(150) NULL,
    [Description] nvarchar(355) NULL,
    [Keywords] nvarchar(355) NULL,
    [UriSegment] nvarchar(255) NULL,
    PRIMARY KEY ([LanguageCode], [Uri])
)
GO
CREATE TABLE [dbo].[CatalogItemAsset] (
    [CatalogNodeId] int NULL,
    [CatalogEntryId] int NULL,
    [AssetType] nvarchar(190) NOT NULL,
    [AssetKey] nvarchar(254) NOT NULL,
    [GroupName] nvarchar(100) NULL,
    [SortOrder] int NOT NULL DEFAULT 0
)
GO
CREATE TABLE [dbo].[Variation] (
    [CatalogEntryId] int NOT NULL PRIMARY KEY,
    [ListPrice] decimal(38, 9) NULL,
    [TaxCategoryId] int NULL,
    [TrackInventory] bit NULL,
    [MerchantId] uniqueidentifier NULL,
    [WarehouseId] int NULL,
    [Weight] float NULL,
    [PackageId] int NULL,
    [MinQuantity] decimal(38, 9) NULL,
    [MaxQuantity] decimal(38, 9) NULL,
    [Length] float NULL,
    [Height] float NULL,
    [Width] float NULL
)
GO
CREATE TABLE [dbo].[SalePrice] (
    [SalePriceId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ItemCode] nvarchar(100) NOT NULL
)
GO
CREATE TABLE [dbo].[Merchant] (
    [MerchantId] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(100) NOT NULL
)
GO
CREATE TABLE [dbo].[CatalogAssociation] (
    [CatalogAssociationId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CatalogEntryId] int NOT NULL,
    [AssociationName] nvarchar(150) NOT NULL,
    [AssociationDescription] nvarchar(255) NULL,
    [SortOrder] int NOT NULL DEFAULT 0
)
GO
CREATE TABLE [dbo].[AssociationType] (
    [AssociationTypeId] nvarchar(50) NOT NULL PRIMARY KEY,
    [Description] nvarchar(250) NULL
)
GO
CREATE TABLE [dbo].[CatalogEntryAssociation] (
    [CatalogAssociationId] int NOT NULL,
    [CatalogEntryId] int NOT NULL,
    [SortOrder] int NOT NULL DEFAULT 0,
    [AssociationTypeId] nvarchar(50) NOT NULL,
    PRIMARY KEY ([CatalogAssociationId], [CatalogEntryId])
)
GO
CREATE TABLE [dbo].[NodeEntryRelation] (
    [CatalogId] int NOT NULL,
    [CatalogEntryId] int NOT NULL,
    [CatalogNodeId] int NOT NULL,
    [SortOrder] int NOT NULL DEFAULT 0,
    [IsPrimary] bit NOT NULL DEFAULT 0,
    PRIMARY KEY ([CatalogId], [CatalogNodeId], [CatalogEntryId])
)
GO
CREATE TABLE [dbo].[CatalogNodeRelation] (
    [CatalogId] int NOT NULL,
    [ParentNodeId] int NOT NULL,
    [ChildNodeId] int NOT NULL,
    [SortOrder] int NOT NULL DEFAULT 0,
    PRIMARY KEY ([ChildNodeId], [ParentNodeId], [CatalogId])
)
GO
-- Entries within entries: the variations of a product, the entries of a package or bundle.
CREATE TABLE [dbo].[CatalogEntryRelation] (
    [ParentEntryId] int NOT NULL,
    [ChildEntryId] int NOT NULL,
    [RelationTypeId] nvarchar(50) NOT NULL,
    [Quantity] decimal(38, 9) NULL,
    [GroupName] nvarchar(100) NULL,
    [SortOrder] int NOT NULL DEFAULT 0,
    PRIMARY KEY ([ParentEntryId], [ChildEntryId], [RelationTypeId])
)
GO
CREATE TYPE [dbo].[udttContentGuidList] AS TABLE ([ContentGuid] uniqueidentifier NOT NULL)
GO
CREATE TYPE [dbo].[udttCatalogIdList] AS TABLE ([CatalogId] int NOT NULL)
GO
CREATE TYPE [dbo].[udttCatalogNodeIdList] AS TABLE ([CatalogNodeId] int NOT NULL)
GO
CREATE PROCEDURE [dbo].[calretec_Merchant_List]
AS
BEGIN
    SELECT [MerchantId], [Name] FROM [dbo].[Merchant] ORDER BY [Name]
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogNode_GetIdsByCodes]
    @Keys [dbo].[udttCatalogCodeId] READONLY
AS
BEGIN
    SELECT n.[CatalogNodeId], n.[Code] FROM [dbo].[CatalogNode] n
    WHERE n.[Code] IN (SELECT [Code] FROM @Keys)
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogNode_GetCodesByIds]
    @Keys [dbo].[udttCatalogCodeId] READONLY
AS
BEGIN
    SELECT n.[CatalogNodeId], n.[Code] FROM [dbo].[CatalogNode] n
    WHERE n.[CatalogNodeId] IN (SELECT [ObjectId] FROM @Keys)
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_GetCodesByContentGuids]
    @Keys [dbo].[udttContentGuidList] READONLY
AS
BEGIN
    SELECT e.[ContentGuid], e.[Code] FROM [dbo].[CatalogEntry] e
    WHERE e.[ContentGuid] IN (SELECT [ContentGuid] FROM @Keys)
END
GO
CREATE PROCEDURE [dbo].[calretec_GetCatalogEntryIdsByContentGuids]
    @CatalogGuids [dbo].[udttContentGuidList] READONLY
AS
BEGIN
    SELECT e.[ContentGuid], e.[CatalogEntryId] FROM [dbo].[CatalogEntry] e
    WHERE e.[ContentGuid] IN (SELECT [ContentGuid] FROM @CatalogGuids)
END
GO
-- The id and CatalogContentType (entry 0, node 1, catalog 2) of the item with the content guid.
CREATE PROCEDURE [dbo].[calretec_Guid_FindEntity]
    @ContentGuid uniqueidentifier
AS
BEGIN
    SELECT [CatalogEntryId] AS [Id], 0 AS [ContentType] FROM [dbo].[CatalogEntry] WHERE [ContentGuid] = @ContentGuid
    UNION ALL
    SELECT [CatalogNodeId], 1 FROM [dbo].[CatalogNode] WHERE [ContentGuid] = @ContentGuid
    UNION ALL
    SELECT [CatalogId], 2 FROM [dbo].[Catalog] WHERE [ContentGuid] = @ContentGuid
END
GO
CREATE PROCEDURE [dbo].[calretec_GuidEntry_Get]
    @CatalogEntityId int
AS
BEGIN
    SELECT [ContentGuid] FROM [dbo].[CatalogEntry] WHERE [CatalogEntryId] = @CatalogEntityId
END
GO
CREATE PROCEDURE [dbo].[calretec_GuidNode_Get]
    @CatalogEntityId int
AS
BEGIN
    SELECT [ContentGuid] FROM [dbo].[CatalogNode] WHERE [CatalogNodeId] = @CatalogEntityId
END
GO
CREATE PROCEDURE [dbo].[calretec_GuidCatalog_Get]
    @CatalogEntityId int
AS
BEGIN
    SELECT [ContentGuid] FROM [dbo].[Catalog] WHERE [CatalogId] = @CatalogEntityId
END
GO
-- Whether an entry or a node has the code.
CREATE PROCEDURE [dbo].[calretec_CheckExistEntryNodeByCode]
    @EntryNodeCode nvarchar(100)
AS
BEGIN
    SELECT CAST(CASE WHEN EXISTS (SELECT 1 FROM [dbo].[CatalogEntry] WHERE [Code] = @EntryNodeCode)
        OR EXISTS (SELECT 1 FROM [dbo].[CatalogNode] WHERE [Code] = @EntryNodeCode) THEN 1 ELSE 0 END AS bit)
END
GO
CREATE PROCEDURE [dbo].[calretec_Catalog_GetAllChildEntries]
    @catalogIds [dbo].[udttCatalogIdList] READONLY
AS
BEGIN
    SELECT e.[CatalogEntryId], e.[Code] FROM [dbo].[CatalogEntry] e
    WHERE e.[CatalogId] IN (SELECT [CatalogId] FROM @catalogIds)
END
GO
-- The entries under the nodes and under all nodes below them, each once.
CREATE PROCEDURE [dbo].[calretec_CatalogNode_GetAllChildEntries]
    @catalogNodeIds [dbo].[udttCatalogNodeIdList] READONLY
AS
BEGIN
    WITH [Nodes] ([CatalogNodeId]) AS (
        SELECT [CatalogNodeId] FROM @catalogNodeIds
        UNION
        SELECT n.[CatalogNodeId] FROM [dbo].[CatalogNode] n INNER JOIN [Nodes] p ON n.[ParentNodeId] = p.[CatalogNodeId]
        UNION
        SELECT r.[ChildNodeId] FROM [dbo].[CatalogNodeRelation] r INNER JOIN [Nodes] p ON r.[ParentNodeId] = p.[CatalogNodeId]
    )
    SELECT DISTINCT e.[CatalogEntryId], e.[Code] FROM [dbo].[CatalogEntry] e
    INNER JOIN [dbo].[NodeEntryRelation] r ON r.[CatalogEntryId] = e.[CatalogEntryId]
    WHERE r.[CatalogNodeId] IN (SELECT [CatalogNodeId] FROM [Nodes])
END
GO
-- The association types, the associations of the entries and the entries they associate, in the table order of
-- CatalogAssociationDto.
CREATE PROCEDURE [dbo].[calretec_CatalogAssociation_GetByEntryIds]
    @Keys [dbo].[udttCatalogCodeId] READONLY
AS
BEGIN
    SELECT [AssociationTypeId], [Description] FROM [dbo].[AssociationType]
    SELECT a.[CatalogAssociationId], a.[CatalogEntryId], a.[AssociationName], a.[AssociationDescription], a.[SortOrder]
    FROM [dbo].[CatalogAssociation] a WHERE a.[CatalogEntryId] IN (SELECT [ObjectId] FROM @Keys)
    ORDER BY a.[SortOrder]
    SELECT ea.[CatalogAssociationId], ea.[CatalogEntryId], ea.[SortOrder], ea.[AssociationTypeId]
    FROM [dbo].[CatalogEntryAssociation] ea INNER JOIN [dbo].[CatalogAssociation] a ON a.[CatalogAssociationId] = ea.[CatalogAssociationId]
    WHERE a.[CatalogEntryId] IN (SELECT [ObjectId] FROM @Keys)
    ORDER BY ea.[SortOrder]
END
GO
-- Entries and nodes that share a URI segment and language under one parent node of one catalog. An entry's parent is
-- its primary node (0 when it has none).
CREATE PROCEDURE [dbo].[calretec_CatalogItemSeo_FindUriSegmentConflicts]
AS
BEGIN
    WITH [Items] ([UriSegment], [LanguageCode], [ParentNodeId], [CatalogId], [CatalogEntryId], [CatalogNodeId]) AS (
        SELECT s.[UriSegment], s.[LanguageCode], COALESCE(r.[CatalogNodeId], 0), e.[CatalogId], e.[CatalogEntryId], NULL
        FROM [dbo].[CatalogItemSeo] s INNER JOIN [dbo].[CatalogEntry] e ON e.[CatalogEntryId] = s.[CatalogEntryId]
        LEFT JOIN [dbo].[NodeEntryRelation] r ON r.[CatalogEntryId] = e.[CatalogEntryId] AND r.[IsPrimary] = 1
        WHERE s.[UriSegment] IS NOT NULL
        UNION ALL
        SELECT s.[UriSegment], s.[LanguageCode], n.[ParentNodeId], n.[CatalogId], NULL, n.[CatalogNodeId]
        FROM [dbo].[CatalogItemSeo] s INNER JOIN [dbo].[CatalogNode] n ON n.[CatalogNodeId] = s.[CatalogNodeId]
        WHERE s.[UriSegment] IS NOT NULL
    )
    SELECT i.[UriSegment], i.[LanguageCode], i.[ParentNodeId], i.[CatalogId], i.[CatalogEntryId], i.[CatalogNodeId]
    FROM [Items] i
    WHERE (SELECT COUNT(*) FROM [Items] o WHERE o.[UriSegment] = i.[UriSegment] AND o.[LanguageCode] = i.[LanguageCode]
        AND o.[ParentNodeId] = i.[ParentNodeId] AND o.[CatalogId] = i.[CatalogId]) > 1
    ORDER BY i.[CatalogId], i.[ParentNodeId], i.[UriSegment]
END
GO
