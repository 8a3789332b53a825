-- Temporary storage of uploaded files (Web/SqlTempFileStorageProvider.cs): one row per posted file of an upload
-- session, whose FileStream column SqlBlobStream writes as the multipart parser reads the request body.

CREATE TABLE [dbo].[mcfu_UploadedFiles] (
    [FileId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FileUid] uniqueidentifier NOT NULL UNIQUE,
    [SessionUid] uniqueidentifier NOT NULL,
    [FileName] nvarchar(255) NOT NULL,
    [Created] datetime NOT NULL DEFAULT (GETDATE()),
    [FileStream] varbinary(max) NULL
)
GO

CREATE INDEX [IX_mcfu_UploadedFiles_SessionUid] ON [dbo].[mcfu_UploadedFiles] ([SessionUid])
GO

-- Registers a new file of the session; its uid is the result.
CREATE PROCEDURE [dbo].[mcfu_FileStreamAdd] @SessionUid uniqueidentifier, @FileName nvarchar(255)
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO [dbo].[mcfu_UploadedFiles] ([FileUid], [SessionUid], [FileName]) VALUES (NEWID(), @SessionUid, ISNULL(@FileName, ''))
    SELECT [FileUid] FROM [dbo].[mcfu_UploadedFiles] WHERE [FileId] = SCOPE_IDENTITY()
END
GO

CREATE PROCEDURE [dbo].[mcfu_FileStreamGetFileId] @FileUid uniqueidentifier
AS
    SELECT [FileId] FROM [dbo].[mcfu_UploadedFiles] WHERE [FileUid] = @FileUid
GO

-- A file is complete: its time is set anew, so that clean-up counts from the end of the upload.
CREATE PROCEDURE [dbo].[mcfu_FileStreamUpdateCreated] @FileUid uniqueidentifier
AS
    UPDATE [dbo].[mcfu_UploadedFiles] SET [Created] = GETDATE() WHERE [FileUid] = @FileUid
GO

CREATE PROCEDURE [dbo].[mcfu_FileStreamGet] @FileUid uniqueidentifier
AS
    SELECT [FileUid], [SessionUid], [FileName], [Created], DATALENGTH([FileStream]) AS [FileLength]
    FROM [dbo].[mcfu_UploadedFiles] WHERE [FileUid] = @FileUid
GO

CREATE PROCEDURE [dbo].[mcfu_FileStreamGetBySessionUid] @SessionUid uniqueidentifier
AS
    SELECT [FileUid], [SessionUid], [FileName], [Created], DATALENGTH([FileStream]) AS [FileLength]
    FROM [dbo].[mcfu_UploadedFiles] WHERE [SessionUid] = @SessionUid ORDER BY [FileId]
GO

CREATE PROCEDURE [dbo].[mcfu_FileStreamDelete] @FileUid uniqueidentifier
AS
    DELETE FROM [dbo].[mcfu_UploadedFiles] WHERE [FileUid] = @FileUid
GO

CREATE PROCEDURE [dbo].[mcfu_FileStreamDeleteBySessionUid] @SessionUid uniqueidentifier
AS
    DELETE FROM [dbo].[mcfu_UploadedFiles] WHERE [SessionUid] = @SessionUid
GO

-- Removes the files older than @Timeout seconds.
CREATE PROCEDURE [dbo].[mcfu_FileStreamCleanUp] @Timeout int
AS
    DELETE FROM [dbo].[mcfu_UploadedFiles] WHERE [Created] < DATEADD(second, -@Timeout, GETDATE())
GO
