-- File storage of the business-foundation data layer: temporary uploads (mcmd_TmpMetaFile) that FileUtil moves into
-- stored files (mcmd_MetaFile), whose Body columns SqlBlobStream reads and writes; the mc_* procedures that
-- DataHelper (mc_<table>Select/Insert/Update/Delete) and FileUtil call on them.

CREATE TABLE [dbo].[mcmd_TmpMetaFile] (
    [TmpFileId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Created] datetime NOT NULL DEFAULT (GETDATE()),
    [FileUID] uniqueidentifier NOT NULL UNIQUE,
    [FileName] nvarchar(255) NOT NULL,
    [Body] varbinary(max) NULL
)
GO

CREATE TABLE [dbo].[mcmd_MetaFile] (
    [FileId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FileUID] uniqueidentifier NOT NULL UNIQUE,
    [FileName] nvarchar(255) NOT NULL,
    [Length] int NOT NULL DEFAULT 0,
    [Body] varbinary(max) NULL
)
GO

CREATE PROCEDURE [dbo].[mc_mcmd_TmpMetaFileInsert] @TmpFileId int OUTPUT, @FileUID uniqueidentifier, @FileName nvarchar(255)
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcmd_TmpMetaFile] ([FileUID], [FileName]) VALUES (@FileUID, @FileName)
    SET @TmpFileId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_mcmd_TmpMetaFileSelect] @TmpFileId int
AS
    SELECT [TmpFileId], [Created], [FileUID], [FileName] FROM [dbo].[mcmd_TmpMetaFile] WHERE [TmpFileId] = @TmpFileId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_TmpMetaFileDelete] @TmpFileId int
AS
    DELETE FROM [dbo].[mcmd_TmpMetaFile] WHERE [TmpFileId] = @TmpFileId
GO

-- Removes the temporary files made before @ExpiredDate.
CREATE PROCEDURE [dbo].[mc_mcmd_TmpMetaFileCleanUp] @ExpiredDate datetime
AS
    DELETE FROM [dbo].[mcmd_TmpMetaFile] WHERE [Created] < @ExpiredDate
GO

-- Moves a temporary file, body and all, into the stored files under the same UID.
CREATE PROCEDURE [dbo].[mc_mcmd_TmpMetaFileMove] @FileUid uniqueidentifier
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcmd_MetaFile] ([FileUID], [FileName], [Length], [Body])
    SELECT [FileUID], [FileName], ISNULL(DATALENGTH([Body]), 0), [Body] FROM [dbo].[mcmd_TmpMetaFile] WHERE [FileUID] = @FileUid
    DELETE FROM [dbo].[mcmd_TmpMetaFile] WHERE [FileUID] = @FileUid
END
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFileInsert] @FileId int OUTPUT, @FileUID uniqueidentifier, @FileName nvarchar(255), @Length int
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcmd_MetaFile] ([FileUID], [FileName], [Length]) VALUES (@FileUID, @FileName, @Length)
    SET @FileId = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFileUpdate] @FileId int, @FileUID uniqueidentifier, @FileName nvarchar(255), @Length int
AS
    UPDATE [dbo].[mcmd_MetaFile] SET [FileUID] = @FileUID, [FileName] = @FileName, [Length] = @Length WHERE [FileId] = @FileId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFileSelect] @FileId int
AS
    SELECT [FileId], [FileUID], [FileName], [Length] FROM [dbo].[mcmd_MetaFile] WHERE [FileId] = @FileId
GO

CREATE PROCEDURE [dbo].[mc_mcmd_MetaFileDelete] @FileId int
AS
    DELETE FROM [dbo].[mcmd_MetaFile] WHERE [FileId] = @FileId
GO
