-- Reports of the back office (Apps/Reporting): the procedures that its five report controls call. Each
-- groups the purchase orders placed between @startdate and @enddate (UTC) by period, the local day,
-- month or year (@interval 'Day', 'Month' or 'Year'), its creation time shifted by the current offset
-- from UTC in hours (@offset_dt). An empty @MarketId or @CurrencyCode means all markets or currencies.
CREATE PROCEDURE [dbo].[calretec_reporting_SaleReport]
    @MarketId nvarchar(8),
    @CurrencyCode nvarchar(8),
    @interval varchar(20),
    @startdate datetime,
    @enddate datetime,
    @offset_st int,
    @offset_dt int
AS
BEGIN
    SELECT SUBSTRING(CONVERT(nvarchar(30), DATEADD(hour, @offset_dt, OG.[Created]), 120), 1, CASE LOWER(@interval) WHEN 'year' THEN 4 WHEN 'month' THEN 7 ELSE 10 END) AS [Period],
        OG.[BillingCurrency] AS [CurrencyCode], COUNT(*) AS [NumberOfOrders],
        SUM(OG.[SubTotal]) AS [SubTotal], SUM(OG.[TaxTotal]) AS [TaxTotal], SUM(OG.[ShippingTotal]) AS [ShippingTotal],
        SUM(OG.[HandlingTotal]) AS [HandlingTotal], SUM(OG.[Total]) AS [Total]
    FROM [dbo].[OrderGroup] OG INNER JOIN [dbo].[OrderGroup_PurchaseOrder] PO ON PO.[ObjectId] = OG.[OrderGroupId]
    WHERE OG.[Created] BETWEEN @startdate AND @enddate
        AND (@MarketId IS NULL OR @MarketId = '' OR OG.[MarketId] = @MarketId)
        AND (@CurrencyCode IS NULL OR @CurrencyCode = '' OR OG.[BillingCurrency] = @CurrencyCode)
    GROUP BY SUBSTRING(CONVERT(nvarchar(30), DATEADD(hour, @offset_dt, OG.[Created]), 120), 1, CASE LOWER(@interval) WHEN 'year' THEN 4 WHEN 'month' THEN 7 ELSE 10 END), OG.[BillingCurrency]
    ORDER BY [Period], [CurrencyCode]
END
GO
CREATE PROCEDURE [dbo].[calretec_reporting_ProductBestSellers]
    @MarketId nvarchar(8),
    @CurrencyCode nvarchar(8),
    @interval varchar(20),
    @startdate datetime,
    @enddate datetime,
    @offset_st int,
    @offset_dt int
AS
BEGIN
    SELECT SUBSTRING(CONVERT(nvarchar(30), DATEADD(hour, @offset_dt, OG.[Created]), 120), 1, CASE LOWER(@interval) WHEN 'year' THEN 4 WHEN 'month' THEN 7 ELSE 10 END) AS [Period],
        L.[CatalogEntryId] AS [Code], MAX(L.[DisplayName]) AS [ProductName], OG.[BillingCurrency] AS [CurrencyCode],
        SUM(L.[Quantity]) AS [Quantity], SUM(L.[ExtendedPrice]) AS [Total], COUNT(DISTINCT OG.[OrderGroupId]) AS [NumberOfOrders]
    FROM [dbo].[OrderGroup] OG INNER JOIN [dbo].[OrderGroup_PurchaseOrder] PO ON PO.[ObjectId] = OG.[OrderGroupId]
        INNER JOIN [dbo].[LineItem] L ON L.[OrderGroupId] = OG.[OrderGroupId]
    WHERE OG.[Created] BETWEEN @startdate AND @enddate
        AND (@MarketId IS NULL OR @MarketId = '' OR OG.[MarketId] = @MarketId)
        AND (@CurrencyCode IS NULL OR @CurrencyCode = '' OR OG.[BillingCurrency] = @CurrencyCode)
    GROUP BY SUBSTRING(CONVERT(nvarchar(30), DATEADD(hour, @offset_dt, OG.[Created]), 120), 1, CASE LOWER(@interval) WHEN 'year' THEN 4 WHEN 'month' THEN 7 ELSE 10 END), L.[CatalogEntryId], OG.[BillingCurrency]
    ORDER BY [Period], [Quantity] DESC, [Code]
