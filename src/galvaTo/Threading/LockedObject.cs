/*
 * Supplies subclasses with one recursion-enabled ReaderWriterLockSlim and a nesting counter for
 * batched updates; subclasses override Changed and guard fields with GetLockedValue and
 * SetLockedValue.
 */
using System;
using System.Threading;

namespace galvaTo.Threading
{
    /// <summary>
    /// Base of objects guarded by one re-entrant reader/writer lock. Lock/Unlock take the lock
    /// exclusively, LockReadOnly/UnlockReadOnly shared. Change() calls Changed() unless an update
    /// begun with BeginUpdate is still open.
    /// </summary>
    public class LockedObject
    {
        /// <summary>
        /// Recursion support lets a thread holding the write lock call GetLockedValue or take the
        /// write lock again without deadlock.
        /// </summary>
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        /// <summary>
        /// Counts open BeginUpdate calls; nested batches need as many EndUpdate calls before Change
        /// reaches Changed again.
        /// </summary>
        private int _updateCount;

        public void AcquireReaderLock()
        {
            // A thread that holds the writer lock already may read.
            if (!_lock.IsWriteLockHeld)
                _lock.EnterReadLock();
        }

        public void ReleaseReaderLock()
        {
            // Exits only when this thread holds a read lock, matching AcquireReaderLock, which
            // takes none while the write lock is held.
            if (_lock.IsReadLockHeld)
                _lock.ExitReadLock();
        }

        public void AcquireWriterLock()
        {
            _lock.EnterWriteLock();
        }

        public void ReleaseWriterLock()
        {
            _lock.ExitWriteLock();
        }

        public void Lock()
        {
            AcquireWriterLock();
        }

        public void Unlock()
        {
            ReleaseWriterLock();
        }

        public void LockReadOnly()
        {
            AcquireReaderLock();
        }

        public void UnlockReadOnly()
        {
            ReleaseReaderLock();
        }

        public void BeginUpdate()
        {
            Interlocked.Increment(ref _updateCount);
        }

        public void EndUpdate()
        {
            // EndUpdate does not call Changed itself; callers call Change afterwards, as the
            // CertificateManager AsXml setter does.
            Interlocked.Decrement(ref _updateCount);
        }

        public void Change()
        {
            if (Volatile.Read(ref _updateCount) == 0)
                Changed();
        }

        protected virtual void Changed()
        {
        }

        protected T GetLockedValue<T>(ref T field)
        {
            AcquireReaderLock();
            try
            {
                return field;
            }
            finally
            {
                ReleaseReaderLock();
            }
        }

        protected void SetLockedValue<T>(ref T field, T value)
        {
            AcquireWriterLock();
            try
            {
                field = value;
            }
            finally
            {
                ReleaseWriterLock();
            }
        }
    }
}
