-- Common settings (Mediachase.Commerce.Core.Managers.CommonSettingsManager): commerce-wide name/value pairs such as
-- the default currency and language, read into SettingsDto's table CommonSettings.
CREATE TABLE [dbo].[CommonSettings] (
    [Name] nvarchar(100) NOT NULL PRIMARY KEY,
    [Value] nvarchar(1024) NULL
)
GO
INSERT INTO [dbo].[CommonSettings] ([Name], [Value]) VALUES (N'DefaultCurrency', N'USD')
GO
INSERT INTO [dbo].[CommonSettings] ([Name], [Value]) VALUES (N'DefaultLanguage', N'en-us')
GO
CREATE PROCEDURE [dbo].[ecf_CommonSettings_Load]
AS
BEGIN
    SELECT [Name], [Value] FROM [dbo].[CommonSettings]
END
GO
