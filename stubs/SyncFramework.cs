// Stand-in for Sync Framework 2.1: scopes in __sysSyncScopes and a <table>_tracking table each, tracking no changes.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using Microsoft.Data.Sqlite;
using Microsoft.Synchronization.Data;

namespace Microsoft.Synchronization
{
    public class SyncIdFormatGroup
    {
    }
}

namespace Microsoft.Synchronization.Data
{
    public class DbSyncTableDescription
    {
        public string Name { get; set; }

        public IEnumerable<string> Columns { get; set; }
    }

    public class DbSyncScopeDescription
    {
        public DbSyncScopeDescription(string scopeName)
        {
            ScopeName = scopeName;
        }

        public string ScopeName { get; }

        public List<DbSyncTableDescription> Tables { get; } = new List<DbSyncTableDescription>();
    }
}

namespace Microsoft.Synchronization.Data.SqlServerCe
{
    public static class SqlCeSyncDescriptionBuilder
    {
        public static DbSyncTableDescription GetDescriptionForTable(string tableName, IEnumerable<string> columns, SqlCeConnection connection)
        {
            return new DbSyncTableDescription { Name = tableName, Columns = columns };
        }
    }

    public class SqlCeSyncScopeProvisioning
    {
        private const string CreateScopesScript = "CREATE TABLE IF NOT EXISTS __sysSyncScopes (ScopeName, TableName);";
        private const string ScopeExistsScript = "SELECT COUNT(*) FROM __sysSyncScopes WHERE ScopeName = $scope";
        private const string ApplyTableScript = "INSERT INTO __sysSyncScopes VALUES ($scope, '{0}'); CREATE TABLE [{0}_tracking] ([{1}]);";

        private readonly SqlCeConnection _connection;
        private readonly DbSyncScopeDescription _description;

        public SqlCeSyncScopeProvisioning(SqlCeConnection connection, DbSyncScopeDescription description = null)
        {
            _connection = connection;
            _description = description;
        }

        public bool ScopeExists(string scopeName)
        {
            return (long)Execute(_connection, ScopeExistsScript, scopeName) > 0;
        }

        public void Apply()
        {
            Execute(_connection, string.Concat(_description.Tables.Select(t => string.Format(ApplyTableScript, t.Name, string.Join("], [", t.Columns)))), _description.ScopeName);
        }

        internal static object Execute(SqlCeConnection connection, string sql, string scope)
        {
            var closed = connection.State == ConnectionState.Closed;
            if (closed)
            {
                connection.Open();
            }

            var command = new SqliteCommand(CreateScopesScript + sql, connection);
            command.Parameters.AddWithValue("$scope", (object)scope ?? DBNull.Value);
            var value = command.ExecuteScalar();
            if (closed)
            {
                connection.Close();
            }

            return value;
        }
    }

    public class SqlCeSyncScopeDeprovisioning
    {
        private const string DropTablesQuery = "SELECT group_concat('DROP TABLE [' || TableName || '_tracking];', '') FROM __sysSyncScopes WHERE $scope IS NULL OR ScopeName = $scope";
        private const string DeleteScopeScript = "DELETE FROM __sysSyncScopes WHERE $scope IS NULL OR ScopeName = $scope";
        private const string DropStoreScript = "DROP TABLE __sysSyncScopes";

        private readonly SqlCeConnection _connection;

        public SqlCeSyncScopeDeprovisioning(SqlCeConnection connection)
        {
            _connection = connection;
        }

        public void DeprovisionScope(string scopeName)
        {
            var drops = SqlCeSyncScopeProvisioning.Execute(_connection, DropTablesQuery, scopeName);
            SqlCeSyncScopeProvisioning.Execute(_connection, drops + DeleteScopeScript, scopeName);
        }

        public void DeprovisionStore()
        {
            DeprovisionScope(null);
            SqlCeSyncScopeProvisioning.Execute(_connection, DropStoreScript, null);
        }
    }
}
