/*
 * Supplies the tables, with their columns, that take part in synchronization.
 */
using System.Collections.Generic;

namespace Huxley.Sync.Provision
{
    public interface ISyncSchema
    {
        IEnumerable<TableDescription> GetTables();
    }
}
