-- Application log (Mediachase.Commerce.Core.Managers.LogManager): one row per logged operation, such as the back
-- office's log-ins and log-outs.
CREATE TABLE [dbo].[ApplicationLog] (
    [LogId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Source] nvarchar(100) NULL,
    [Operation] nvarchar(50) NULL,
    [ObjectKey] nvarchar(100) NULL,
    [ObjectType] nvarchar(50) NULL,
    [Username] nvarchar(256) NULL,
    [Succeeded] bit NOT NULL,
    [Notes] nvarchar(max) NULL,
    [Created] datetime NOT NULL
)
GO
CREATE PROCEDURE [dbo].[ecf_ApplicationLog_Insert]
    @Source nvarchar(100),
    @Operation nvarchar(50),
    @ObjectKey nvarchar(100),
    @ObjectType nvarchar(50),
    @Username nvarchar(256),
    @Succeeded bit,
    @Notes nvarchar(max),
    @Created datetime
AS
BEGIN
    INSERT INTO [dbo].[ApplicationLog] ([Source], [Operation], [ObjectKey], [ObjectType], [Username], [Succeeded], [Notes], [Created])
    VALUES (@Source, @Operation, @ObjectKey, @ObjectType, @Username, @Succeeded, @Notes, @Created)
END
GO
