using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using static PaintDotNet.Diagnostics.ValidationExtensions;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// Provides APIs for executing work on other threads.
    /// </summary>
    internal static class Work
    {
        #region QueueWorkItem

        public static void QueueWorkItem(WaitCallback waitCallback)
        {
            QueueWorkItem(WorkItemQueuePriority.Normal, waitCallback, null);
        }

        public static void QueueWorkItem(WaitCallback waitCallback, object context)
        {
            QueueWorkItem(WorkItemQueuePriority.Normal, waitCallback, context);
        }

        public static void QueueWorkItem(WorkItemQueuePriority priority, WaitCallback waitCallback)
        {
            QueueWorkItem(priority, waitCallback, null);
        }

        public static void QueueWorkItem(WorkItemQueuePriority priority, WaitCallback waitCallback, object context)
        {
            // The context is captured by the lambda, so it stays alive until the queued item runs.
            QueueWorkItem(priority, () => waitCallback(context));
        }

        public static void QueueWorkItem(Action action)
        {
            QueueWorkItem(WorkItemQueuePriority.Normal, action);
        }

        public static void QueueWorkItem(WorkItemQueuePriority priority, Action action)
        {
            WorkItemDispatcher.Default.Enqueue(action, priority);
        }

        public static void QueueWorkItemStream(WorkItemQueuePriority priority, IEnumerable<Action> actions)
        {
            // Each action in the stream is run by invoking it; the stream's priority applies to
            // all of them.
            WorkItemDispatcher.Default.EnqueueStream(actions, a => a(), priority);
        }
        #endregion

        #region RunAsync
        public static Task<T> RunAsync<T>(Func<T> function)
        {
            return RunAsync(function, WorkItemQueuePriority.Normal, TaskCreationOptions.None);
        }

        public static Task<T> RunAsync<T>(Func<T> function, WorkItemQueuePriority priority)
        {
            return RunAsync(function, priority, TaskCreationOptions.None);
        }

        public static Task<T> RunAsync<T>(Func<T> function, WorkItemQueuePriority priority, TaskCreationOptions options)
        {
            Validate.IsNotNull(function);
            // The options are passed to the completion source, so flags such as
            // RunContinuationsAsynchronously control where awaiting code resumes.
            var taskSource = new TaskCompletionSource<T>(options);
            QueueWorkItem(priority, () =>
                {
                    try
                    {
                        // The result is set only when the function returns; any exception it
                        // throws faults the task instead of escaping onto the worker thread.
                        T result = function();
                        taskSource.SetResult(result);
                    }
                    catch (Exception ex)
                    {
                        taskSource.SetException(ex);
                    }
                });
            return taskSource.Task;
        }

        public static Task RunAsync(Action action)
        {
            return RunAsync(action, WorkItemQueuePriority.Normal, TaskCreationOptions.None);
        }

        public static Task RunAsync(Action action, WorkItemQueuePriority priority)
        {
            return RunAsync(action, priority, TaskCreationOptions.None);
        }

        public static Task RunAsync(Action action, WorkItemQueuePriority priority, TaskCreationOptions options)
        {
            Validate.IsNotNull(action);
            // Unit stands in for a result, because the completion source needs a type argument
            // even though the action returns nothing.
            var taskSource = new TaskCompletionSource<Unit>(options);
            QueueWorkItem(priority, () =>
                {
                    try
                    {
                        action();
                        taskSource.SetResult(default(Unit));
                    }
                    catch (Exception ex)
                    {
                        taskSource.SetException(ex);
                    }
                });
            return taskSource.Task;
        }
        #endregion

        /// <summary>
        /// Built once and shared, so every queued disposal goes through the same stream at the
        /// highest priority, ahead of normal work.
        /// </summary>
        private static readonly Action<IDisposable> enqueueDisposeStream = WorkItemDispatcher.Default.CreateStream<IDisposable>(DisposeObject, WorkItemQueuePriority.Highest);

        private static void DisposeObject(IDisposable disposeMe)
        {
            // The null check also covers items reaching the stream by paths other than
            // QueueDispose.
            disposeMe?.Dispose();
        }

        public static void QueueDispose(IDisposable disposable)
        {
            // Null is ignored, so callers can pass a field that may not have been set without
            // checking it first.
            if (disposable != null)
            {
                enqueueDisposeStream(disposable);
            }
        }

        /// <summary>
        /// Provides a parallel for loop, similar to System.Threading.Tasks.Parallel.For.
        /// </summary>
        /// <param name="startInclusive">The start index, inclusive</param>
        /// <param name="endExclusive">The end index, exclusive</param>
        /// <param name="workItemAction">The action to perform on each item.</param>
        /// <param name="priority">The priority to run the items at.</param>
        /// <param name="workItemFinishedCallback">If non-null, a callback to invoke for each item, once it finishes executing.</param>
        public static void ParallelFor(
            WaitType waitType,
            int startInclusive, 
            int endExclusive, 
            Action<int> workItemAction,
            WorkItemQueuePriority priority = WorkItemQueuePriority.Normal,
            Action<int> workItemFinishedCallback = null)
        {
            Validate.IsNotNull(workItemAction);

            // An empty range returns at once, without queuing any work or waiting. For example, 5
            // to 5 does nothing, 5 to 3 throws, and 3 to 7 runs items 3, 4, 5 and 6.
            if (startInclusive == endExclusive)
            {
                return;
            }
            else if (endExclusive < startInclusive)
            {
                ExceptionUtil.ThrowArgumentException("startInclusive must be less than or equal to endExclusive");
            }

            var workItems = Enumerable.Range(startInclusive, endExclusive - startInclusive);
            ParallelForEach(waitType, workItems, workItemAction, priority, workItemFinishedCallback);
        }

        /// <summary>
        /// Provides a parallel for each, similar to System.Threading.Tasks.Parallel.ForEach.
        /// </summary>
        /// <typeparam name="T">The type of work items to process.</typeparam>
        /// <param name="workItems">The work items to process.</param>
        /// <param name="workItemAction">The action to perform on each item.</param>
        /// <param name="priority">The priority to run the items at.</param>
        /// <param name="workItemFinishedCallback">If non-null, a callback to invoke for each item, once it finishes executing.</param>
        public static void ParallelForEach<T>(
            WaitType waitType,
            IEnumerable<T> workItems,
            Action<T> workItemAction,
            WorkItemQueuePriority priority = WorkItemQueuePriority.Normal,
            Action<T> workItemFinishedCallback = null)
        {
            // Only forwards the call; the checks and the waiting happen in ParallelForEach1.
            ParallelForEach1(waitType, workItems, workItemAction, priority, workItemFinishedCallback);
        }

        private static void ParallelForEach1<T>(
            WaitType waitType, 
            IEnumerable<T> workItems,
            Action<T> workItemAction,
            WorkItemQueuePriority priority = WorkItemQueuePriority.Normal,
            Action<T> workItemFinishedCallback = null)
        {
            Validate.Begin()
                .IsNotNull(workItems, nameof(workItems))
                .IsNotNull(workItemAction, nameof(workItemAction))
                .Check();

            // The barrier keeps exception handlers from using workItemQueue until the constructor
            // has returned and the field has been assigned. Without it, the lock on workItemQueue
            // could be taken on null.
            using (var barrier = new ManualResetEventSlim(false))
            {
                // This needs to be captured outside of the handler since we worry
                // about a race condition when it's initialized, but the handler can
                // be called before CountdownDataWorkItemQueue initialization exits
                CountdownDataWorkItemQueue<T> workItemQueue = null;
                List<WorkItemExceptionInfo> exceptionInfos = null;

                EventHandler<WorkItemExceptionEventArgs> exceptionHandler =
                    (object sender, WorkItemExceptionEventArgs e) =>
                    {
                        // In the case that the Task finishes execution before this method
                        // returns, we need to make sure the work item queue is initialized
                        // before proceeding
                        barrier.Wait();

                        // Several work items can fail at the same time, so adding to the list is
                        // serialized by locking the queue.
                        lock (workItemQueue)
                        {
                            if (exceptionInfos == null)
                            {
                                // The list is created only on the first failure, so a run with no
                                // errors allocates nothing and the null check below means "no
                                // errors".
                                exceptionInfos = new List<WorkItemExceptionInfo>(1);
                            }

                            exceptionInfos.Add(e.Info);
                            // Marking the exception handled keeps the queue from treating it as
                            // unhandled; it is rethrown here after Join.
                            e.Handled = true;
                        }
                    };

                workItemQueue = new CountdownDataWorkItemQueue<T>(
                    WorkItemDispatcher.Default,
                    priority,
                    workItems,
                    workItemAction,
                    workItemFinishedCallback,
                    exceptionHandler);

                // Set only after workItemQueue is assigned. Handlers that already ran are blocked
                // in Wait until this point.
                barrier.Set();

                try
                {
                    // We want to wait until all task have completed in the ItemQueue.  If
                    // something goes wrong during ParallelForEach, we want to make sure
                    // all items are completed or cancels before calling Dispose()
                    workItemQueue.Join(waitType);
                }
                finally
                {
                    // Dispose runs even if Join throws, so the queue is always released.
                    workItemQueue.Dispose();
                }

                // Check for any exceptions that happened while processing
                if (exceptionInfos != null)
                {
                    var aggregateException = new AggregateException(
                        exceptionInfos.Select(info => new WorkItemException(info)));

                    // Only when every failure was a cancellation is it reported as an
                    // OperationCanceledException. A single other error turns the whole result into
                    // an AggregateException.
                    if (exceptionInfos.All(info => info.Exception is OperationCanceledException))
                    {
                        throw new OperationCanceledException("Multiple work items were cancelled", aggregateException);
                    }
                    else
                    {
                        throw aggregateException;
                    }
                }
            }
        }
    }
}
