-- The version each embedded script zip of an auxiliary schema updater has brought the database to.
CREATE TABLE AuxiliarySchemaVersion (
    ScriptName nvarchar(256) NOT NULL PRIMARY KEY,
    Version nvarchar(32) NOT NULL
)
GO
