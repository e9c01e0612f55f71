/*
 * Bridges a Task's completion to an IAsync. Each ResultAsync overload completes an async source
 * with the task's result once the task reaches Finished. WasCanceled recognizes a finish caused by
 * a cancel request.
 */
using PaintDotNet.Concurrency;
using System;
using System.Threading.Tasks;

namespace PaintDotNet.Threading.Tasks
{
    public static class TaskExtensions
    {
        public static IAsync ResultAsync(this Task task)
        {
            var source = Async.NewSource();

            ValueEventHandler<TaskState> stateChangedHandler = null;

            stateChangedHandler = (sender, e) =>
            {
                if (e.Value == TaskState.Finished)
                {
                    source.SetResult(task.TaskResult);
                    task.StateChanged -= stateChangedHandler;
                }
            };

            // Subscribing before the state check means a transition to Finished after the check is
            // still seen; the handler unsubscribes itself once it has delivered the result.
            task.StateChanged += stateChangedHandler;

            // An already finished task raises no more StateChanged events, so its result is
            // delivered here directly.
            if (task.State == TaskState.Finished)
            {
                source.SetResult(task.TaskResult);
                task.StateChanged -= stateChangedHandler;
            }

            return source.AsReceiveOnly();
        }

        public static IAsync<T> ResultAsync<T>(this Task<T> task)
        {
            var source = Async.NewSource<T>();

            ValueEventHandler<TaskState> stateChangedHandler = null;

            stateChangedHandler = (sender, e) =>
            {
                if (e.Value == TaskState.Finished)
                {
                    source.SetResult(task.TaskResult);
                    task.StateChanged -= stateChangedHandler;
                }
            };

            task.StateChanged += stateChangedHandler;

            if (task.State == TaskState.Finished)
            {
                source.SetResult(task.TaskResult);
                task.StateChanged -= stateChangedHandler;
            }

            return source.AsReceiveOnly();
        }

        public static bool WasCanceled(this Task task)
        {
            // All four conditions must hold: a finished task, a cancel flag that was set, and an
            // error result whose error is an OperationCanceledException.
            return task.State == TaskState.Finished
                && task.IsCancelRequested
                && task.TaskResult.IsError
                && task.TaskResult.PeekError() is OperationCanceledException;
        }
    }
}
