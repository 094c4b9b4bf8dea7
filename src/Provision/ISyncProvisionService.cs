/*
 * Provisions or deprovisions sync for the store named by ConnectionString.
 */
namespace Huxley.Sync.Provision
{
    public interface ISyncProvisionService
    {
        void Provision();
        void Deprovision();
        string ConnectionString { get; }
    }
}
