using System.Threading;

namespace SamonLib
{
    /// <summary>
    /// A hybrid lock: an uncontended Enter costs one Interlocked increment; a contended one waits on
    /// a kernel event that Leave signals.
    /// </summary>
    public class SimpleHybirdLock
    {
        private int _waiters;
        private readonly AutoResetEvent _waiterLock = new AutoResetEvent(false);

        public void Enter()
        {
            if (Interlocked.Increment(ref _waiters) == 1)
                return;
            _waiterLock.WaitOne();
        }

        public void Leave()
        {
            if (Interlocked.Decrement(ref _waiters) == 0)
                return;
            _waiterLock.Set();
        }
    }
}
