/*
 * Contract for checking, describing, applying and removing Sync Framework scopes on one store;
 * implementers are disposable, so callers should dispose them after use.
 */
using System;
using System.Collections.Generic;
using Microsoft.Synchronization.Data;

namespace Huxley.Sync.Provision
{
    public interface IProvisioner : IDisposable
    {
        bool ScopeExists(string scope);
        DbSyncTableDescription GetTableDescription(string tableName, IEnumerable<string> columns);
        void Apply(DbSyncScopeDescription description);
        void Deprovision(string scope);
    }
}
