-- The content types of stored files by their extension (mcmd_MetaFileContentTypeRow), which FileInfo.ContentType reads
-- and the back office's file download page sends; the row with an empty extension is for any other file.

CREATE TABLE [dbo].[mcmd_MetaFileContentType] (
    [ContentTypeId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Extension] nvarchar(50) NOT NULL,
    [ContentTypeString] nvarchar(255) NOT NULL,
    [FriendlyName] nvarchar(255) NULL
)
GO

INSERT INTO [dbo].[mcmd_MetaFileContentType] ([Extension], [ContentTypeString], [FriendlyName]) VALUES
    ('', 'application/octet-stream', 'File'),
    ('txt', 'text/plain', 'Text'),
    ('gif', 'image/gif', 'GIF image'),
    ('jpg', 'image/jpeg', 'JPEG image'),
    ('png', 'image/png', 'PNG image')
GO
