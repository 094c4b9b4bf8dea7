// Stand-in for SQL Server Compact: a .myox file is a SQLite database; only INFORMATION_SCHEMA is added to it.
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe;

public class SqlCeConnection : SqliteConnection
{
    private const string InformationSchemaScript = @"ATTACH ':memory:' AS INFORMATION_SCHEMA;
CREATE TABLE INFORMATION_SCHEMA.TABLES AS SELECT name AS TABLE_NAME, iif(name GLOB '__sys*', 'SYSTEM TABLE', 'TABLE') AS TABLE_TYPE
FROM sqlite_master WHERE type = 'table' AND name NOT GLOB 'sqlite_*';
CREATE TABLE INFORMATION_SCHEMA.COLUMNS AS SELECT TABLE_NAME, name AS COLUMN_NAME, type AS DATA_TYPE, cid + 1 AS ORDINAL_POSITION
FROM INFORMATION_SCHEMA.TABLES, pragma_table_info(TABLE_NAME)";

    public SqlCeConnection(string connectionString)
        : base(connectionString + ";Pooling=False")
    {
    }

    public override void Open()
    {
        base.Open();
        new SqliteCommand(InformationSchemaScript, this).ExecuteNonQuery();
    }
}

public class SqlCeCommand : SqliteCommand
{
    public SqlCeCommand(string commandText, SqlCeConnection connection)
        : base(commandText, connection)
    {
    }

    public override object ExecuteScalar()
    {
        var value = base.ExecuteScalar();
        return value is long number ? (int)number : value;
    }
}
