/*
 * Wraps a ReaderWriterLockSlim's read, upgradeable read and write locks as IDisposable objects, so
 * a using block takes the lock when it starts and releases it when it ends, even if the block
 * throws. Each helper enters its lock in the constructor and exits it in Dispose.
 */
using System;
using System.Threading;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Extensions
{
    public static class ReaderWriterLockSlimExtension
    {
        public static IDisposable ReadLock(this ReaderWriterLockSlim rwls)
        { return new ReadLockHelper(rwls); }

        public static IDisposable UpgradableReadLock(this ReaderWriterLockSlim rwls)
        { return new UpgradeableReadLockHelper(rwls); }

        public static IDisposable WriteLock(this ReaderWriterLockSlim rwls)
        { return new WriteLockHelper(rwls); }

        /// <summary>
        /// Handed out boxed as IDisposable, already holding the lock. Each Dispose call exits the
        /// lock once, so dispose exactly once, on the thread that entered.
        /// </summary>
        private struct ReadLockHelper : IDisposable
        {
            private readonly ReaderWriterLockSlim _rwls;

            public ReadLockHelper(ReaderWriterLockSlim rwls)
            {
                _rwls = rwls;
                _rwls.EnterReadLock();
            }

            public void Dispose()
            { _rwls.ExitReadLock(); }
        }

        private struct UpgradeableReadLockHelper : IDisposable
        {
            private readonly ReaderWriterLockSlim _rwls;

            public UpgradeableReadLockHelper(ReaderWriterLockSlim rwls)
            {
                _rwls = rwls;
                _rwls.EnterUpgradeableReadLock();
            }

            public void Dispose()
            { _rwls.ExitUpgradeableReadLock(); }
        }

        private struct WriteLockHelper : IDisposable
        {
            private readonly ReaderWriterLockSlim _rwls;

            public WriteLockHelper(ReaderWriterLockSlim rwls)
            {
                _rwls = rwls;
                _rwls.EnterWriteLock();
            }

            public void Dispose()
            { _rwls.ExitWriteLock(); }
        }
    }
}
