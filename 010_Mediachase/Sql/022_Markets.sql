-- Markets (Mediachase.Commerce.Markets.Database.MarketServiceDatabase): a market with its currencies, languages and
-- countries, read into MarketDto's tables Market, MarketCurrencies, MarketLanguages and MarketCountries in that order.
CREATE TABLE [dbo].[Market] (
    [MarketId] nvarchar(8) NOT NULL PRIMARY KEY,
    [IsEnabled] bit NOT NULL DEFAULT 1,
    [MarketName] nvarchar(50) NOT NULL,
    [MarketDescription] nvarchar(4000) NOT NULL,
    [DefaultCurrencyCode] nvarchar(8) NOT NULL,
    [DefaultLanguageCode] nvarchar(84) NOT NULL,
    [PricesIncludeTax] bit NOT NULL DEFAULT 0,
    [Created] datetime NOT NULL DEFAULT (GETDATE()),
    [Modified] datetime NOT NULL DEFAULT (GETDATE())
)
GO
CREATE TABLE [dbo].[MarketCurrencies] (
    [MarketId] nvarchar(8) NOT NULL REFERENCES [Market]([MarketId]) ON DELETE CASCADE,
    [CurrencyCode] nvarchar(8) NOT NULL,
    PRIMARY KEY ([MarketId], [CurrencyCode])
)
GO
CREATE TABLE [dbo].[MarketLanguages] (
    [MarketId] nvarchar(8) NOT NULL REFERENCES [Market]([MarketId]) ON DELETE CASCADE,
    [LanguageCode] nvarchar(84) NOT NULL,
    PRIMARY KEY ([MarketId], [LanguageCode])
)
GO
CREATE TABLE [dbo].[MarketCountries] (
    [MarketId] nvarchar(8) NOT NULL REFERENCES [Market]([MarketId]) ON DELETE CASCADE,
    [CountryCode] nvarchar(8) NOT NULL,
    PRIMARY KEY ([MarketId], [CountryCode])
)
GO
CREATE TYPE [dbo].[udttCurrencyCode] AS TABLE ([CurrencyCode] nvarchar(8) NOT NULL)
GO
CREATE TYPE [dbo].[udttLanguageCode] AS TABLE ([LanguageCode] nvarchar(84) NOT NULL)
GO
CREATE TYPE [dbo].[udttCountryCode] AS TABLE ([CountryCode] nvarchar(8) NOT NULL)
GO
CREATE PROCEDURE [dbo].[calretec_Market_GetAll]
AS
BEGIN
    SELECT [MarketId], [IsEnabled], [MarketName], [MarketDescription], [DefaultCurrencyCode], [DefaultLanguageCode], [PricesIncludeTax]
    FROM [dbo].[Market] ORDER BY [MarketId]
    SELECT [MarketId], [CurrencyCode] FROM [dbo].[MarketCurrencies]
    SELECT [MarketId], [LanguageCode] FROM [dbo].[MarketLanguages]
    SELECT [MarketId], [CountryCode] FROM [dbo].[MarketCountries]
END
GO
CREATE PROCEDURE [dbo].[calretec_Market_Get]
    @MarketId nvarchar(8)
AS
BEGIN
    SELECT [MarketId], [IsEnabled], [MarketName], [MarketDescription], [DefaultCurrencyCode], [DefaultLanguageCode], [PricesIncludeTax]
    FROM [dbo].[Market] WHERE [MarketId] = @MarketId
    SELECT [MarketId], [CurrencyCode] FROM [dbo].[MarketCurrencies] WHERE [MarketId] = @MarketId
    SELECT [MarketId], [LanguageCode] FROM [dbo].[MarketLanguages] WHERE [MarketId] = @MarketId
    SELECT [MarketId], [CountryCode] FROM [dbo].[MarketCountries] WHERE [MarketId] = @MarketId
