-- Applications (Mediachase.Commerce.Core: AppAdmin, read by AppContext.ApplicationId): this version runs one
-- application in a database, the default one named by ApplicationOptions.DefaultApplicationName, which is
-- registered here as an install would.
CREATE TABLE [dbo].[Application] (
    [ApplicationId] uniqueidentifier NOT NULL PRIMARY KEY,
    [Name] nvarchar(200) NOT NULL,
    [IsActive] bit NOT NULL DEFAULT 1
)
GO

INSERT INTO [dbo].[Application] ([ApplicationId], [Name], [IsActive]) VALUES ('6B1C3A0E-5F2D-4E8A-9C71-0D4B2F6A8E13', 'ECApplication', 1)
GO
