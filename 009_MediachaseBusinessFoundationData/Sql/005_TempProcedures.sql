-- The temporary procedures that DataHelper makes of its list, insert, update and delete scripts when the setting
-- Commerce:UseSPOptimization is on (tempsp_List_..., tempsp_Insert_..., named by DataHelper.GetTempSP...Name): the ones
-- there are, and those made before the expiration date dropped.

CREATE PROCEDURE [dbo].[mc_tempsp_List]
AS
    SELECT [name] FROM [sysobjects] WHERE [xtype] = 'P' AND [name] LIKE 'tempsp%' ORDER BY [name]
GO

CREATE PROCEDURE [dbo].[mc_tempsp_Remove] @ExpirationDate datetime
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @name nvarchar(256)
    SELECT @name = MIN([name]) FROM [sysobjects] WHERE [xtype] = 'P' AND [name] LIKE 'tempsp%' AND [crdate] < @ExpirationDate
    WHILE @name IS NOT NULL
    BEGIN
        EXEC ('DROP PROCEDURE [dbo].' + QUOTENAME(@name))
        SELECT @name = MIN([name]) FROM [sysobjects] WHERE [xtype] = 'P' AND [name] LIKE 'tempsp%' AND [crdate] < @ExpirationDate
    END
END
GO
