-- Countries and their states or provinces (CountryManager, CountryDto): the markets' countries and the order
-- addresses' regions; a country that is not visible is listed only when inactive ones are asked for. And the
-- currencies a new store starts with (020_Catalog.sql's Currency table), which a market needs for its default.

CREATE TABLE [dbo].[Country] (
    [CountryId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(3) NOT NULL UNIQUE,
    [Name] nvarchar(100) NULL,
    [Ordering] int NOT NULL DEFAULT 0,
    [Visible] bit NOT NULL DEFAULT 1
)
GO

CREATE TABLE [dbo].[StateProvince] (
    [StateProvinceId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CountryId] int NOT NULL REFERENCES [Country]([CountryId]) ON DELETE CASCADE,
    [Name] nvarchar(100) NOT NULL,
    [Ordering] int NOT NULL DEFAULT 0,
    [Visible] bit NOT NULL DEFAULT 1
)
GO

INSERT INTO [dbo].[Country] ([Code], [Name], [Ordering]) VALUES ('USA', 'United States', 1)
INSERT INTO [dbo].[Country] ([Code], [Name], [Ordering]) VALUES ('CAN', 'Canada', 2)
INSERT INTO [dbo].[Country] ([Code], [Name], [Ordering]) VALUES ('GBR', 'United Kingdom', 3)
INSERT INTO [dbo].[Country] ([Code], [Name], [Ordering]) VALUES ('SWE', 'Sweden', 4)
INSERT INTO [dbo].[Country] ([Code], [Name], [Ordering]) VALUES ('DEU', 'Germany', 5)
GO

CREATE PROCEDURE [dbo].[calretec_Country] @ReturnInactive bit
AS
BEGIN
    SELECT * FROM [dbo].[Country] WHERE [Visible] = 1 OR @ReturnInactive = 1 ORDER BY [Ordering], [Name]
    SELECT S.* FROM [dbo].[StateProvince] S INNER JOIN [dbo].[Country] C ON C.[CountryId] = S.[CountryId]
        WHERE C.[Visible] = 1 OR @ReturnInactive = 1 ORDER BY S.[Ordering], S.[Name]
END
GO

CREATE PROCEDURE [dbo].[calretec_Country_Code] @Code nvarchar(3), @ReturnInactive bit
AS
BEGIN
    SELECT * FROM [dbo].[Country] WHERE [Code] = @Code AND ([Visible] = 1 OR @ReturnInactive = 1)
    SELECT S.* FROM [dbo].[StateProvince] S INNER JOIN [dbo].[Country] C ON C.[CountryId] = S.[CountryId]
        WHERE C.[Code] = @Code AND (C.[Visible] = 1 OR @ReturnInactive = 1) ORDER BY S.[Ordering], S.[Name]
END
GO

INSERT INTO [dbo].[Currency] ([CurrencyCode], [Name], [ModifiedDate]) VALUES ('USD', 'US Dollar', CURRENT_TIMESTAMP)
INSERT INTO [dbo].[Currency] ([CurrencyCode], [Name], [ModifiedDate]) VALUES ('EUR', 'Euro', CURRENT_TIMESTAMP)
INSERT INTO [dbo].[Currency] ([CurrencyCode], [Name], [ModifiedDate]) VALUES ('SEK', 'Swedish Krona', CURRENT_TIMESTAMP)
GO
