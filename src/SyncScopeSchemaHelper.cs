/*
 * Finds the default database schema of a SQL Server connection's user and derives the sync schema
 * and sync scope names from it. A caller supplies either a SqlConnection, which is reused and
 * never disposed here, or a connection string plus a factory, from which a short-lived connection
 * is built and disposed on each lookup. CompanyFileSchema caches the result, and SyncSchema and
 * SyncScope both go through it.
 */
using System;
using System.Data.SqlClient;
using VALNEVIK.Huxley.VersionIndependent.Utilities.SQL;

namespace Huxley.Sync
{
    public class SyncScopeSchemaHelper : ISyncScopeSchemaHelper
    {
        private readonly SqlConnection _sqlConnection;
        private readonly string _sqlConnectionString;
        private readonly Func<string, SqlConnection> _sqlConnectionFactory;
        private string _companyFileSchema;

        public SyncScopeSchemaHelper(SqlConnection sqlConnection)
        {
            _sqlConnection = sqlConnection;
        }

        /// <summary>
        /// Defaults the factory to a plain new SqlConnection built from the string.
        /// </summary>
        public SyncScopeSchemaHelper(string sqlConnectionString)
            : this(sqlConnectionString, (cs) => new SqlConnection(cs))
        {
        }

        public SyncScopeSchemaHelper(string sqlConnectionString, Func<string, SqlConnection> sqlConnectionFactory)
        {
            _sqlConnectionString = sqlConnectionString;
            _sqlConnectionFactory = sqlConnectionFactory;
        }

        private static string GetCompanyFileSchema(SqlConnection connection)
        {
            // Both the open and the query are inside the action passed to RetryDbAction.
            var retryDbAction = new RetryDbAction(3, 5000);
            string schemaName = null;
            retryDbAction.Execute(() =>
            {
                if (connection.State != System.Data.ConnectionState.Open)
                {
                    connection.Open();
                }

                using (var command = connection.CreateCommand())
                {
                    // SCHEMA_NAME() with no argument returns the caller's default schema.
                    command.CommandText = "SELECT SCHEMA_NAME()";

                    schemaName = (string)command.ExecuteScalar();
                }
            });

            return schemaName;
        }

        private string GetCompanyFileSchema(string connectionString)
        {
            using (var connection = _sqlConnectionFactory.Invoke(connectionString))
            {
                return GetCompanyFileSchema(connection);
            }
        }

        public string CompanyFileSchema
        {
            get
            {
                // A null or whitespace result is not kept as cached, so the lookup runs again on
                // the next access.
                if (string.IsNullOrWhiteSpace(_companyFileSchema))
                {
                    _companyFileSchema = _sqlConnection != null ? GetCompanyFileSchema(_sqlConnection) : GetCompanyFileSchema(_sqlConnectionString);
                }

                return _companyFileSchema;
            }
        }

        public string SyncSchema
        {
            get { return FormatSyncSchema(CompanyFileSchema); }
        }

        /// <summary>
        /// dbo maps to Sync; any other schema, say sales, maps to S_sales. The comparison is
        /// case-sensitive, so DBO gives S_DBO.
        /// </summary>
        private static string FormatSyncSchema(string cfSchema)
        {
            return string.Compare(cfSchema, "dbo", StringComparison.InvariantCulture) == 0
                ? SyncConstants.DatabaseSchema
                : string.Format(SyncConstants.DatabaseSchemaTemplate, cfSchema);
        }

        public string SyncScope
        {
            get { return FormatSyncScope(CompanyFileSchema); }
        }

        /// <summary>
        /// Same rule as FormatSyncSchema: dbo gives valnevik, and sales gives valnevik_sales.
        /// </summary>
        private static string FormatSyncScope(string cfSchema)
        {
            return string.Compare(cfSchema, "dbo", StringComparison.InvariantCulture) == 0
                ? SyncConstants.ScopeName
                : string.Format(SyncConstants.ScopeNameTemplate, cfSchema);
        }
    }
}
