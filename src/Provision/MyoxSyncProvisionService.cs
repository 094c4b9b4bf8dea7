/*
 * Provisions a Myox file for client-side sync and runs direct updates against it. The constructor
 * hands the base class a provisioner and a schema provider built for the same file, and keeps the
 * file as ConnectionString, which every method here passes to MyoxConnectionHelper. Each method
 * opens its own connection, runs one statement or deprovisioning call, and disposes the connection
 * when its using block ends, so the methods share no open state and may be called in any order.
 */
using System.Data.SqlServerCe;
using Microsoft.Synchronization.Data.SqlServerCe;

namespace Huxley.Sync.Provision
{
    public sealed class MyoxSyncProvisionService : BaseProvisionService, ISyncClientProvisionService
    {
        private const string ClientSideProvisionDatabaseCheckingScript = @"select Count(table_name) from information_schema.tables where table_Name like '%_tracking'";
        private const string MarkFileAsCheckedInOutReadOnlyScript = "UPDATE Licence SET CheckedInOutReadOnly = 1";
        private const string MarkFileAsCheckedInOutReadWriteScript = "UPDATE Licence SET CheckedInOutReadOnly = 0";
        private const string SetPromptForDataBackupOnCloseUserPreferencesScript = "UPDATE UserPreferences SET PromptForDataBackupOnClose = {0}";

        public MyoxSyncProvisionService(string myoxFile)
            : base(new MyoxProvisioner(myoxFile), new MyoxSyncSchemaProvider(myoxFile))
        {
            ConnectionString = myoxFile;
        }

        /// <summary>
        /// Returns true when the count of tables whose name ends in _tracking is above zero; a file
        /// with no such table returns false.
        /// </summary>
        public bool IsProvisioned()
        {
            using (var connection = MyoxConnectionHelper.GetConnection(ConnectionString))
            {
                connection.Open();
                var command = new SqlCeCommand(ClientSideProvisionDatabaseCheckingScript, connection);
                var count = (int)command.ExecuteScalar();
                return count > 0;
            }
        }

        /// <summary>
        /// Sets CheckedInOutReadOnly to 1 on every Licence row, since the statement has no WHERE
        /// clause; the read-write variant below sets it to 0 the same way.
        /// </summary>
        public void MarkAsCheckedInOutReadOnly()
        {
            using (var connection = MyoxConnectionHelper.GetConnection(ConnectionString))
            {
                connection.Open();
                var command = new SqlCeCommand(MarkFileAsCheckedInOutReadOnlyScript, connection);
                command.ExecuteNonQuery();
            }
        }

        public void MarkAsCheckedInOutReadWrite()
        {
            using (var connection = MyoxConnectionHelper.GetConnection(ConnectionString))
            {
                connection.Open();
                var command = new SqlCeCommand(MarkFileAsCheckedInOutReadWriteScript, connection);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// DeprovisionStore removes all sync scopes and their metadata from the file, not just one
        /// scope.
        /// </summary>
        public void RemoveSyncInformation()
        {
            using (var myoxConnection = MyoxConnectionHelper.GetConnection(ConnectionString))
            {
                myoxConnection.Open();
                var syncDeprovision = new SqlCeSyncScopeDeprovisioning(myoxConnection);
                syncDeprovision.DeprovisionStore();
            }
        }

        public void SetPromptForDataBackupOnCloseUserPreferences(bool bValue)
        {
            using (var myoxConnection = MyoxConnectionHelper.GetConnection(ConnectionString))
            {
                // Writes the flag as 1 or 0, so true yields PromptForDataBackupOnClose = 1,
                // applied to every UserPreferences row.
                var scriptForPrompt = string.Format(SetPromptForDataBackupOnCloseUserPreferencesScript, bValue ? 1 : 0);
                myoxConnection.Open();

                var command = new SqlCeCommand(scriptForPrompt, myoxConnection);
                command.ExecuteNonQuery();
            }
        }
    }
}
