#:project ../src/Huxley.Sync.csproj
using System.Data.SqlServerCe;
using Huxley.Sync;
using Huxley.Sync.Provision;
using Stubs;

var file = args.Length > 0 ? args[0] : "example.myox";
if (!File.Exists(file))
{
    using (var connection = MyoxConnectionHelper.GetConnection(file))
    {
        connection.Open();
        new SqlCeCommand(@"CREATE TABLE Licence (CheckedInOutReadOnly); INSERT INTO Licence VALUES (0);
CREATE TABLE UserPreferences (PromptForDataBackupOnClose); INSERT INTO UserPreferences VALUES (1);
CREATE TABLE Customer (Id, Name, Version rowversion); INSERT INTO Customer VALUES (1, 'Acme', 1)", connection).ExecuteNonQuery();
    }
}

foreach (var table in new MyoxSyncSchemaProvider(file).GetTables())
{
    Console.WriteLine(table.Name + ": " + string.Join(", ", table.Columns));
}

var service = new MyoxSyncProvisionService(file);
Console.WriteLine("Provisioned: " + service.IsProvisioned());
service.Provision();
Console.WriteLine("Provisioned: " + service.IsProvisioned());
service.MarkAsCheckedInOutReadOnly();

var helper = new SyncScopeSchemaHelper(new SqlServerStandIn().ConnectionString("acme"));
Console.WriteLine($"acme: {helper.CompanyFileSchema}, {helper.SyncSchema}, {helper.SyncScope}");
