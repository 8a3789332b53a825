-- Applications (Mediachase.Commerce.Core.Data.AppAdmin, read into AppDto's table Application): the commerce
-- application the back office's log-in page names, by default ApplicationOptions.DefaultApplicationName.
CREATE TABLE [dbo].[Application] (
    [ApplicationId] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(200) NOT NULL,
    [IsActive] bit NOT NULL DEFAULT 1
)
GO
INSERT INTO [dbo].[Application] ([ApplicationId], [Name], [IsActive]) VALUES ('A4B6B3B0-7A2E-4C5B-9C1D-3E8F2A6D5B10', N'ECApplication', 1)
GO
