using System.Collections.Generic;
using System.Data.SqlServerCe;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.SqlServerCe;

namespace Huxley.Sync.Provision
{
    public sealed class MyoxProvisioner : IProvisioner
    {
        private readonly SqlCeConnection _connection;

        public MyoxProvisioner(string myoxFile)
        {
            _connection = MyoxConnectionHelper.GetConnection(myoxFile);
        }

        public bool ScopeExists(string scope)
        {
            return new SqlCeSyncScopeProvisioning(_connection).ScopeExists(scope);
        }

        public DbSyncTableDescription GetTableDescription(string tableName, IEnumerable<string> columns)
        {
            return SqlCeSyncDescriptionBuilder.GetDescriptionForTable(tableName, columns, _connection);
        }

        public void Apply(DbSyncScopeDescription description)
        {
            new SqlCeSyncScopeProvisioning(_connection, description).Apply();
        }

        public void Deprovision(string scope)
        {
            new SqlCeSyncScopeDeprovisioning(_connection).DeprovisionScope(scope);
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }
}
