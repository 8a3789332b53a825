-- Payment and shipping methods (PaymentManager, ShippingManager and their typed DataSets PaymentMethodDto and
-- ShippingMethodDto): the methods with their parameters, markets and restrictions, shipping options, countries,
-- regions and packages, and the jurisdiction-bound rate cases of a shipping method.

CREATE TABLE [dbo].[PaymentMethod] (
    [PaymentMethodId] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NOT NULL,
    [Description] nvarchar(255) NULL,
    [LanguageId] nvarchar(10) NOT NULL,
    [SystemKeyword] nvarchar(30) NOT NULL,
    [IsActive] bit NOT NULL DEFAULT 1,
    [IsDefault] bit NOT NULL DEFAULT 0,
    [ClassName] nvarchar(255) NULL,
    [PaymentImplementationClassName] nvarchar(255) NULL,
    [SupportsRecurring] bit NOT NULL DEFAULT 0,
    [Ordering] int NOT NULL DEFAULT 0,
    [Created] datetime NULL,
    [Modified] datetime NULL
)
GO

CREATE TABLE [dbo].[PaymentMethodParameter] (
    [PaymentMethodId] uniqueidentifier NOT NULL REFERENCES [PaymentMethod]([PaymentMethodId]) ON DELETE CASCADE,
    [Parameter] nvarchar(128) NOT NULL,
    [Value] nvarchar(max) NULL,
    PRIMARY KEY ([PaymentMethodId], [Parameter])
)
GO

CREATE TABLE [dbo].[MarketPaymentMethods] (
    [MarketId] nvarchar(8) NOT NULL,
    [PaymentMethodId] uniqueidentifier NOT NULL REFERENCES [PaymentMethod]([PaymentMethodId]) ON DELETE CASCADE,
    PRIMARY KEY ([MarketId], [PaymentMethodId])
)
GO

CREATE TABLE [dbo].[ShippingOption] (
    [ShippingOptionId] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NOT NULL,
    [ClassName] nvarchar(255) NULL
)
GO

CREATE TABLE [dbo].[ShippingMethod] (
    [ShippingMethodId] uniqueidentifier NOT NULL PRIMARY KEY,
    [ShippingOptionId] uniqueidentifier NOT NULL REFERENCES [ShippingOption]([ShippingOptionId]),
    [LanguageId] nvarchar(10) NOT NULL,
    [Name] nvarchar(100) NOT NULL,
    [DisplayName] nvarchar(100) NULL,
    [BasePrice] decimal(38, 9) NOT NULL DEFAULT 0,
    [Currency] nvarchar(8) NOT NULL,
    [IsActive] bit NOT NULL DEFAULT 1,
    [IsDefault] bit NOT NULL DEFAULT 0,
    [Ordering] int NOT NULL DEFAULT 0
)
GO

CREATE TABLE [dbo].[ShippingCountry] (
    [ShippingMethodId] uniqueidentifier NOT NULL REFERENCES [ShippingMethod]([ShippingMethodId]) ON DELETE CASCADE,
    [CountryId] int NOT NULL,
    PRIMARY KEY ([ShippingMethodId], [CountryId])
)
GO

CREATE TABLE [dbo].[ShippingRegion] (
    [ShippingMethodId] uniqueidentifier NOT NULL REFERENCES [ShippingMethod]([ShippingMethodId]) ON DELETE CASCADE,
    [StateProvinceId] int NOT NULL,
    PRIMARY KEY ([ShippingMethodId], [StateProvinceId])
)
GO

CREATE TABLE [dbo].[MarketShippingMethods] (
    [MarketId] nvarchar(8) NOT NULL,
    [ShippingMethodId] uniqueidentifier NOT NULL REFERENCES [ShippingMethod]([ShippingMethodId]) ON DELETE CASCADE,
    PRIMARY KEY ([MarketId], [ShippingMethodId])
)
GO

