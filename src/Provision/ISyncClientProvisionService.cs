/*
 * Adds client-side operations: a provisioned check, the read-only check-in/out flag, removing sync
 * metadata and a backup-prompt preference.
 */
namespace Huxley.Sync.Provision
{
    public interface ISyncClientProvisionService : ISyncProvisionService
    {
        bool IsProvisioned();
        void MarkAsCheckedInOutReadOnly();
        void MarkAsCheckedInOutReadWrite();
        void RemoveSyncInformation();
        void SetPromptForDataBackupOnCloseUserPreferences(bool bValue);
    }
}