END
GO
-- A market id that exists already is refused by the primary key.
CREATE PROCEDURE [dbo].[calretec_Market_Create]
    @MarketId nvarchar(8),
    @IsEnabled bit,
    @MarketName nvarchar(50),
    @MarketDescription nvarchar(4000),
    @DefaultCurrencyCode nvarchar(8),
    @DefaultLanguageCode nvarchar(84),
    @CurrencyCodes [dbo].[udttCurrencyCode] READONLY,
    @LanguageCodes [dbo].[udttLanguageCode] READONLY,
    @CountryCodes [dbo].[udttCountryCode] READONLY,
    @PricesIncludeTax bit
AS
BEGIN
    INSERT INTO [dbo].[Market] ([MarketId], [IsEnabled], [MarketName], [MarketDescription], [DefaultCurrencyCode], [DefaultLanguageCode], [PricesIncludeTax])
    VALUES (@MarketId, @IsEnabled, @MarketName, @MarketDescription, @DefaultCurrencyCode, @DefaultLanguageCode, @PricesIncludeTax)
    INSERT INTO [dbo].[MarketCurrencies] ([MarketId], [CurrencyCode]) SELECT DISTINCT @MarketId, [CurrencyCode] FROM @CurrencyCodes
    INSERT INTO [dbo].[MarketLanguages] ([MarketId], [LanguageCode]) SELECT DISTINCT @MarketId, [LanguageCode] FROM @LanguageCodes
    INSERT INTO [dbo].[MarketCountries] ([MarketId], [CountryCode]) SELECT DISTINCT @MarketId, [CountryCode] FROM @CountryCodes
END
GO
CREATE PROCEDURE [dbo].[calretec_Market_Update]
    @MarketId nvarchar(8),
    @IsEnabled bit,
    @MarketName nvarchar(50),
    @MarketDescription nvarchar(4000),
    @DefaultCurrencyCode nvarchar(8),
    @DefaultLanguageCode nvarchar(84),
    @CurrencyCodes [dbo].[udttCurrencyCode] READONLY,
    @LanguageCodes [dbo].[udttLanguageCode] READONLY,
    @CountryCodes [dbo].[udttCountryCode] READONLY,
    @PricesIncludeTax bit
AS
BEGIN
    UPDATE [dbo].[Market] SET [IsEnabled] = @IsEnabled, [MarketName] = @MarketName, [MarketDescription] = @MarketDescription,
        [DefaultCurrencyCode] = @DefaultCurrencyCode, [DefaultLanguageCode] = @DefaultLanguageCode,
        [PricesIncludeTax] = @PricesIncludeTax, [Modified] = GETDATE()
    WHERE [MarketId] = @MarketId
    DELETE FROM [dbo].[MarketCurrencies] WHERE [MarketId] = @MarketId
    DELETE FROM [dbo].[MarketLanguages] WHERE [MarketId] = @MarketId
    DELETE FROM [dbo].[MarketCountries] WHERE [MarketId] = @MarketId
    INSERT INTO [dbo].[MarketCurrencies] ([MarketId], [CurrencyCode]) SELECT DISTINCT @MarketId, [CurrencyCode] FROM @CurrencyCodes
    INSERT INTO [dbo].[MarketLanguages] ([MarketId], [LanguageCode]) SELECT DISTINCT @MarketId, [LanguageCode] FROM @LanguageCodes
    INSERT INTO [dbo].[MarketCountries] ([MarketId], [CountryCode]) SELECT DISTINCT @MarketId, [CountryCode] FROM @CountryCodes
END
GO
CREATE PROCEDURE [dbo].[calretec_Market_Delete]
    @MarketId nvarchar(8)
AS
BEGIN
    DELETE FROM [dbo].[MarketCurrencies] WHERE [MarketId] = @MarketId
    DELETE FROM [dbo].[MarketLanguages] WHERE [MarketId] = @MarketId
    DELETE FROM [dbo].[MarketCountries] WHERE [MarketId] = @MarketId
    DELETE FROM [dbo].[Market] WHERE [MarketId] = @MarketId
END
GO
