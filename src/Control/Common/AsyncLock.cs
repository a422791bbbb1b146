/*
 * Provides a mutual-exclusion lock built on a first-in, first-out semaphore. AsyncLock owns an
 * AsyncSemaphore with one permit. LockAsync blocks the calling thread until that permit is
 * obtained and returns a Releaser whose Dispose gives the permit back. Holding the Releaser in a
 * using block returns the permit even when the guarded code throws. On release, the semaphore
 * hands the permit straight to the oldest waiter, or adds it back to its counter when nobody is
 * waiting.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvitia.MyCloudBoard.Device.Desktop.Common;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Common
{
    /**
     * AsyncLock
     */
    public class AsyncLock
    {
        /**
        * コンストラクタ
        * @return なし
        * @since 2014.06.17
        */
        public AsyncLock()
        {
            _Semaphore = new AsyncSemaphore(1);
        }

        /**
        * ロック取得
        * @return ロック解放用のReleaser
        * @since 2014.06.17
        */
        public Releaser LockAsync()
        {
            // Releaserはロックを取得したスレッドで作成する（スレッド初期化のため）
            _Semaphore.WaitAsync().Wait();
            // Wait() blocks the current thread rather than awaiting. The lock is not reentrant:
            // calling LockAsync again on the same thread before disposing the Releaser blocks that
            // thread indefinitely.
            return new Releaser(this);
        }
        /**
        * セマフォ取得
        * @return セマフォ
        * @since 2014.06.17
        */
        public AsyncSemaphore GetSemaphore()
        {
            return _Semaphore;
        }

        private readonly AsyncSemaphore _Semaphore;
    }

    /**
     * Releaser
     */
    public struct Releaser : IDisposable
    {
        /**
        * コンストラクタ
        * @param toRelase
        * @return なし
        * @since 2014.06.17
        */
        public Releaser(AsyncLock toRelase)
        {
            _ToRelease = toRelase;
            Device.Desktop.Common.Utility.InitThread(); // ステートメント コンテキストを初期化する。
        }
        /**
        * Dispose
        *
        * @return なし
        * @since 2014.06.17
        */
        public void Dispose()
        {
            // Each Dispose call releases one permit, so a Releaser must be disposed exactly once.
            // A default-constructed Releaser has a null owner and releases nothing.
            if (_ToRelease != null) _ToRelease.GetSemaphore().Release();
        }

        private readonly AsyncLock _ToRelease;
    }

    /**
     * AsyncSemaphore
     */
    public class AsyncSemaphore
    {
        /**
        * コンストラクタ
        * @param initialCount
        * @return なし
        * @since 2014.06.17
        */
        public AsyncSemaphore(int initialCount)
        {
            // A count of 0 is allowed and makes the first WaitAsync wait until Release is called.
            if (initialCount < 0) throw new ArgumentOutOfRangeException();
            _CurrentCount = initialCount;
        }
        /**
        * WaitAsync
        *
        * @return 待機タスク
        * @since 2014.06.17
        */
        public Task WaitAsync()
        {
            // _Waiters doubles as the monitor that guards _CurrentCount, so checking the count and
            // queueing happen atomically. With a free permit, the count drops and the shared
            // completed task is returned. Otherwise a new pending task joins the queue in arrival
            // order.
            lock (_Waiters)
            {
                if (0 < _CurrentCount)
                {
                    --_CurrentCount;
                    return _Completed;
                }
                else
                {
                    var waiter = new TaskCompletionSource<bool>();
                    _Waiters.Enqueue(waiter);
                    return waiter.Task;
                }
            }
        }
        /**
        * Release
        *
        * @return なし
        * @since 2014.06.17
        */
        public void Release()
        {
            TaskCompletionSource<bool> toRelease = null;
            lock (_Waiters)
            {
                // A waiting caller receives the permit directly, so the count is not raised in
                // that case. For example, with a count of 0 and two waiters, two Release calls
                // complete them in the order they called WaitAsync, and the count stays 0.
                if (0 < _Waiters.Count)
                    toRelease = _Waiters.Dequeue();
                else
                    ++_CurrentCount;
                if (toRelease != null)
                    toRelease.SetResult(true);
            }
        }

        private readonly Queue<TaskCompletionSource<bool>> _Waiters = new Queue<TaskCompletionSource<bool>>();
        private int _CurrentCount;

        /// <summary>
        /// A single task shared by every uncontended WaitAsync, so the fast path allocates nothing.
        /// </summary>
        private static readonly Task _Completed = Task.Factory.StartNew(() => true);
    }

}
