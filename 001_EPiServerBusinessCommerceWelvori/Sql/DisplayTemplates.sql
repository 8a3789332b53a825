-- The display templates of the storefront: the page that renders an entry or a node, by name.
CREATE TABLE [dbo].[main_Templates] (
    [TemplateId] INT IDENTITY(1,1) NOT NULL,
    [ApplicationId] UNIQUEIDENTIFIER NOT NULL,
    [Name] NVARCHAR(50) NOT NULL,
    [Path] NVARCHAR(255) NULL,
    [TemplateType] NVARCHAR(50) NOT NULL,
    CONSTRAINT [PK_main_Templates] PRIMARY KEY ([TemplateId])
)
GO

-- The template of the id, or every template of the application when the id is 0.
CREATE PROCEDURE [dbo].[cms_TemplatesLoadById]
    @ApplicationId UNIQUEIDENTIFIER,
    @TemplateId INT
AS
BEGIN
    SELECT [TemplateId], [Name], [Path], [TemplateType]
    FROM [dbo].[main_Templates]
    WHERE [ApplicationId] = @ApplicationId AND (@TemplateId = 0 OR [TemplateId] = @TemplateId)
    ORDER BY [TemplateId]
END
GO
