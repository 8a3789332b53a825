-- The catalog (Mediachase.Commerce.Catalog): catalog entries as CatalogEntryDto's CatalogEntry table reads them, the
-- code/id look-ups of the identity resolvers (CatalogEntryAdmin, EntryIdentityResolver), and the queue that
-- CatalogItemChangeNotifier records changed entries in.
CREATE TABLE [dbo].[CatalogEntry] (
    [CatalogEntryId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CatalogId] int NOT NULL,
    [MetaClassId] int NOT NULL,
    [Name] nvarchar(100) NULL,
    [StartDate] datetime NOT NULL,
    [EndDate] datetime NOT NULL,
    [IsActive] bit NOT NULL DEFAULT 1,
    [ClassTypeId] varchar(50) NOT NULL,
    [Code] nvarchar(100) NOT NULL UNIQUE,
    [TemplateName] nvarchar(50) NULL,
    [ContentGuid] uniqueidentifier NOT NULL
)
GO
CREATE TYPE [dbo].[udttCatalogCodeId] AS TABLE ([ObjectId] int NULL, [Code] nvarchar(100) NULL)
GO
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_GetIdsByCodes]
    @Keys [dbo].[udttCatalogCodeId] READONLY
AS
BEGIN
    SELECT e.[CatalogEntryId], e.[Code] FROM [dbo].[CatalogEntry] e
    WHERE e.[Code] IN (SELECT [Code] FROM @Keys)
END
GO
CREATE PROCEDURE [dbo].[calretec_CatalogEntry_GetCodesByIds]
    @Keys [dbo].[udttCatalogCodeId] READONLY
AS
BEGIN
    SELECT e.[CatalogEntryId], e.[Code] FROM [dbo].[CatalogEntry] e
    WHERE e.[CatalogEntryId] IN (SELECT [ObjectId] FROM @Keys)
END
GO
-- Change tracking: each queued item of a named queue once, with the time it was queued.
CREATE TABLE [dbo].[ChangeNotificationQueue] (
    [QueueName] nvarchar(256) NOT NULL,
    [Item] nvarchar(512) NOT NULL,
    [Queued] datetime NOT NULL DEFAULT (GETDATE()),
    PRIMARY KEY ([QueueName], [Item])
)
GO
CREATE TYPE [dbo].[udttChangeNotificationItem] AS TABLE ([Item] nvarchar(512) NOT NULL)
GO
CREATE PROCEDURE [dbo].[calretec_ChangeNotification_Enqueue]
    @QueueName nvarchar(256),
    @Items [dbo].[udttChangeNotificationItem] READONLY
AS
BEGIN
    DELETE FROM [dbo].[ChangeNotificationQueue] WHERE [QueueName] = @QueueName AND [Item] IN (SELECT [Item] FROM @Items)
    INSERT INTO [dbo].[ChangeNotificationQueue] ([QueueName], [Item]) SELECT DISTINCT @QueueName, [Item] FROM @Items
END
GO
