/*
 * Exposes the company schema and the sync schema and scope names derived from it.
 */
namespace Huxley.Sync
{
    public interface ISyncScopeSchemaHelper
    {
        string CompanyFileSchema { get; }
        string SyncSchema { get; }
        string SyncScope { get; }
    }
}
