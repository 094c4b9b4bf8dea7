/*
 * Mutable pair of a table name and the columns to synchronize; the parameterless constructor
 * leaves both null until they are set.
 */
using System.Collections.Generic;

namespace Huxley.Sync.Provision
{
    public sealed class TableDescription
    {
        public string Name { get; set; }

        public IEnumerable<string> Columns { get; set; }

        public TableDescription(string name, IEnumerable<string> columns)
        {
            Name = name;
            Columns = columns;
        }

        public TableDescription()
        {
        }
    }
}
