/*
 * Supplies the Sync Framework ID format group used for synchronization.
 */
using Microsoft.Synchronization;

namespace Huxley.Sync
{
    public interface ISyncFormatGroupGenerator
    {
        SyncIdFormatGroup GetFormatGroup();
    }
}
