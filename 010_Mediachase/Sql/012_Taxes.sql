-- Taxes (TaxManager, OrderContext.GetTaxes) and the jurisdiction lookups of JurisdictionManager: a tax has display
-- names by language and values, each a percentage for a tax category in a jurisdiction group from a date on.

CREATE TABLE [dbo].[Tax] (
    [TaxId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [TaxType] int NOT NULL DEFAULT 0,
    [Name] nvarchar(50) NOT NULL UNIQUE,
    [SortOrder] int NOT NULL DEFAULT 0
)
GO

CREATE TABLE [dbo].[TaxLanguage] (
    [TaxLanguageId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [DisplayName] nvarchar(50) NULL,
    [LanguageCode] nvarchar(50) NOT NULL,
    [TaxId] int NOT NULL REFERENCES [Tax]([TaxId]) ON DELETE CASCADE
)
GO

CREATE TABLE [dbo].[TaxValue] (
    [TaxValueId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Percentage] float NOT NULL,
    [TaxId] int NOT NULL REFERENCES [Tax]([TaxId]) ON DELETE CASCADE,
    [TaxCategory] nvarchar(50) NOT NULL,
    [JurisdictionGroupId] int NOT NULL REFERENCES [JurisdictionGroup]([JurisdictionGroupId]),
    [SiteId] uniqueidentifier NULL,
    [AffectiveDate] datetime NOT NULL
)
GO

CREATE PROCEDURE [dbo].[calretec_Tax_TaxId] @TaxId int
AS
BEGIN
    SELECT * FROM [dbo].[Tax] WHERE [TaxId] = @TaxId
    SELECT * FROM [dbo].[TaxLanguage] WHERE [TaxId] = @TaxId
    SELECT * FROM [dbo].[TaxValue] WHERE [TaxId] = @TaxId
END
GO

CREATE PROCEDURE [dbo].[calretec_Jurisdiction_JurisdictionId] @JurisdictionId int
AS
BEGIN
    SELECT * FROM [dbo].[Jurisdiction] WHERE [JurisdictionId] = @JurisdictionId
    SELECT g.* FROM [dbo].[JurisdictionGroup] g INNER JOIN [dbo].[JurisdictionRelation] r ON r.[JurisdictionGroupId] = g.[JurisdictionGroupId]
        WHERE r.[JurisdictionId] = @JurisdictionId
END
GO

CREATE PROCEDURE [dbo].[calretec_JurisdictionGroup_JurisdictionGroupId] @JurisdictionGroupId int
AS
BEGIN
    SELECT j.* FROM [dbo].[Jurisdiction] j INNER JOIN [dbo].[JurisdictionRelation] r ON r.[JurisdictionId] = j.[JurisdictionId]
        WHERE r.[JurisdictionGroupId] = @JurisdictionGroupId
    SELECT * FROM [dbo].[JurisdictionGroup] WHERE [JurisdictionGroupId] = @JurisdictionGroupId
END
GO

-- The taxes of the category at an address: the values in force (the latest date not in the future) of the groups
-- that hold a jurisdiction the address lies in (an empty part of a jurisdiction matches any address), for the site
-- or for all sites, with the tax's display name in the language.
CREATE PROCEDURE [dbo].[calretec_GetTaxes]
    @SiteId uniqueidentifier, @TaxCategory nvarchar(50), @LanguageCode nvarchar(50), @CountryCode nvarchar(50),
    @StateProvinceCode nvarchar(50), @ZipPostalCode nvarchar(50), @District nvarchar(50), @County nvarchar(50), @City nvarchar(50)
AS
    SELECT DISTINCT t.[TaxId], v.[Percentage], t.[Name], l.[DisplayName], t.[TaxType], t.[SortOrder]
    FROM [dbo].[TaxValue] v
        INNER JOIN [dbo].[Tax] t ON t.[TaxId] = v.[TaxId]
        INNER JOIN [dbo].[JurisdictionRelation] r ON r.[JurisdictionGroupId] = v.[JurisdictionGroupId]
        INNER JOIN [dbo].[Jurisdiction] j ON j.[JurisdictionId] = r.[JurisdictionId]
        LEFT JOIN [dbo].[TaxLanguage] l ON l.[TaxId] = t.[TaxId] AND l.[LanguageCode] = @LanguageCode
    WHERE v.[TaxCategory] = @TaxCategory
        AND (v.[SiteId] IS NULL OR @SiteId IS NULL OR v.[SiteId] = @SiteId OR @SiteId = '00000000-0000-0000-0000-000000000000')
        AND v.[AffectiveDate] = (SELECT MAX(v2.[AffectiveDate]) FROM [dbo].[TaxValue] v2
            WHERE v2.[TaxId] = v.[TaxId] AND v2.[TaxCategory] = v.[TaxCategory] AND v2.[JurisdictionGroupId] = v.[JurisdictionGroupId] AND v2.[AffectiveDate] <= GETUTCDATE())
        AND j.[CountryCode] = @CountryCode
        AND (ISNULL(j.[StateProvinceCode], '') = '' OR j.[StateProvinceCode] = @StateProvinceCode)
        AND (ISNULL(j.[ZipPostalCodeStart], '') = '' OR @ZipPostalCode >= j.[ZipPostalCodeStart])
        AND (ISNULL(j.[ZipPostalCodeEnd], '') = '' OR @ZipPostalCode <= j.[ZipPostalCodeEnd])
        AND (ISNULL(j.[District], '') = '' OR j.[District] = @District)
        AND (ISNULL(j.[County], '') = '' OR j.[County] = @County)
        AND (ISNULL(j.[City], '') = '' OR j.[City] = @City)
    ORDER BY t.[SortOrder]
GO
