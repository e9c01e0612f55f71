/*
 * Chains thread-pool tasks so that each step handles one item, and the next step starts only when
 * the previous one ends. The sequence and its enumerator are created inside the first step, and
 * their failures end the chain.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PaintDotNet.Threading
{
    internal static class TaskUtil
    {
        /// <summary>
        /// Runs the action for each item, one item at a time, on background threads.
        /// This returns right away; the returned task completes after the last item.
        /// </summary>
        public static Task EnqueueStream<T>(Func<IEnumerable<T>> itemsFactory, Action<T> itemAction)
        {
            TaskCompletionSource finalTask = new();
            IEnumerable<T>? items = null;
            IEnumerator<T>? itemsEnum = null;

            Action? workerAction = null;
            // workerAction is declared before it is assigned so the lambda can schedule itself
            // again.
            workerAction = () =>
            {
                try
                {
                    if (items is null)
                    {
                        // itemsFactory runs on a pool thread, not the caller's. If it throws, the
                        // returned task is faulted.
                        items = itemsFactory();
                        itemsEnum = items.GetEnumerator();
                    }

                    if (itemsEnum!.MoveNext())
                    {
                        T item = itemsEnum.Current;
                        itemAction(item);
                        // The next step is queued only after itemAction returns, which keeps items
                        // strictly one at a time.
                        _ = Task.Run(workerAction);
                    }
                    else
                    {
                        itemsEnum?.Dispose();
                        itemsEnum = null;
                        finalTask.SetResult();
                    }
                }
                catch (Exception ex)
                {
                    // The finally faults the task with the original exception even if Dispose
                    // throws. TrySetException does not throw if the task has already completed.
                    try
                    {
                        itemsEnum?.Dispose();
                    }
                    finally
                    {
                        itemsEnum = null;
                        finalTask.TrySetException(ex);
                    }
                }
            };

            _ = Task.Run(workerAction);

            return finalTask.Task;
        }
    }
}
