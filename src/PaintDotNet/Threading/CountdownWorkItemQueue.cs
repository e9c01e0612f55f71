/*
 * Base class for queues whose items are fixed at start and which a caller can wait on with Join.
 * Initialize sizes a CountdownEvent to the item count and announces that many items. Each
 * successful OnTryExecuteNextWorkItem signals the event once. Join lets the waiting thread run
 * items itself until the countdown ends or the queue runs dry, then waits for items still running
 * elsewhere.
 */
using System.Threading;

namespace PaintDotNet.Threading
{
    internal abstract class CountdownWorkItemQueue
        : WorkItemQueue
    {
        /// <summary>
        /// This counts items that Join ran instead of the dispatcher. Each such item leaves one
        /// announced dispatcher call that will later find the queue empty.
        /// </summary>
        private int stolenWorkItemCount;
        private CountdownEvent? countdownEvent;
        private readonly ProtectedRegion joinBlockingRegion = new("CountdownWorkItemQueue::JoinBlocking", ProtectedRegionOptions.RecursionSafeCallbacks);

        protected abstract bool OnTryExecuteNextWorkItem();

        internal CountdownWorkItemQueue(WorkItemDispatcher dispatcher, WorkItemQueuePriority priority)
            : base(dispatcher, priority)
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.countdownEvent, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Must be called exactly once, after the derived class has filled its queue. A second call
        /// throws.
        /// </summary>
        protected void Initialize()
        {
            if (this.countdownEvent is not null)
            {
                ExceptionUtil.ThrowInvalidOperationException(nameof(Initialize) + "() was already called");
            }

            int workItemCount = WorkItemCount;
            // With zero items the event starts set, so Join returns at once.
            this.countdownEvent = new CountdownEvent(workItemCount);
            NotifyWorkItemsQueued(workItemCount);
        }

        public void Join()
        {
            Join(WaitType.Default);
        }

        public void Join(WaitType waitType)
        {
            switch (waitType)
            {
                case WaitType.Default:
                case WaitType.Blocking:
                    JoinBlocking();
                    break;

                case WaitType.Pumping:
                    JoinPumping();
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(waitType, nameof(waitType));
            }
        }

        private void JoinBlocking()
        {
            using (var regionScope = this.joinBlockingRegion.UseEnterScope())
            {
                JoinWhileExecutingWorkItems();
            }
        }

        private void JoinPumping()
        {
            JoinWhileExecutingWorkItems();
        }

        private void JoinWhileExecutingWorkItems()
        {
            int numWorkItemsExecuted = 0;

            while (true)
            {
                // Check if we're done
                if (this.countdownEvent!.Wait(0))
                {
                    break;
                }

                // No more work items in the queue?
                if (!PumpWorkItemQueue())
                {
                    break;
                }

                ++numWorkItemsExecuted;
            }

            // Items taken by other threads may still be running, so this blocks until each of them
            // has signaled.
            this.countdownEvent.Wait();
        }

        private bool PumpWorkItemQueue()
        {
            // The counter is raised before the attempt, so a dispatcher call that finds the queue
            // empty because of this item can never push the counter below zero.
            int newStolenWorkItemCount = Interlocked.Increment(ref this.stolenWorkItemCount);

            if (newStolenWorkItemCount <= 0)
            {
                // Sanity check that the interlocked increment worked
                throw new InternalErrorException($"{nameof(newStolenWorkItemCount)} = {newStolenWorkItemCount}");
            }

            bool success = TryExecuteNextWorkItem();

            if (success)
            {
                return true;
            }
            else
            {
                // Undo our work item count increment, because we never ended up getting one.
                Interlocked.Decrement(ref this.stolenWorkItemCount);
                return false;
            }
        }

        protected sealed override void OnExecuteNextWorkItem()
        {
            // An empty queue here means Join already ran the item this call was announced for, and
            // the decrement settles that. Example: with three items, Join runs two, so the counter
            // goes 1, then 2. The dispatcher runs one item, then twice finds the queue empty, and
            // the counter goes 1, then 0.
            if (!TryExecuteNextWorkItem())
            {
                int newStolenWorkItemCount = Interlocked.Decrement(ref this.stolenWorkItemCount);

                if (newStolenWorkItemCount < 0)
                {
                    // Sanity check that the interlocked decrement worked
                    throw new InternalErrorException($"{nameof(TryExecuteNextWorkItem)}() returned false, and {nameof(newStolenWorkItemCount)}={newStolenWorkItemCount}");
                }
            }
        }

        private bool TryExecuteNextWorkItem()
        {
            bool success = OnTryExecuteNextWorkItem();

            if (success)
            {
                // The event is signaled only after a real item has finished. The countdown
                // therefore reaches zero exactly when every item has run.
                this.countdownEvent!.Signal();
            }

            return success;
        }
    }
}
