-- Marketing (CampaignManager/CampaignAdmin and PromotionManager, the legacy promotion system): campaigns with the
-- markets they run in, their promotions, and the recorded uses of each promotion by order and customer.

CREATE TABLE [dbo].[Campaign] (
    [CampaignId] int NOT NULL PRIMARY KEY,
    [Name] nvarchar(50) NOT NULL
)
GO

CREATE TABLE [dbo].[CampaignMarket] (
    [CampaignId] int NOT NULL REFERENCES [Campaign]([CampaignId]) ON DELETE CASCADE,
    [MarketId] nvarchar(8) NOT NULL,
    PRIMARY KEY ([CampaignId], [MarketId])
)
GO

CREATE TABLE [dbo].[Promotion] (
    [PromotionId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(50) NOT NULL,
    [CampaignId] int NULL REFERENCES [Campaign]([CampaignId]) ON DELETE SET NULL,
    -- What the promotion engine (MarketingContext.EvaluatePromotions) reads: the status (PromotionStatus) and dates
    -- that make it active, the group it belongs to, the coupon code that must be entered for it, its offer (OfferType
    -- 1 a percentage, 2 an amount off each item) and its condition: the catalog, node and entry code an entry must
    -- have, each where given.
    [Status] nvarchar(10) NOT NULL DEFAULT 'active',
    [StartDate] datetime NULL,
    [EndDate] datetime NULL,
    [PromotionGroup] nvarchar(20) NOT NULL DEFAULT 'Entry',
    [CouponCode] nvarchar(50) NULL,
    [OfferType] int NOT NULL DEFAULT 1,
    [OfferAmount] decimal(18, 4) NOT NULL DEFAULT 0,
    [CatalogName] nvarchar(100) NULL,
    [CatalogNodeCode] nvarchar(100) NULL,
    [CatalogEntryCode] nvarchar(100) NULL
)
GO

-- The promotion's display name in each language.
CREATE TABLE [dbo].[PromotionLanguage] (
    [PromotionId] int NOT NULL REFERENCES [Promotion]([PromotionId]) ON DELETE CASCADE,
    [LanguageCode] nvarchar(50) NOT NULL,
    [DisplayName] nvarchar(50) NULL,
    PRIMARY KEY ([PromotionId], [LanguageCode])
)
GO

CREATE TABLE [dbo].[PromotionUsage] (
    [PromotionUsageId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PromotionId] int NOT NULL REFERENCES [Promotion]([PromotionId]) ON DELETE CASCADE,
    [CustomerId] uniqueidentifier NOT NULL,
    [OrderGroupId] int NOT NULL,
    [Status] int NOT NULL DEFAULT 0,
    [Version] int NOT NULL DEFAULT 0,
    [LastUpdated] datetime NULL
)
GO

CREATE PROCEDURE [dbo].[calretec_Campaign] @CampaignId int
AS
    SELECT [CampaignId], [Name] FROM [dbo].[Campaign] WHERE @CampaignId = 0 OR [CampaignId] = @CampaignId ORDER BY [CampaignId]
GO

CREATE PROCEDURE [dbo].[calretec_CampaignByMarket] @MarketId nvarchar(8)
AS
    SELECT c.[CampaignId], c.[Name] FROM [dbo].[Campaign] c INNER JOIN [dbo].[CampaignMarket] m ON m.[CampaignId] = c.[CampaignId]
    WHERE m.[MarketId] = @MarketId ORDER BY c.[CampaignId]
GO

CREATE PROCEDURE [dbo].[calretec_CampaignSave] @CampaignId int, @Name nvarchar(50)
AS
BEGIN
    IF EXISTS (SELECT 1 FROM [dbo].[Campaign] WHERE [CampaignId] = @CampaignId)
        UPDATE [dbo].[Campaign] SET [Name] = @Name WHERE [CampaignId] = @CampaignId
    ELSE
        INSERT INTO [dbo].[Campaign] ([CampaignId], [Name]) VALUES (@CampaignId, @Name)
END
GO

CREATE PROCEDURE [dbo].[calretec_CampaignDelete] @CampaignId int
AS
    DELETE FROM [dbo].[Campaign] WHERE [CampaignId] = @CampaignId
GO

CREATE PROCEDURE [dbo].[calretec_Promotion]
AS
BEGIN
    SELECT [PromotionId], [Name], [CampaignId], [Status], [StartDate], [EndDate], [PromotionGroup], [CouponCode], [OfferType],
        [OfferAmount], [CatalogName], [CatalogNodeCode], [CatalogEntryCode]
    FROM [dbo].[Promotion] ORDER BY [PromotionId]
    SELECT [PromotionId], [LanguageCode], [DisplayName] FROM [dbo].[PromotionLanguage] ORDER BY [PromotionId], [LanguageCode]
END
GO

-- The uses of each promotion: all recorded and by distinct customers.
CREATE PROCEDURE [dbo].[calretec_PromotionUsageStatistics]
AS
    SELECT [PromotionId], COUNT(*) AS [TotalUsed], COUNT(DISTINCT [CustomerId]) AS [CustomersUsed]
    FROM [dbo].[PromotionUsage] GROUP BY [PromotionId] ORDER BY [PromotionId]
GO
