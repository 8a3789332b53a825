-- The meta fields of a namespace (Mediachase.MetaDataPlus.Configurator.MetaField.GetList), with those of its
-- sub-namespaces when @Deep is set; read by the back office's meta-field lists.
CREATE PROCEDURE [dbo].[mdpsp_sys_LoadMetaFieldByNamespace] @Namespace nvarchar(1024), @Deep bit
AS
    SELECT [MetaFieldId], [Namespace], [Name], [FriendlyName], [Description], [DataTypeId], [Length], [AllowNulls], [SaveHistory], [MultiLanguageValue],
        [AllowSearch], [IsEncrypted], CAST(CASE WHEN [SystemMetaClassId] <> 0 THEN 1 ELSE 0 END AS bit) AS [IsSystem], [Tag]
    FROM [dbo].[MetaField]
    WHERE [Namespace] = @Namespace OR (@Deep = 1 AND [Namespace] LIKE @Namespace + N'.%')
    ORDER BY [MetaFieldId]
GO
