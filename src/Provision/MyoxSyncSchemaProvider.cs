/*
 * Lists the synchronizable tables of a Myox file for the shared schema-provider logic in the base
 * class. The SQL CE connection is created once in the constructor and handed out through
 * Connection; it is not opened here.
 */
using System.Data;
using System.Data.SqlServerCe;

namespace Huxley.Sync.Provision
{
    public sealed class MyoxSyncSchemaProvider : BaseSchemaProvider
    {
        private readonly SqlCeConnection _connection;

        public MyoxSyncSchemaProvider(string myoxFile)
        {
            _connection = MyoxConnectionHelper.GetConnection(myoxFile);
        }

        protected override string SqlTablesInSchema
        {
            get
            {
                // Only base tables are listed; SyncInformation, Licence and LoginSession are left
                // out.
                return
                    @"SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'TABLE' AND TABLE_NAME NOT IN ('SyncInformation', 'Licence', 'LoginSession')";
            }
        }

        protected override IDbConnection Connection => _connection;

        protected override string RowType => "rowversion";
    }
}
