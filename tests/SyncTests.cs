using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.IO;
using Huxley.Sync.Provision;
using Microsoft.Data.Sqlite;
using Stubs;
using VALNEVIK.Huxley.VersionIndependent.Utilities.SQL;
using Xunit;

namespace Huxley.Sync.Tests;

public class SyncTests
{
    private const string CreateScript = @"CREATE TABLE Licence (CheckedInOutReadOnly); INSERT INTO Licence VALUES (0);
CREATE TABLE UserPreferences (PromptForDataBackupOnClose); INSERT INTO UserPreferences VALUES (0);
CREATE TABLE LoginSession (Id); CREATE TABLE __sysObjects (Id); CREATE TABLE Customer (Id, Version rowversion, Name)";
    private const string TrackedColumns = "SELECT group_concat(COLUMN_NAME) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME LIKE '%_tracking'";
    private const string Flags = "SELECT CheckedInOutReadOnly || PromptForDataBackupOnClose FROM Licence, UserPreferences";

    private readonly string _file = Path.GetTempFileName();

    public SyncTests()
    {
        Query(CreateScript);
    }

    private object Query(string sql)
    {
        using (var connection = MyoxConnectionHelper.GetConnection(_file))
        {
            connection.Open();
            return new SqlCeCommand(sql, connection).ExecuteScalar();
        }
    }

    [Fact]
    public void ProvisionTracksGetTablesOnceUntilDeprovisionOrRemoveSyncInformation()
    {
        var service = new MyoxSyncProvisionService(_file);
        Assert.False(service.IsProvisioned());

        service.Provision();
        service.Provision();
        Assert.True(service.IsProvisioned());
        var tracked = Query(TrackedColumns);
        Assert.Equal("PromptForDataBackupOnClose,Id,Name", tracked);

        service.Deprovision();
        Assert.False(service.IsProvisioned());

        service.Provision();
        Assert.Equal(tracked, Query(TrackedColumns));

        service.RemoveSyncInformation();
        Assert.Equal(5, Query("SELECT COUNT(*) FROM sqlite_master"));
    }

    [Fact]
    public void CheckInOutAndBackUpPromptSetTheirFlags()
    {
        var service = new MyoxSyncProvisionService(_file);

        service.MarkAsCheckedInOutReadOnly();
        service.SetPromptForDataBackupOnCloseUserPreferences(true);
        Assert.Equal("11", Query(Flags));
        service.MarkAsCheckedInOutReadWrite();
        service.SetPromptForDataBackupOnCloseUserPreferences(false);
        Assert.Equal("00", Query(Flags));
    }

    [Fact]
    public void SchemaHelperNamesSchemasAndScopeOfTheLogin()
    {
        var server = new SqlServerStandIn();
        var dbo = new SyncScopeSchemaHelper(server.ConnectionString("sa"));
        var acme = new SyncScopeSchemaHelper(new SqlConnection(server.ConnectionString("acme")));

        Assert.Equal("dbo Sync valnevik", string.Join(" ", dbo.CompanyFileSchema, dbo.SyncSchema, dbo.SyncScope));
        Assert.Equal("acme S_acme valnevik_acme", string.Join(" ", acme.CompanyFileSchema, acme.SyncSchema, acme.SyncScope));
    }

    [Fact]
    public void RetryDbActionGivesUpAfterTheLastAttemptAndReturnsOnSuccess()
    {
        var runs = 0;
        var retry = new RetryDbAction(3, 0);
        Assert.Throws<SqliteException>(() => retry.Execute(() => throw new SqliteException("busy", ++runs)));
        Assert.Equal(3, runs);

        retry.Execute(() => runs = runs == 3 ? throw new SqliteException("busy", ++runs) : 0);
        Assert.Equal(0, runs);
    }
}
