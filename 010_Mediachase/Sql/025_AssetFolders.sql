-- The business-foundation classes of the asset folders (Mediachase.Commerce.Assets): Folder, a tree kept by
-- parent reference and dotted outline number, and FolderElement, a file (blob) in a folder. Each is the meta-model's
-- rows (class, fields, data source) and the class's table, as the meta model writes them when the class is created.

CREATE TABLE [dbo].[cls_Folder] (
    [FolderId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NOT NULL DEFAULT '',
    [Created] datetime NOT NULL DEFAULT (GETDATE()),
    [Modified] datetime NOT NULL DEFAULT (GETDATE()),
    [CreatorId] nvarchar(100) NULL,
    [ModifierId] nvarchar(100) NULL,
    [OutlineLevel] int NOT NULL DEFAULT 1,
    [OutlineNumber] nvarchar(1024) NULL,
    [HasChildren] bit NOT NULL DEFAULT 0,
    [ScopeIndex] int NULL,
    [Description] ntext NULL,
    [ParentId] int NULL REFERENCES [cls_Folder]([FolderId])
)
GO

CREATE INDEX [IX_cls_Folder_ParentId] ON [dbo].[cls_Folder] ([ParentId])
GO

CREATE TABLE [dbo].[cls_FolderElement] (
    [FolderElementId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(255) NOT NULL DEFAULT '',
    [BlobUid] uniqueidentifier NULL,
    [BlobStorageProvider] nvarchar(255) NULL,
    [ParentId] int NOT NULL REFERENCES [cls_Folder]([FolderId]) ON DELETE CASCADE
)
GO

CREATE INDEX [IX_cls_FolderElement_ParentId] ON [dbo].[cls_FolderElement] ([ParentId])
GO

INSERT INTO [dbo].[mcmd_MetaClass] ([Name], [FriendlyName], [PluralName], [TitleFieldName], [XSValidators], [XSAttributes], [XSExtensions], [Owner], [AccessLevel], [XSModules])
VALUES (N'Folder', N'Folder', N'Folders', N'Name', N'<ArrayOfValidator xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Validator TypeName="Mediachase.BusinessFoundation.Data.IntegerFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="FolderId" AllowNull="False" /></Validator><Validator TypeName="Mediachase.BusinessFoundation.Data.StringFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="Name" AllowNull="False" MaxLength="255" /></Validator><Validator TypeName="Mediachase.BusinessFoundation.Data.DateTimeFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="Created" AllowNull="False" MaxValue="12/31/9999 23:59:59" MinValue="01/01/0001 00:00:00" /></Validator><Validator TypeName="Mediachase.BusinessFoundation.Data.DateTimeFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="Modified" AllowNull="False" MaxValue="12/31/9999 23:59:59" MinValue="01/01/0001 00:00:00" /></Validator><Validator TypeName="Mediachase.BusinessFoundation.Data.StringFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="CreatorId" AllowNull="True" MaxLength="100" /></Validator><Validator TypeName="Mediachase.BusinessFoundation.Data.StringFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="ModifierId" AllowNull="True" MaxLength="100" /></Validator><Validator TypeName="Mediachase.BusinessFoundation.Data.IntegerFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="OutlineLevel" AllowNull="False" MaxValue="2147483647" MinValue="-2147483648" /></Validator><Validator TypeName="Mediachase.BusinessFoundation.Data.StringFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="OutlineNumber" AllowNull="True" MaxLength="1024" /></Validator><Validator TypeName="Mediachase.BusinessFoundation.Data.BooleanFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="HasChildren" AllowNull="False" /></Validator><Validator TypeName="Mediachase.BusinessFoundation.Data.IntegerFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="ScopeIndex" AllowNull="True" MaxValue="2147483647" MinValue="-2147483648" /></Validator><Validator TypeName="Mediachase.BusinessFoundation.Data.StringFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="Description" AllowNull="True" /></Validator><Validator TypeName="Mediachase.BusinessFoundation.Data.ReferenceFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="ParentId" AllowNull="True" /></Validator></ArrayOfValidator>', NULL, NULL, N'System', 1, NULL)
GO

INSERT INTO [dbo].[mcmd_MetaClassDataSource] ([MetaClassId], [PrimaryTable], [XSExtendedTables])
SELECT [MetaClassId], N'cls_Folder', N'<ArrayOfString xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" />' FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'Folder'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'FolderId', N'{IbnFramework.GlobalMetaInfo:PrimaryKeyId}', N'Integer', 0, 1, N'', NULL, N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_Folder</Table><InPrimaryKey>true</InPrimaryKey><Columns><string>FolderId</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'Folder'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'Name', N'Name', N'Text', 0, 0, N'''''', N'<AttributeCollection><Attr><Name>MaxLength</Name><Type>System.Int32, mscorlib</Type><Value><int>255</int></Value></Attr><Attr><Name>IsUnique</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr><Attr><Name>ShowOnTable</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr></AttributeCollection>', N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_Folder</Table><InPrimaryKey>false</InPrimaryKey><Columns><string>Name</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'Folder'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'Created', N'Created', N'DateTime', 0, 0, N'getdate()', N'<AttributeCollection><Attr><Name>MinValue</Name><Type>System.DateTime, mscorlib</Type><Value><dateTime>0001-01-01T00:00:00</dateTime></Value></Attr><Attr><Name>MaxValue</Name><Type>System.DateTime, mscorlib</Type><Value><dateTime>9999-12-31T23:59:59.9999999</dateTime></Value></Attr><Attr><Name>UseUserTimeZone</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr><Attr><Name>ShowOnTable</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr></AttributeCollection>', N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_Folder</Table><InPrimaryKey>false</InPrimaryKey><Columns><string>Created</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'Folder'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'Modified', N'Modified', N'DateTime', 0, 0, N'getdate()', N'<AttributeCollection><Attr><Name>MinValue</Name><Type>System.DateTime, mscorlib</Type><Value><dateTime>0001-01-01T00:00:00</dateTime></Value></Attr><Attr><Name>MaxValue</Name><Type>System.DateTime, mscorlib</Type><Value><dateTime>9999-12-31T23:59:59.9999999</dateTime></Value></Attr><Attr><Name>UseUserTimeZone</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr><Attr><Name>ShowOnTable</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr></AttributeCollection>', N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_Folder</Table><InPrimaryKey>false</InPrimaryKey><Columns><string>Modified</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'Folder'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'CreatorId', N'Creator Id', N'Text', 1, 0, N'', N'<AttributeCollection><Attr><Name>MaxLength</Name><Type>System.Int32, mscorlib</Type><Value><int>100</int></Value></Attr><Attr><Name>IsUnique</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr><Attr><Name>ShowOnTable</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr></AttributeCollection>', N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_Folder</Table><InPrimaryKey>false</InPrimaryKey><Columns><string>CreatorId</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'Folder'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'ModifierId', N'Modifier Id', N'Text', 1, 0, N'', N'<AttributeCollection><Attr><Name>MaxLength</Name><Type>System.Int32, mscorlib</Type><Value><int>100</int></Value></Attr><Attr><Name>IsUnique</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr><Attr><Name>ShowOnTable</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr></AttributeCollection>', N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_Folder</Table><InPrimaryKey>false</InPrimaryKey><Columns><string>ModifierId</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'Folder'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'OutlineLevel', N'Outline Level', N'Integer', 0, 0, N'1', N'<AttributeCollection><Attr><Name>ShowOnTable</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr><Attr><Name>MinValue</Name><Type>System.Int32, mscorlib</Type><Value><int>-2147483648</int></Value></Attr><Attr><Name>MaxValue</Name><Type>System.Int32, mscorlib</Type><Value><int>2147483647</int></Value></Attr></AttributeCollection>', N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_Folder</Table><InPrimaryKey>false</InPrimaryKey><Columns><string>OutlineLevel</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'Folder'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'OutlineNumber', N'Outline Number', N'Text', 1, 0, N'', N'<AttributeCollection><Attr><Name>MaxLength</Name><Type>System.Int32, mscorlib</Type><Value><int>1024</int></Value></Attr><Attr><Name>IsUnique</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr><Attr><Name>ShowOnTable</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr></AttributeCollection>', N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_Folder</Table><InPrimaryKey>false</InPrimaryKey><Columns><string>OutlineNumber</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'Folder'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'HasChildren', N'Has Children', N'CheckboxBoolean', 0, 0, N'0', N'<AttributeCollection><Attr><Name>Label</Name><Type>System.String, mscorlib</Type><Value><string>Has Children</string></Value></Attr><Attr><Name>ShowOnTable</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr></AttributeCollection>', N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_Folder</Table><InPrimaryKey>false</InPrimaryKey><Columns><string>HasChildren</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'Folder'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'ScopeIndex', N'Scope Index', N'Integer', 1, 0, N'', N'<AttributeCollection><Attr><Name>ShowOnTable</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr><Attr><Name>MinValue</Name><Type>System.Int32, mscorlib</Type><Value><int>-2147483648</int></Value></Attr><Attr><Name>MaxValue</Name><Type>System.Int32, mscorlib</Type><Value><int>2147483647</int></Value></Attr></AttributeCollection>', N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_Folder</Table><InPrimaryKey>false</InPrimaryKey><Columns><string>ScopeIndex</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'Folder'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'Description', N'Description', N'LongText', 1, 0, N'', N'<AttributeCollection><Attr><Name>LongText</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>true</boolean></Value></Attr><Attr><Name>ShowOnTable</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr></AttributeCollection>', N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_Folder</Table><InPrimaryKey>false</InPrimaryKey><Columns><string>Description</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'Folder'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'ParentId', N'Parent', N'Reference', 1, 0, N'', N'<AttributeCollection><Attr><Name>MetaClassName</Name><Type>System.String, mscorlib</Type><Value><string>Folder</string></Value></Attr></AttributeCollection>', N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_Folder</Table><InPrimaryKey>false</InPrimaryKey><Columns><string>ParentId</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'Folder'
GO

INSERT INTO [dbo].[mcmd_MetaClass] ([Name], [FriendlyName], [PluralName], [TitleFieldName], [XSValidators], [XSAttributes], [XSExtensions], [Owner], [AccessLevel], [XSModules])
VALUES (N'FolderElement', N'Folder Element', N'Folder Elements', N'Name', N'<ArrayOfValidator xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Validator TypeName="Mediachase.BusinessFoundation.Data.IntegerFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="FolderElementId" AllowNull="False" /></Validator><Validator TypeName="Mediachase.BusinessFoundation.Data.StringFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="Name" AllowNull="False" MaxLength="255" /></Validator><Validator TypeName="Mediachase.BusinessFoundation.Data.GuidFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="BlobUid" AllowNull="True" /></Validator><Validator TypeName="Mediachase.BusinessFoundation.Data.StringFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="BlobStorageProvider" AllowNull="True" MaxLength="255" /></Validator><Validator TypeName="Mediachase.BusinessFoundation.Data.ReferenceFieldValidator, Mediachase.BusinessFoundation.Data"><Params FieldName="ParentId" AllowNull="False" /></Validator></ArrayOfValidator>', NULL, NULL, N'System', 1, NULL)
GO

INSERT INTO [dbo].[mcmd_MetaClassDataSource] ([MetaClassId], [PrimaryTable], [XSExtendedTables])
SELECT [MetaClassId], N'cls_FolderElement', N'<ArrayOfString xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" />' FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'FolderElement'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'FolderElementId', N'{IbnFramework.GlobalMetaInfo:PrimaryKeyId}', N'Integer', 0, 1, N'', NULL, N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_FolderElement</Table><InPrimaryKey>true</InPrimaryKey><Columns><string>FolderElementId</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'FolderElement'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'Name', N'Name', N'Text', 0, 0, N'''''', N'<AttributeCollection><Attr><Name>MaxLength</Name><Type>System.Int32, mscorlib</Type><Value><int>255</int></Value></Attr><Attr><Name>IsUnique</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr><Attr><Name>ShowOnTable</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr></AttributeCollection>', N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_FolderElement</Table><InPrimaryKey>false</InPrimaryKey><Columns><string>Name</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'FolderElement'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'BlobUid', N'Blob Uid', N'Guid', 1, 0, N'', NULL, N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_FolderElement</Table><InPrimaryKey>false</InPrimaryKey><Columns><string>BlobUid</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'FolderElement'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'BlobStorageProvider', N'Blob Storage Provider', N'Text', 1, 0, N'', N'<AttributeCollection><Attr><Name>MaxLength</Name><Type>System.Int32, mscorlib</Type><Value><int>255</int></Value></Attr><Attr><Name>IsUnique</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr><Attr><Name>ShowOnTable</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>false</boolean></Value></Attr></AttributeCollection>', N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_FolderElement</Table><InPrimaryKey>false</InPrimaryKey><Columns><string>BlobStorageProvider</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'FolderElement'
GO

INSERT INTO [dbo].[mcmd_MetaField] ([MetaClassId], [Name], [FriendlyName], [TypeName], [Nullable], [ReadOnly], [DefaultValue], [XSAttributes], [XSDataSource], [Owner], [AccessLevel])
SELECT [MetaClassId], N'ParentId', N'Parent', N'Reference', 0, 0, N'', N'<AttributeCollection><Attr><Name>MetaClassName</Name><Type>System.String, mscorlib</Type><Value><string>Folder</string></Value></Attr><Attr><Name>CascadeDelete</Name><Type>System.Boolean, mscorlib</Type><Value><boolean>true</boolean></Value></Attr></AttributeCollection>', N'<MetaFieldDataSource xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Table>cls_FolderElement</Table><InPrimaryKey>false</InPrimaryKey><Columns><string>ParentId</string></Columns><Type>Table</Type></MetaFieldDataSource>', N'System', 1 FROM [dbo].[mcmd_MetaClass] WHERE [Name] = N'FolderElement'
GO
