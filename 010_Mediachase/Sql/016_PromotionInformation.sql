-- The promotions applied to order forms (EPiServer.Commerce.Marketing.PromotionInformationRepository): each with the
-- entries and shipments it saved on, and the redemption counts read from them. A save replaces what the sent order
-- forms had; the temporary (negative) ids of the sent rows are turned into keys above the highest one stored.

CREATE TABLE [dbo].[PromotionInformation] (
    [PromotionInformationId] int NOT NULL PRIMARY KEY,
    [OrderFormId] int NOT NULL,
    [PromotionGuid] uniqueidentifier NOT NULL,
    [RewardType] nvarchar(50) NULL,
    [Name] nvarchar(4000) NULL,
    [Description] nvarchar(4000) NULL,
    [DiscountType] nvarchar(50) NULL,
    [CouponCode] nvarchar(100) NULL,
    [AdditionalInformation] nvarchar(max) NULL,
    [VisitorGroup] uniqueidentifier NULL,
    [CustomerId] uniqueidentifier NOT NULL,
    [OrderLevelSavedAmount] decimal(38, 9) NULL,
    [IsRedeemed] bit NOT NULL DEFAULT 1,
    [IsReturnOrderForm] bit NOT NULL DEFAULT 0
)
GO

CREATE TABLE [dbo].[PromotionInformationEntry] (
    [PromotionInformationId] int NOT NULL,
    [EntryCode] nvarchar(100) NOT NULL,
    [SavedAmount] decimal(38, 9) NOT NULL
)
GO

CREATE TABLE [dbo].[PromotionInformationShipment] (
    [PromotionInformationId] int NOT NULL,
    [ShippingMethodId] uniqueidentifier NULL,
    [OrderAddressName] nvarchar(64) NULL,
    [ShippingMethodName] nvarchar(128) NULL,
    [SavedAmount] decimal(38, 9) NOT NULL
)
GO

CREATE TYPE [dbo].[udttPromotionInformation] AS TABLE (
    [PromotionInformationId] int NOT NULL, [OrderFormId] int NOT NULL, [PromotionGuid] uniqueidentifier NOT NULL, [RewardType] nvarchar(50) NULL,
    [Name] nvarchar(4000) NULL, [Description] nvarchar(4000) NULL, [DiscountType] nvarchar(50) NULL, [CouponCode] nvarchar(100) NULL,
    [AdditionalInformation] nvarchar(max) NULL, [VisitorGroup] uniqueidentifier NULL, [CustomerId] uniqueidentifier NOT NULL,
    [OrderLevelSavedAmount] decimal(38, 9) NULL, [IsRedeemed] bit NOT NULL, [IsReturnOrderForm] bit NOT NULL)
GO
CREATE TYPE [dbo].[udttPromotionInformationEntry] AS TABLE ([PromotionInformationId] int NOT NULL, [EntryCode] nvarchar(100) NOT NULL, [SavedAmount] decimal(38, 9) NOT NULL)
GO
CREATE TYPE [dbo].[udttPromotionInformationShipment] AS TABLE ([PromotionInformationId] int NOT NULL, [ShippingMethodId] uniqueidentifier NULL,
    [OrderAddressName] nvarchar(64) NULL, [ShippingMethodName] nvarchar(128) NULL, [SavedAmount] decimal(38, 9) NOT NULL)
GO
CREATE TYPE [dbo].[udttPromotionGuid] AS TABLE ([PromotionGuid] uniqueidentifier NOT NULL)
GO

CREATE PROCEDURE [dbo].[PromotionInformationSave]
    @PromotionInformation [dbo].[udttPromotionInformation] READONLY,
    @PromotionInformationEntry [dbo].[udttPromotionInformationEntry] READONLY,
    @PromotionInformationShipment [dbo].[udttPromotionInformationShipment] READONLY
AS
BEGIN
    DELETE FROM [dbo].[PromotionInformationEntry] WHERE [PromotionInformationId] IN
        (SELECT [PromotionInformationId] FROM [dbo].[PromotionInformation] WHERE [OrderFormId] IN (SELECT [OrderFormId] FROM @PromotionInformation))
    DELETE FROM [dbo].[PromotionInformationShipment] WHERE [PromotionInformationId] IN
        (SELECT [PromotionInformationId] FROM [dbo].[PromotionInformation] WHERE [OrderFormId] IN (SELECT [OrderFormId] FROM @PromotionInformation))
    DELETE FROM [dbo].[PromotionInformation] WHERE [OrderFormId] IN (SELECT [OrderFormId] FROM @PromotionInformation)
    DECLARE @Base int
    SET @Base = (SELECT COALESCE(MAX([PromotionInformationId]), 0) FROM [dbo].[PromotionInformation])
    INSERT INTO [dbo].[PromotionInformation] ([PromotionInformationId], [OrderFormId], [PromotionGuid], [RewardType], [Name], [Description], [DiscountType],
        [CouponCode], [AdditionalInformation], [VisitorGroup], [CustomerId], [OrderLevelSavedAmount], [IsRedeemed], [IsReturnOrderForm])
    SELECT @Base - [PromotionInformationId], [OrderFormId], [PromotionGuid], [RewardType], [Name], [Description], [DiscountType],
        [CouponCode], [AdditionalInformation], [VisitorGroup], [CustomerId], [OrderLevelSavedAmount], [IsRedeemed], [IsReturnOrderForm]
    FROM @PromotionInformation
    INSERT INTO [dbo].[PromotionInformationEntry] ([PromotionInformationId], [EntryCode], [SavedAmount])
    SELECT @Base - [PromotionInformationId], [EntryCode], [SavedAmount] FROM @PromotionInformationEntry
    INSERT INTO [dbo].[PromotionInformationShipment] ([PromotionInformationId], [ShippingMethodId], [OrderAddressName], [ShippingMethodName], [SavedAmount])
    SELECT @Base - [PromotionInformationId], [ShippingMethodId], [OrderAddressName], [ShippingMethodName], [SavedAmount] FROM @PromotionInformationShipment
