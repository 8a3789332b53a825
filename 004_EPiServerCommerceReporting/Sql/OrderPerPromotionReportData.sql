-- The number of orders per promotion that the orders-per-promotion job writes (OrderPerPromotionDataAccess): for each
-- promotion sent, with its campaign, the distinct orders whose forms it was redeemed on, returns left out.
CREATE TABLE OrderPerPromotionReportData (
    PromotionGuid uniqueidentifier NOT NULL PRIMARY KEY,
    CampaignGuid uniqueidentifier NOT NULL,
    NumberOfOrders int NOT NULL
)
GO
CREATE PROCEDURE OrderPerPromotionReportData_Upsert
    @PromotionGuids [dbo].[udttPromotionGuid] READONLY,
    @CampaignGuid uniqueidentifier
AS
BEGIN
    DELETE FROM OrderPerPromotionReportData WHERE PromotionGuid IN (SELECT PromotionGuid FROM @PromotionGuids)
    INSERT INTO OrderPerPromotionReportData (PromotionGuid, CampaignGuid, NumberOfOrders)
    SELECT g.PromotionGuid, @CampaignGuid,
        (SELECT COUNT(DISTINCT f.OrderGroupId) FROM [dbo].[PromotionInformation] p
         INNER JOIN [dbo].[OrderForm] f ON f.OrderFormId = p.OrderFormId
         WHERE p.PromotionGuid = g.PromotionGuid AND p.IsRedeemed = 1 AND p.IsReturnOrderForm = 0)
    FROM @PromotionGuids g
END
GO
