/*
 * Factory helpers on TaskManager for thread tasks built from a delegate, virtual tasks set to a
 * chosen starting state, and iterative tasks. The Action overloads wrap the action in a function
 * returning default(Unit) and reuse the generic path. Each Start variant creates the task and then
 * calls Start on it.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using System;
using System.Collections.Generic;
using System.Threading;

namespace PaintDotNet.Threading.Tasks
{
    public static class TaskManagerExtensions
    {
        /// <summary>
        /// Adapts a delegate to ThreadTask by calling it from OnExecute with the task itself as the
        /// argument, so the delegate can read IsCancelRequested or report Progress on it.
        /// </summary>
        private sealed class FuncThreadTask<T>
            : ThreadTask<T>
        {
            private readonly Func<Task<T>, T> func;

            protected override T OnExecute()
            {
                return this.func(this);
            }

            public FuncThreadTask(TaskManager taskManager, Func<Task<T>, T> func, ApartmentState apartmentState)
                : base(taskManager, apartmentState)
            {
                Validate.IsNotNull(func, "func");

                this.func = func;
            }
        }

        public static IterativeTask CreateIterativeTask(this TaskManager taskManager, Func<Task, IEnumerator<IterativeTaskDirectives.Directive>> taskEnumFn)
        {
            return IterativeTask.Create(taskManager, taskEnumFn);
        }

        public static VirtualTask<Unit> CreateVirtualTask(this TaskManager taskManager, TaskState initialState)
        {
            var vt = new VirtualTask<Unit>(taskManager);

            // SetState throws on a same-state transition, so it is called only when the state
            // differs; requesting NotYetRunning leaves a task still in that state as it is, while
            // Finished moves it there directly.
            if (vt.State != initialState)
            {
                vt.SetState(initialState);
            }

            return vt;
        }

        public static VirtualTask<T> CreateVirtualTask<T>(this TaskManager taskManager, TaskState initialState)
        {
            var vt = new VirtualTask<T>(taskManager);

            if (vt.State != initialState)
            {
                vt.SetState(initialState);
            }

            return vt;
        }

        public static ThreadTask<Unit> StartNewThreadTask(this TaskManager taskManager, Action<Task> func, ApartmentState apartmentState = ApartmentState.MTA)
        {
            ThreadTask<Unit> tt = CreateThreadTask(taskManager, func, apartmentState);
            tt.Start();
            return tt;
        }

        public static ThreadTask<Unit> CreateThreadTask(this TaskManager taskManager, Action<Task> func, ApartmentState apartmentState = ApartmentState.MTA)
        {
            // The action's side effects are the task's work; the Unit it returns carries no data.
            Func<Task<Unit>, Unit> f = t =>
            {
                func(t);
                return default(Unit);
            };

            return taskManager.CreateThreadTask<Unit>(f, apartmentState);
        }

        public static ThreadTask<T> StartNewThreadTask<T>(this TaskManager taskManager, Func<Task<T>, T> func, ApartmentState apartmentState = ApartmentState.MTA)
        {
            ThreadTask<T> tt = CreateThreadTask(taskManager, func, apartmentState);
            tt.Start();
            return tt;
        }

        public static ThreadTask<T> CreateThreadTask<T>(this TaskManager taskManager, Func<Task<T>, T> func, ApartmentState apartmentState = ApartmentState.MTA)
        {
            return new FuncThreadTask<T>(taskManager, func, apartmentState);
        }
    }
}
