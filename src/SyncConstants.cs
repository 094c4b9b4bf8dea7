/*
 * Shared names and sizes for sync: schema and scope names with templates for non-dbo company
 * schemas, the licence and audit tables, batching settings and licence columns kept out.
 */
namespace Huxley.Sync
{
    public static class SyncConstants
    {
        public const string DatabaseSchema = "Sync";
        public const string DatabaseSchemaTemplate = "S_{0}";

        public const string ScopeName = "valnevik";
        public const string ScopeNameTemplate = "valnevik_{0}";

        public const string LicenceTable = "Licence";

        /// <summary>
        /// Evaluates to 10240.
        /// </summary>
        public const int BatchSizeInKb = 10 * 1024;
        public const string CleanBatchingDirectoryKey = "syncCleanBatchingDirectory";

        public const string UserAuditTable = "UserAudit";

        public static readonly string[] NotAllowedLicenceColumns =
        {
            "CheckedInOutReadOnly"
        };
    }
}
