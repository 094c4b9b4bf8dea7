using System.Data.SqlServerCe;

namespace Huxley.Sync.Provision
{
    public static class MyoxConnectionHelper
    {
        public static SqlCeConnection GetConnection(string myoxFile)
        {
            return new SqlCeConnection("Data Source=" + myoxFile);
        }
    }
}