-- A payment method that is (RestrictShippingMethods) or is not offered with a shipping method.
CREATE TABLE [dbo].[ShippingPaymentRestriction] (
    [ShippingMethodId] uniqueidentifier NOT NULL REFERENCES [ShippingMethod]([ShippingMethodId]) ON DELETE CASCADE,
    [PaymentMethodId] uniqueidentifier NOT NULL REFERENCES [PaymentMethod]([PaymentMethodId]) ON DELETE CASCADE,
    [RestrictShippingMethods] bit NOT NULL DEFAULT 0,
    PRIMARY KEY ([ShippingMethodId], [PaymentMethodId])
)
GO

CREATE TABLE [dbo].[Package] (
    [PackageId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(100) NOT NULL,
    [Description] nvarchar(255) NULL,
    [Width] float NULL,
    [Height] float NULL,
    [Length] float NULL
)
GO

-- Jurisdictions (places by country, region, postal code range, district, county and city) in groups; a shipping
-- method's cases and the taxes apply to the addresses in a group.
CREATE TABLE [dbo].[Jurisdiction] (
    [JurisdictionId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [DisplayName] nvarchar(100) NOT NULL,
    [StateProvinceCode] nvarchar(50) NULL,
    [CountryCode] nvarchar(50) NOT NULL,
    [JurisdictionType] int NOT NULL DEFAULT 1,
    [ZipPostalCodeStart] nvarchar(50) NULL,
    [ZipPostalCodeEnd] nvarchar(50) NULL,
    [City] nvarchar(50) NULL,
    [District] nvarchar(50) NULL,
    [County] nvarchar(50) NULL,
    [GeoCode] nvarchar(255) NULL,
    [Code] nvarchar(50) NULL
)
GO

CREATE TABLE [dbo].[JurisdictionGroup] (
    [JurisdictionGroupId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [DisplayName] nvarchar(100) NOT NULL,
    [JurisdictionType] int NOT NULL DEFAULT 1,
    [Code] nvarchar(50) NULL
)
GO

CREATE TABLE [dbo].[JurisdictionRelation] (
    [JurisdictionId] int NOT NULL REFERENCES [Jurisdiction]([JurisdictionId]) ON DELETE CASCADE,
    [JurisdictionGroupId] int NOT NULL REFERENCES [JurisdictionGroup]([JurisdictionGroupId]) ON DELETE CASCADE,
    PRIMARY KEY ([JurisdictionId], [JurisdictionGroupId])
)
GO

-- The charge of a shipping method for orders up to a total (the weight or amount the gateway passes) in a group.
CREATE TABLE [dbo].[ShippingMethodCase] (
    [ShippingMethodCaseId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ShippingMethodId] uniqueidentifier NOT NULL REFERENCES [ShippingMethod]([ShippingMethodId]) ON DELETE CASCADE,
    [JurisdictionGroupId] int NOT NULL REFERENCES [JurisdictionGroup]([JurisdictionGroupId]),
    [Total] float NOT NULL,
    [Charge] float NOT NULL,
    [StartDate] datetime NULL,
    [EndDate] datetime NULL
)
GO

-- The payment methods of a language, of a market, or by id: the methods, then their parameters, restrictions and markets.
CREATE PROCEDURE [dbo].[calretec_PaymentMethod_Language] @LanguageId nvarchar(10), @ReturnInactive bit
AS
BEGIN
    SELECT * FROM [dbo].[PaymentMethod] WHERE [LanguageId] = @LanguageId AND ([IsActive] = 1 OR @ReturnInactive = 1) ORDER BY [Ordering], [Name]
    SELECT p.* FROM [dbo].[PaymentMethodParameter] p INNER JOIN [dbo].[PaymentMethod] m ON m.[PaymentMethodId] = p.[PaymentMethodId]
        WHERE m.[LanguageId] = @LanguageId AND (m.[IsActive] = 1 OR @ReturnInactive = 1)
    SELECT r.* FROM [dbo].[ShippingPaymentRestriction] r INNER JOIN [dbo].[PaymentMethod] m ON m.[PaymentMethodId] = r.[PaymentMethodId]
        WHERE m.[LanguageId] = @LanguageId AND (m.[IsActive] = 1 OR @ReturnInactive = 1)
    SELECT k.* FROM [dbo].[MarketPaymentMethods] k INNER JOIN [dbo].[PaymentMethod] m ON m.[PaymentMethodId] = k.[PaymentMethodId]
        WHERE m.[LanguageId] = @LanguageId AND (m.[IsActive] = 1 OR @ReturnInactive = 1)
END
GO

CREATE PROCEDURE [dbo].[calretec_PaymentMethod_Market] @MarketId nvarchar(8), @LanguageId nvarchar(10)
AS
BEGIN
    SELECT m.* FROM [dbo].[PaymentMethod] m INNER JOIN [dbo].[MarketPaymentMethods] k ON k.[PaymentMethodId] = m.[PaymentMethodId]
        WHERE k.[MarketId] = @MarketId AND m.[IsActive] = 1 AND (@LanguageId IS NULL OR m.[LanguageId] = @LanguageId) ORDER BY m.[Ordering], m.[Name]
    SELECT p.* FROM [dbo].[PaymentMethodParameter] p INNER JOIN [dbo].[PaymentMethod] m ON m.[PaymentMethodId] = p.[PaymentMethodId]
        INNER JOIN [dbo].[MarketPaymentMethods] k ON k.[PaymentMethodId] = m.[PaymentMethodId]
        WHERE k.[MarketId] = @MarketId AND m.[IsActive] = 1 AND (@LanguageId IS NULL OR m.[LanguageId] = @LanguageId)
    SELECT r.* FROM [dbo].[ShippingPaymentRestriction] r INNER JOIN [dbo].[PaymentMethod] m ON m.[PaymentMethodId] = r.[PaymentMethodId]
        INNER JOIN [dbo].[MarketPaymentMethods] k ON k.[PaymentMethodId] = m.[PaymentMethodId]
        WHERE k.[MarketId] = @MarketId AND m.[IsActive] = 1 AND (@LanguageId IS NULL OR m.[LanguageId] = @LanguageId)
    SELECT k.* FROM [dbo].[MarketPaymentMethods] k INNER JOIN [dbo].[PaymentMethod] m ON m.[PaymentMethodId] = k.[PaymentMethodId]
        WHERE k.[MarketId] = @MarketId AND m.[IsActive] = 1 AND (@LanguageId IS NULL OR m.[LanguageId] = @LanguageId)
END
GO

CREATE PROCEDURE [dbo].[calretec_PaymentMethod_PaymentMethodId] @PaymentMethodId uniqueidentifier, @ReturnInactive bit
AS
BEGIN
    SELECT * FROM [dbo].[PaymentMethod] WHERE [PaymentMethodId] = @PaymentMethodId AND ([IsActive] = 1 OR @ReturnInactive = 1)
    SELECT p.* FROM [dbo].[PaymentMethodParameter] p INNER JOIN [dbo].[PaymentMethod] m ON m.[PaymentMethodId] = p.[PaymentMethodId]
        WHERE m.[PaymentMethodId] = @PaymentMethodId AND (m.[IsActive] = 1 OR @ReturnInactive = 1)
    SELECT r.* FROM [dbo].[ShippingPaymentRestriction] r INNER JOIN [dbo].[PaymentMethod] m ON m.[PaymentMethodId] = r.[PaymentMethodId]
        WHERE m.[PaymentMethodId] = @PaymentMethodId AND (m.[IsActive] = 1 OR @ReturnInactive = 1)
    SELECT k.* FROM [dbo].[MarketPaymentMethods] k INNER JOIN [dbo].[PaymentMethod] m ON m.[PaymentMethodId] = k.[PaymentMethodId]
        WHERE m.[PaymentMethodId] = @PaymentMethodId AND (m.[IsActive] = 1 OR @ReturnInactive = 1)
END
GO

-- The shipping methods of a language, of a market, or by id: the options of the methods (every option, with or
-- without methods, when no language is given, as the option list and its delete read them), the methods, then their
-- countries, regions, payment restrictions and markets.
CREATE PROCEDURE [dbo].[calretec_ShippingMethod_Language] @LanguageId nvarchar(10), @ReturnInactive bit
AS
BEGIN
    SELECT o.* FROM [dbo].[ShippingOption] o WHERE @LanguageId IS NULL OR o.[ShippingOptionId] IN (SELECT [ShippingOptionId] FROM [dbo].[ShippingMethod]
        WHERE (@LanguageId IS NULL OR [LanguageId] = @LanguageId) AND ([IsActive] = 1 OR @ReturnInactive = 1))
    SELECT * FROM [dbo].[ShippingMethod] WHERE (@LanguageId IS NULL OR [LanguageId] = @LanguageId) AND ([IsActive] = 1 OR @ReturnInactive = 1) ORDER BY [Ordering], [Name]
    SELECT * FROM [dbo].[ShippingCountry] WHERE [ShippingMethodId] IN (SELECT [ShippingMethodId] FROM [dbo].[ShippingMethod]
        WHERE (@LanguageId IS NULL OR [LanguageId] = @LanguageId) AND ([IsActive] = 1 OR @ReturnInactive = 1))
    SELECT * FROM [dbo].[ShippingRegion] WHERE [ShippingMethodId] IN (SELECT [ShippingMethodId] FROM [dbo].[ShippingMethod]
        WHERE (@LanguageId IS NULL OR [LanguageId] = @LanguageId) AND ([IsActive] = 1 OR @ReturnInactive = 1))
    SELECT * FROM [dbo].[ShippingPaymentRestriction] WHERE [ShippingMethodId] IN (SELECT [ShippingMethodId] FROM [dbo].[ShippingMethod]
        WHERE (@LanguageId IS NULL OR [LanguageId] = @LanguageId) AND ([IsActive] = 1 OR @ReturnInactive = 1))
    SELECT * FROM [dbo].[MarketShippingMethods] WHERE [ShippingMethodId] IN (SELECT [ShippingMethodId] FROM [dbo].[ShippingMethod]
        WHERE (@LanguageId IS NULL OR [LanguageId] = @LanguageId) AND ([IsActive] = 1 OR @ReturnInactive = 1))
END
GO

CREATE PROCEDURE [dbo].[calretec_ShippingMethod_Market] @MarketId nvarchar(8), @ReturnInactive bit
AS
BEGIN
    SELECT o.* FROM [dbo].[ShippingOption] o WHERE o.[ShippingOptionId] IN (SELECT m.[ShippingOptionId] FROM [dbo].[ShippingMethod] m
        INNER JOIN [dbo].[MarketShippingMethods] k ON k.[ShippingMethodId] = m.[ShippingMethodId] WHERE k.[MarketId] = @MarketId AND (m.[IsActive] = 1 OR @ReturnInactive = 1))
    SELECT m.* FROM [dbo].[ShippingMethod] m INNER JOIN [dbo].[MarketShippingMethods] k ON k.[ShippingMethodId] = m.[ShippingMethodId]
        WHERE k.[MarketId] = @MarketId AND (m.[IsActive] = 1 OR @ReturnInactive = 1) ORDER BY m.[Ordering], m.[Name]
    SELECT * FROM [dbo].[ShippingCountry] WHERE [ShippingMethodId] IN (SELECT m.[ShippingMethodId] FROM [dbo].[ShippingMethod] m
        INNER JOIN [dbo].[MarketShippingMethods] k ON k.[ShippingMethodId] = m.[ShippingMethodId] WHERE k.[MarketId] = @MarketId AND (m.[IsActive] = 1 OR @ReturnInactive = 1))
    SELECT * FROM [dbo].[ShippingRegion] WHERE [ShippingMethodId] IN (SELECT m.[ShippingMethodId] FROM [dbo].[ShippingMethod] m
        INNER JOIN [dbo].[MarketShippingMethods] k ON k.[ShippingMethodId] = m.[ShippingMethodId] WHERE k.[MarketId] = @MarketId AND (m.[IsActive] = 1 OR @ReturnInactive = 1))
    SELECT * FROM [dbo].[ShippingPaymentRestriction] WHERE [ShippingMethodId] IN (SELECT m.[ShippingMethodId] FROM [dbo].[ShippingMethod] m
        INNER JOIN [dbo].[MarketShippingMethods] k ON k.[ShippingMethodId] = m.[ShippingMethodId] WHERE k.[MarketId] = @MarketId AND (m.[IsActive] = 1 OR @ReturnInactive = 1))
    SELECT * FROM [dbo].[MarketShippingMethods] WHERE [ShippingMethodId] IN (SELECT m.[ShippingMethodId] FROM [dbo].[ShippingMethod] m
        INNER JOIN [dbo].[MarketShippingMethods] k ON k.[ShippingMethodId] = m.[ShippingMethodId] WHERE k.[MarketId] = @MarketId AND (m.[IsActive] = 1 OR @ReturnInactive = 1))
END
GO

CREATE PROCEDURE [dbo].[calretec_ShippingMethod_ShippingMethodId] @ShippingMethodId uniqueidentifier, @ReturnInactive bit
AS
BEGIN
    SELECT o.* FROM [dbo].[ShippingOption] o INNER JOIN [dbo].[ShippingMethod] m ON m.[ShippingOptionId] = o.[ShippingOptionId]
        WHERE m.[ShippingMethodId] = @ShippingMethodId AND (m.[IsActive] = 1 OR @ReturnInactive = 1)
    SELECT * FROM [dbo].[ShippingMethod] WHERE [ShippingMethodId] = @ShippingMethodId AND ([IsActive] = 1 OR @ReturnInactive = 1)
    SELECT * FROM [dbo].[ShippingCountry] WHERE [ShippingMethodId] = @ShippingMethodId
    SELECT * FROM [dbo].[ShippingRegion] WHERE [ShippingMethodId] = @ShippingMethodId
    SELECT * FROM [dbo].[ShippingPaymentRestriction] WHERE [ShippingMethodId] = @ShippingMethodId
    SELECT * FROM [dbo].[MarketShippingMethods] WHERE [ShippingMethodId] = @ShippingMethodId
END
GO

CREATE PROCEDURE [dbo].[calretec_ShippingPackage]
AS
    SELECT * FROM [dbo].[Package] ORDER BY [Name]
GO

CREATE PROCEDURE [dbo].[calretec_ShippingPackage_PackageId] @PackageId int
AS
    SELECT * FROM [dbo].[Package] WHERE [PackageId] = @PackageId
GO

-- The cases of a shipping method whose group holds a jurisdiction the address lies in, for totals up to @Total and
-- in force now. An empty part of a jurisdiction matches any address.
CREATE PROCEDURE [dbo].[calretec_ShippingMethod_GetCases]
    @ShippingMethodId uniqueidentifier, @CountryCode nvarchar(50), @StateProvinceCode nvarchar(50), @ZipPostalCode nvarchar(50),
    @District nvarchar(50), @County nvarchar(50), @City nvarchar(50), @Total money
AS
    SELECT DISTINCT c.[ShippingMethodCaseId], c.[ShippingMethodId], c.[JurisdictionGroupId], c.[Total], c.[Charge], c.[StartDate], c.[EndDate]
    FROM [dbo].[ShippingMethodCase] c
        INNER JOIN [dbo].[JurisdictionRelation] r ON r.[JurisdictionGroupId] = c.[JurisdictionGroupId]
        INNER JOIN [dbo].[Jurisdiction] j ON j.[JurisdictionId] = r.[JurisdictionId]
    WHERE c.[ShippingMethodId] = @ShippingMethodId AND c.[Total] <= @Total
        AND (c.[StartDate] IS NULL OR c.[StartDate] <= GETUTCDATE()) AND (c.[EndDate] IS NULL OR c.[EndDate] >= GETUTCDATE())
        AND j.[CountryCode] = @CountryCode
        AND (ISNULL(j.[StateProvinceCode], '') = '' OR j.[StateProvinceCode] = @StateProvinceCode)
        AND (ISNULL(j.[ZipPostalCodeStart], '') = '' OR @ZipPostalCode >= j.[ZipPostalCodeStart])
        AND (ISNULL(j.[ZipPostalCodeEnd], '') = '' OR @ZipPostalCode <= j.[ZipPostalCodeEnd])
        AND (ISNULL(j.[District], '') = '' OR j.[District] = @District)
        AND (ISNULL(j.[County], '') = '' OR j.[County] = @County)
        AND (ISNULL(j.[City], '') = '' OR j.[City] = @City)
    ORDER BY c.[Total]
GO
