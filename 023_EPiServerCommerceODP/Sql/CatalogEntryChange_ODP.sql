-- The catalog entries changed since the data-export job last ran, recorded by CatalogItemChangeForODP and read and
-- cleared by the product delta export (CatalogEntryChangeForODPDatabase). The catalog comes from CatalogEntry.
CREATE TABLE [dbo].[CatalogEntryChange_ODP] (
    [EntryId] INT NOT NULL,
    [Modified] DATETIME2 NOT NULL
)
GO
CREATE INDEX [IX_CatalogEntryChange_ODP_Modified] ON [dbo].[CatalogEntryChange_ODP] ([Modified])
GO
CREATE TYPE [dbo].[udttCatalogEntryChange_ODP] AS TABLE (
    [EntryId] INT NOT NULL,
    [Modified] DATETIME2 NOT NULL
)
GO
CREATE PROCEDURE [dbo].[calretec_CatalogEntryChange_ODP_Insert]
    @Changes [dbo].[udttCatalogEntryChange_ODP] READONLY
AS
BEGIN
    INSERT INTO [dbo].[CatalogEntryChange_ODP] ([EntryId], [Modified])
    SELECT [EntryId], [Modified] FROM @Changes
END
GO
-- One page (@Start, @Limit) of the entries of the catalog changed between @FromDate and @ToDate, each entry once.
CREATE PROCEDURE [dbo].[calretec_CatalogEntryChange_ODP_Get]
    @FromDate DATETIME2,
    @ToDate DATETIME2,
    @CatalogId INT,
    @Start INT,
    @Limit INT
AS
BEGIN
    SELECT c.[EntryId]
    FROM (SELECT DISTINCT [EntryId] FROM [dbo].[CatalogEntryChange_ODP]
          WHERE [Modified] >= @FromDate AND [Modified] <= @ToDate) c
    INNER JOIN [dbo].[CatalogEntry] e ON e.[CatalogEntryId] = c.[EntryId]
    WHERE e.[CatalogId] = @CatalogId
    ORDER BY c.[EntryId]
    OFFSET @Start ROWS FETCH NEXT @Limit ROWS ONLY
END
GO
-- Clears the catalog's changes up to @ToDate, which the last export sent.
CREATE PROCEDURE [dbo].[calretec_CatalogEntryChange_ODP_Delete]
    @CatalogId INT,
    @ToDate DATETIME2
AS
BEGIN
    DELETE FROM [dbo].[CatalogEntryChange_ODP]
    WHERE [Modified] <= @ToDate
      AND [EntryId] IN (SELECT [CatalogEntryId] FROM [dbo].[CatalogEntry] WHERE [CatalogId] = @CatalogId)
END
GO
