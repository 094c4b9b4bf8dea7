using System;
using System.Data.Common;
using System.Threading;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities.SQL
{
    public class RetryDbAction
    {
        private readonly int _attempts;
        private readonly int _delayInMilliseconds;

        public RetryDbAction(int attempts, int delayInMilliseconds)
        {
            _attempts = attempts;
            _delayInMilliseconds = delayInMilliseconds;
        }

        public void Execute(Action action)
        {
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    action();
                    return;
                }
                catch (DbException) when (attempt < _attempts)
                {
                    Thread.Sleep(_delayInMilliseconds);
                }
            }
        }
    }
}