END
GO

CREATE PROCEDURE [dbo].[PromotionInformationDelete] @OrderFormId int
AS
BEGIN
    DELETE FROM [dbo].[PromotionInformationEntry] WHERE [PromotionInformationId] IN (SELECT [PromotionInformationId] FROM [dbo].[PromotionInformation] WHERE [OrderFormId] = @OrderFormId)
    DELETE FROM [dbo].[PromotionInformationShipment] WHERE [PromotionInformationId] IN (SELECT [PromotionInformationId] FROM [dbo].[PromotionInformation] WHERE [OrderFormId] = @OrderFormId)
    DELETE FROM [dbo].[PromotionInformation] WHERE [OrderFormId] = @OrderFormId
END
GO

-- Three result sets, each naming itself in its TableName column.
CREATE PROCEDURE [dbo].[PromotionInformationList] @OrderFormId int
AS
BEGIN
    SELECT 'PromotionInformation' AS [TableName], [PromotionInformationId], [OrderFormId], [PromotionGuid], [RewardType], [Name], [Description], [DiscountType],
        [CouponCode], [AdditionalInformation], [VisitorGroup], [CustomerId], [OrderLevelSavedAmount], [IsRedeemed], [IsReturnOrderForm]
    FROM [dbo].[PromotionInformation] WHERE [OrderFormId] = @OrderFormId ORDER BY [PromotionInformationId]
    SELECT 'PromotionInformationEntry' AS [TableName], e.[PromotionInformationId], e.[EntryCode], e.[SavedAmount]
    FROM [dbo].[PromotionInformationEntry] e INNER JOIN [dbo].[PromotionInformation] p ON p.[PromotionInformationId] = e.[PromotionInformationId]
    WHERE p.[OrderFormId] = @OrderFormId
    SELECT 'PromotionInformationShipment' AS [TableName], s.[PromotionInformationId], s.[ShippingMethodId], s.[OrderAddressName], s.[ShippingMethodName], s.[SavedAmount]
    FROM [dbo].[PromotionInformationShipment] s INNER JOIN [dbo].[PromotionInformation] p ON p.[PromotionInformationId] = s.[PromotionInformationId]
    WHERE p.[OrderFormId] = @OrderFormId
END
GO

-- Redemptions of the given promotions: by all customers and by the given one, leaving out returns and the given order form.
CREATE PROCEDURE [dbo].[PromotionInformationGetRedemptions]
    @PromotionGuids [dbo].[udttPromotionGuid] READONLY,
    @CustomerId uniqueidentifier = NULL,
    @ExcludeOrderFormId int = NULL
AS
    SELECT p.[PromotionGuid], COUNT(*) AS [TotalRedemptions],
        SUM(CASE WHEN p.[CustomerId] = @CustomerId THEN 1 ELSE 0 END) AS [CustomerRedemptions]
    FROM [dbo].[PromotionInformation] p
    WHERE p.[PromotionGuid] IN (SELECT [PromotionGuid] FROM @PromotionGuids) AND p.[IsRedeemed] = 1 AND p.[IsReturnOrderForm] = 0
        AND (@ExcludeOrderFormId IS NULL OR p.[OrderFormId] <> @ExcludeOrderFormId)
    GROUP BY p.[PromotionGuid]
GO

-- The orders the given promotions were redeemed on (StatisticRepository counts the distinct orders per promotion and
-- for their campaign), returns left out.
CREATE PROCEDURE [dbo].[PromotionInformationGetOrders]
    @ContentGuidList [dbo].[udttPromotionGuid] READONLY
AS
    SELECT p.[PromotionGuid], f.[OrderGroupId]
    FROM [dbo].[PromotionInformation] p
    INNER JOIN [dbo].[OrderForm] f ON f.[OrderFormId] = p.[OrderFormId]
    WHERE p.[PromotionGuid] IN (SELECT [PromotionGuid] FROM @ContentGuidList) AND p.[IsRedeemed] = 1 AND p.[IsReturnOrderForm] = 0
GO
