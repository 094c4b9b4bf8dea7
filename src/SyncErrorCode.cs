/*
 * Error codes for sync failures; Unknown is the default value, 0.
 */
namespace Huxley.Sync
{
    public enum SyncErrorCode
    {
        Unknown,
        FailedToUpdateCheckoutStatus,
        FailedToUpdateWritableFlag,
    }
}
