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
-- Tax categories of catalog entries (CatalogTaxManager, CatalogTaxDto's TaxCategory table, saved by DataHelper's own SQL).
CREATE TABLE [dbo].[TaxCategory] (
    [TaxCategoryId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(50) NOT NULL UNIQUE
)
GO
CREATE PROCEDURE [dbo].[calretec_TaxCategory_List]
AS
BEGIN
    SELECT [TaxCategoryId], [Name] FROM [dbo].[TaxCategory] ORDER BY [Name]
END
GO
CREATE PROCEDURE [dbo].[calretec_TaxCategory_GetByName]
    @Name nvarchar(50)
AS
BEGIN
    SELECT [TaxCategoryId], [Name] FROM [dbo].[TaxCategory] WHERE [Name] = @Name
END
GO
CREATE PROCEDURE [dbo].[calretec_TaxCategory_GetById]
    @TaxCategoryId int
AS
BEGIN
    SELECT [TaxCategoryId], [Name] FROM [dbo].[TaxCategory] WHERE [TaxCategoryId] = @TaxCategoryId
END
GO
-- Currencies and their exchange rates (CurrencyAdmin, CurrencyDto's Currency and CurrencyRate tables). A currency's
-- rates are those from it to other currencies.
CREATE TABLE [dbo].[Currency] (
    [CurrencyId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CurrencyCode] nchar(3) NOT NULL UNIQUE,
    [Name] nvarchar(50) NOT NULL,
    [ModifiedDate] datetime NOT NULL
)
GO
CREATE TABLE [dbo].[CurrencyRate] (
    [CurrencyRateId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FromCurrencyId] int NOT NULL REFERENCES [Currency]([CurrencyId]),
    [ToCurrencyId] int NOT NULL REFERENCES [Currency]([CurrencyId]),
    [AverageRate] float NOT NULL,
    [EndOfDayRate] float NOT NULL,
    [CurrencyRateDate] datetime NOT NULL,
    [ModifiedDate] datetime NOT NULL
)
GO
-- The rows to change, each with its operation: I(nsert), U(pdate) or D(elete); in the column order CurrencyAdmin sends.
CREATE TYPE [dbo].[udttCurrency] AS TABLE (
    [Operation] nchar(1) NOT NULL, [CurrencyId] int NULL, [CurrencyCode] nchar(3) NULL, [Name] nvarchar(50) NULL, [ModifiedDate] datetime NULL
)
GO
CREATE TYPE [dbo].[udttCurrencyRate] AS TABLE (
    [Operation] nchar(1) NOT NULL, [CurrencyRateId] int NULL, [AverageRate] float NULL, [EndOfDayRate] float NULL, [ModifiedDate] datetime NULL,
    [FromCurrencyId] int NULL, [ToCurrencyId] int NULL, [CurrencyRateDate] datetime NULL
)
GO
CREATE PROCEDURE [dbo].[calretec_Currency]
AS
BEGIN
    SELECT [CurrencyId], [CurrencyCode], [Name], [ModifiedDate] FROM [dbo].[Currency] ORDER BY [CurrencyCode]
    SELECT [CurrencyRateId], [FromCurrencyId], [ToCurrencyId], [AverageRate], [EndOfDayRate], [CurrencyRateDate], [ModifiedDate] FROM [dbo].[CurrencyRate]
END
GO
CREATE PROCEDURE [dbo].[calretec_Currency_CurrencyId]
    @CurrencyId int
AS
BEGIN
    SELECT [CurrencyId], [CurrencyCode], [Name], [ModifiedDate] FROM [dbo].[Currency] WHERE [CurrencyId] = @CurrencyId
    SELECT [CurrencyRateId], [FromCurrencyId], [ToCurrencyId], [AverageRate], [EndOfDayRate], [CurrencyRateDate], [ModifiedDate]
    FROM [dbo].[CurrencyRate] WHERE [FromCurrencyId] = @CurrencyId
END
GO
CREATE PROCEDURE [dbo].[calretec_Currency_Code]
    @CurrencyCode nchar(3)
AS
BEGIN
    SELECT [CurrencyId], [CurrencyCode], [Name], [ModifiedDate] FROM [dbo].[Currency] WHERE [CurrencyCode] = @CurrencyCode
    SELECT r.[CurrencyRateId], r.[FromCurrencyId], r.[ToCurrencyId], r.[AverageRate], r.[EndOfDayRate], r.[CurrencyRateDate], r.[ModifiedDate]
    FROM [dbo].[CurrencyRate] r INNER JOIN [dbo].[Currency] c ON c.[CurrencyId] = r.[FromCurrencyId]
    WHERE c.[CurrencyCode] = @CurrencyCode
END
GO
-- Deletes, updates and adds the currencies and rates sent; a currency code in use is refused by the unique key.
CREATE PROCEDURE [dbo].[calretec_Currency_Modify]
    @Currency [dbo].[udttCurrency] READONLY,
    @CurrencyRate [dbo].[udttCurrencyRate] READONLY
AS
BEGIN
    DELETE FROM [dbo].[CurrencyRate] WHERE [CurrencyRateId] IN (SELECT [CurrencyRateId] FROM @CurrencyRate WHERE [Operation] = 'D')
    DELETE FROM [dbo].[CurrencyRate] WHERE [FromCurrencyId] IN (SELECT [CurrencyId] FROM @Currency WHERE [Operation] = 'D')
        OR [ToCurrencyId] IN (SELECT [CurrencyId] FROM @Currency WHERE [Operation] = 'D')
    DELETE FROM [dbo].[Currency] WHERE [CurrencyId] IN (SELECT [CurrencyId] FROM @Currency WHERE [Operation] = 'D')

    UPDATE [dbo].[Currency] SET [CurrencyCode] = c.[CurrencyCode], [Name] = c.[Name], [ModifiedDate] = c.[ModifiedDate]
    FROM @Currency c WHERE c.[Operation] = 'U' AND [Currency].[CurrencyId] = c.[CurrencyId]
    INSERT INTO [dbo].[Currency] ([CurrencyCode], [Name], [ModifiedDate])
    SELECT [CurrencyCode], [Name], COALESCE([ModifiedDate], GETUTCDATE()) FROM @Currency WHERE [Operation] = 'I'

    UPDATE [dbo].[CurrencyRate] SET [AverageRate] = r.[AverageRate], [EndOfDayRate] = r.[EndOfDayRate], [ModifiedDate] = r.[ModifiedDate],
        [FromCurrencyId] = r.[FromCurrencyId], [ToCurrencyId] = r.[ToCurrencyId], [CurrencyRateDate] = r.[CurrencyRateDate]
    FROM @CurrencyRate r WHERE r.[Operation] = 'U' AND [CurrencyRate].[CurrencyRateId] = r.[CurrencyRateId]
    INSERT INTO [dbo].[CurrencyRate] ([FromCurrencyId], [ToCurrencyId], [AverageRate], [EndOfDayRate], [CurrencyRateDate], [ModifiedDate])
    SELECT [FromCurrencyId], [ToCurrencyId], [AverageRate], [EndOfDayRate], [CurrencyRateDate], COALESCE([ModifiedDate], GETUTCDATE())
    FROM @CurrencyRate WHERE [Operation] = 'I'
END
GO
