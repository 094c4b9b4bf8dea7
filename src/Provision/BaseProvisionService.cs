using Microsoft.Synchronization.Data;

namespace Huxley.Sync.Provision
{
    public abstract class BaseProvisionService : ISyncProvisionService
    {
        private readonly IProvisioner _provisioner;
        private readonly ISyncSchema _schema;

        protected BaseProvisionService(IProvisioner provisioner, ISyncSchema schema)
        {
            _provisioner = provisioner;
            _schema = schema;
        }

        public string ConnectionString { get; protected set; }

        public void Provision()
        {
            if (_provisioner.ScopeExists(SyncConstants.ScopeName))
            {
                return;
            }

            var description = new DbSyncScopeDescription(SyncConstants.ScopeName);
            foreach (var table in _schema.GetTables())
            {
                description.Tables.Add(_provisioner.GetTableDescription(table.Name, table.Columns));
            }

            _provisioner.Apply(description);
        }

        public void Deprovision()
        {
            _provisioner.Deprovision(SyncConstants.ScopeName);
        }
    }
}
