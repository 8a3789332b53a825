-- The asset library's root folder, under which the asset files are kept (the back office serves them under /Library/,
-- the image importer of part 006 adds its Images folder to it).
INSERT INTO [dbo].[cls_Folder] ([Name], [Created], [Modified], [OutlineLevel], [HasChildren]) VALUES (N'Library', GETUTCDATE(), GETUTCDATE(), 1, 0)
GO
UPDATE [dbo].[cls_Folder] SET [OutlineNumber] = CAST([FolderId] AS nvarchar(20)) WHERE [Name] = N'Library' AND [ParentId] IS NULL
GO
