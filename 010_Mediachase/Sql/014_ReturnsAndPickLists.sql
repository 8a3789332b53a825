-- Return reasons (ReturnReasonsManager, saved through ReturnReasonsDto) and pick lists (PickListManager, saved through
-- PickListDto), with the count of each pick list's shipments still being packed.

CREATE TABLE [dbo].[ReturnReasonDictionary] (
    [ReturnReasonId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ReturnReasonText] nvarchar(255) NOT NULL,
    [Ordering] int NOT NULL DEFAULT 0,
    [Visible] bit NOT NULL DEFAULT 1
)
GO

CREATE TABLE [dbo].[PickList] (
    [PickListId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NULL,
    [Created] datetime NOT NULL,
    [CreatedBy] nvarchar(255) NULL,
    [WarehouseCode] nvarchar(50) NULL
)
GO

CREATE PROCEDURE [dbo].[calretec_Order_ReturnReasonsDictionary] @ReturnInactive bit
AS
    SELECT [ReturnReasonId], [ReturnReasonText], [Ordering], [Visible] FROM [dbo].[ReturnReasonDictionary]
    WHERE @ReturnInactive = 1 OR [Visible] = 1 ORDER BY [Ordering], [ReturnReasonId]
GO

CREATE PROCEDURE [dbo].[calretec_Order_ReturnReasonsDictionaryId] @ReturnReasonId int
AS
    SELECT [ReturnReasonId], [ReturnReasonText], [Ordering], [Visible] FROM [dbo].[ReturnReasonDictionary]
    WHERE [ReturnReasonId] = @ReturnReasonId
GO

CREATE PROCEDURE [dbo].[calretec_Order_ReturnReasonsDictionaryName] @ReturnReasonName nvarchar(255)
AS
    SELECT [ReturnReasonId], [ReturnReasonText], [Ordering], [Visible] FROM [dbo].[ReturnReasonDictionary]
    WHERE [ReturnReasonText] = @ReturnReasonName
GO

CREATE PROCEDURE [dbo].[calretec_PickList] @ShipmentPackingStatus nvarchar(64)
AS
    SELECT p.[PickListId], p.[Name], p.[Created], p.[CreatedBy], p.[WarehouseCode],
        (SELECT COUNT(*) FROM [dbo].[Shipment] s WHERE s.[PickListId] = p.[PickListId] AND s.[Status] = @ShipmentPackingStatus) AS [PackingShipments]
    FROM [dbo].[PickList] p ORDER BY p.[PickListId]
GO