END
GO
CREATE PROCEDURE [dbo].[calretec_reporting_CustomerNumOrders]
    @interval varchar(20),
    @startdate datetime,
    @enddate datetime
AS
BEGIN
    SELECT SUBSTRING(CONVERT(nvarchar(30), OG.[Created], 120), 1, CASE LOWER(@interval) WHEN 'year' THEN 4 WHEN 'month' THEN 7 ELSE 10 END) AS [Period],
        OG.[CustomerId] AS [CustomerId], MAX(OG.[CustomerName]) AS [CustomerName], COUNT(*) AS [NumberOfOrders]
    FROM [dbo].[OrderGroup] OG INNER JOIN [dbo].[OrderGroup_PurchaseOrder] PO ON PO.[ObjectId] = OG.[OrderGroupId]
    WHERE OG.[Created] BETWEEN @startdate AND @enddate
    GROUP BY SUBSTRING(CONVERT(nvarchar(30), OG.[Created], 120), 1, CASE LOWER(@interval) WHEN 'year' THEN 4 WHEN 'month' THEN 7 ELSE 10 END), OG.[CustomerId]
    ORDER BY [Period], [NumberOfOrders] DESC, [CustomerName]
END
GO
-- New accounts are the customer contacts created in the range.
CREATE PROCEDURE [dbo].[calretec_reporting_NewAccounts]
    @interval varchar(20),
    @startdate datetime,
    @enddate datetime
AS
BEGIN
    SELECT SUBSTRING(CONVERT(nvarchar(30), C.[Created], 120), 1, CASE LOWER(@interval) WHEN 'year' THEN 4 WHEN 'month' THEN 7 ELSE 10 END) AS [Period],
        COUNT(*) AS [NewAccounts]
    FROM [dbo].[cls_Contact] C
    WHERE C.[Created] BETWEEN @startdate AND @enddate
    GROUP BY SUBSTRING(CONVERT(nvarchar(30), C.[Created], 120), 1, CASE LOWER(@interval) WHEN 'year' THEN 4 WHEN 'month' THEN 7 ELSE 10 END)
    ORDER BY [Period]
END
GO
CREATE PROCEDURE [dbo].[calretec_reporting_Shipping]
    @MarketId nvarchar(8),
    @CurrencyCode nvarchar(8),
    @interval varchar(20),
    @startdate datetime,
    @enddate datetime,
    @offset_st int,
    @offset_dt int
AS
BEGIN
    SELECT SUBSTRING(CONVERT(nvarchar(30), DATEADD(hour, @offset_dt, OG.[Created]), 120), 1, CASE LOWER(@interval) WHEN 'year' THEN 4 WHEN 'month' THEN 7 ELSE 10 END) AS [Period],
        S.[ShippingMethodName] AS [ShippingMethodName], OG.[BillingCurrency] AS [CurrencyCode], COUNT(*) AS [NumberOfShipments],
        SUM(S.[ShippingSubTotal]) AS [ShippingTotal], SUM(S.[ShippingDiscountAmount]) AS [ShippingDiscount], SUM(S.[ShippingTax]) AS [ShippingTax]
    FROM [dbo].[OrderGroup] OG INNER JOIN [dbo].[OrderGroup_PurchaseOrder] PO ON PO.[ObjectId] = OG.[OrderGroupId]
        INNER JOIN [dbo].[Shipment] S ON S.[OrderGroupId] = OG.[OrderGroupId]
    WHERE OG.[Created] BETWEEN @startdate AND @enddate
        AND (@MarketId IS NULL OR @MarketId = '' OR OG.[MarketId] = @MarketId)
        AND (@CurrencyCode IS NULL OR @CurrencyCode = '' OR OG.[BillingCurrency] = @CurrencyCode)
    GROUP BY SUBSTRING(CONVERT(nvarchar(30), DATEADD(hour, @offset_dt, OG.[Created]), 120), 1, CASE LOWER(@interval) WHEN 'year' THEN 4 WHEN 'month' THEN 7 ELSE 10 END), S.[ShippingMethodName], OG.[BillingCurrency]
    ORDER BY [Period], [ShippingMethodName]
END
GO
