-- The report data of purchase orders that the reporting jobs and the order event listener write
-- (ReportingDataWriter) and the CSV exports and the sales-by-day report read (ReportingDataLoader).
CREATE TABLE ReportingOrder (
    OrderGroupId int NOT NULL PRIMARY KEY,
    OrderNumber nvarchar(64) NULL,
    Currency nvarchar(8) NULL,
    CustomerId uniqueidentifier NOT NULL,
    CustomerName nvarchar(256) NULL,
    Status nvarchar(64) NULL,
    MarketId nvarchar(64) NULL,
    Site nvarchar(256) NULL,
    OrderCreated datetime NOT NULL,
    TotalQuantity decimal(38, 9) NOT NULL,
    TaxTotal decimal(38, 9) NOT NULL,
    ShippingTotal decimal(38, 9) NOT NULL,
    HandlingTotal decimal(38, 9) NOT NULL,
    TotalDiscountAmount decimal(38, 9) NOT NULL,
    SubTotal decimal(38, 9) NOT NULL,
    Total decimal(38, 9) NOT NULL
)
GO
CREATE TABLE ReportingLineItem (
    ReportingLineItemId int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    OrderGroupId int NOT NULL,
    LineItemId int NOT NULL,
    LineItemCode nvarchar(255) NULL,
    DisplayName nvarchar(255) NULL,
    PlacedPrice decimal(38, 9) NOT NULL,
    Quantity decimal(38, 9) NOT NULL,
    ExtendedPrice decimal(38, 9) NOT NULL,
    EntryDiscountAmount decimal(38, 9) NOT NULL,
    OrderDiscountAmount decimal(38, 9) NOT NULL,
    SalesTax decimal(38, 9) NOT NULL,
    OrderCreated datetime NOT NULL
)
GO
CREATE INDEX IX_ReportingLineItem_OrderGroupId ON ReportingLineItem (OrderGroupId)
GO
