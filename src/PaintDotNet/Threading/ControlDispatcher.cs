/*
 * Runs delegates on the thread that owns a WinForms control, and must be created on that same
 * thread. BeginTry puts a run function and a matching cancel function into two deques under a
 * lock. When the control already has a window handle, it also posts RunOneWorkItem with
 * BeginInvoke. Items queued before the handle exists wait until HandleCreated, which runs them
 * all. Disposing the control fails every pending item with DispatcherShutdownException.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Concurrency;
using PaintDotNet.Functional;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Threading
{
    internal sealed class ControlDispatcher
        : RefTrackedObject,
          IThreadAffinitizedObject,
          IDispatcher,
          IAsyncWorkQueue
    {
        /// <summary>
        /// This is the Win32 thread ID captured at construction. CheckAccess compares against it,
        /// and OnControlHandleCreated checks that the control's window belongs to this thread.
        /// </summary>
        private readonly uint ourThreadID;
        private readonly Lock sync = new();
        private Control? control;
        /// <summary>
        /// runFnQ and throwFnQ stay paired. BeginTry adds one entry to each, RunOneWorkItem removes
        /// one from each, and the bulk methods null both together. Both start null and are guarded
        /// by sync.
        /// </summary>
        private Deque<Action>? runFnQ;
        private Deque<Action<Exception>>? throwFnQ;

        public ControlDispatcher(Control control)
        {
            this.ourThreadID = TerraFX.Interop.Windows.Windows.GetCurrentThreadId();
            this.control = control;
            this.control.HandleCreated += OnControlHandleCreated;
            this.control.HandleDestroyed += OnControlHandleDestroyed;
            this.control.Disposed += OnControlDisposed;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing stops the control from calling back into a disposed dispatcher.
                // Pending items are not cancelled here.
                this.control!.HandleCreated -= OnControlHandleCreated;
                this.control.HandleDestroyed -= OnControlHandleDestroyed;
                this.control.Disposed -= OnControlDisposed;
                this.control = null;
            }

            base.Dispose(disposing);
        }

        public bool CheckAccess()
        {
            return TerraFX.Interop.Windows.Windows.GetCurrentThreadId() == this.ourThreadID;
        }

        public void VerifyAccess()
        {
            if (!CheckAccess())
            {
                throw new InvalidOperationException("The object may not be accessed from this thread");
            }
        }

        private void RunAllWorkItems()
        {
            VerifyAccess();

            Deque<Action>? runFnQLocal;

            // Both queues are swapped out under the lock, and the run functions execute outside
            // it. Other threads can therefore keep calling BeginTry, and their items go into fresh
            // queues.
            using (sync.EnterScope())
            {
                runFnQLocal = this.runFnQ;
                this.throwFnQ = null;
                this.runFnQ = null;
            }

            if (runFnQLocal is not null)
            {
                foreach (Action runFn in runFnQLocal)
                {
                    runFn();
                }
            }
        }

        /// <summary>
        /// A posted call may find nothing to do, because RunAllWorkItems or CancelAllWorkItems
        /// already took its item. It takes the oldest item, which is not necessarily the one whose
        /// BeginTry posted it.
        /// </summary>
        private void RunOneWorkItem()
        {
            VerifyAccess();

            Action? runFn;

            using (sync.EnterScope())
            {
                if (this.runFnQ is null)
                {
                    runFn = null;
                }
                else if (this.runFnQ.Count > 0)
                {
                    runFn = this.runFnQ.Dequeue();
                    // The cancel entry paired with this run function is dropped, so the two queues
                    // keep the same length.
                    this.throwFnQ!.Dequeue();
                }
                else
                {
                    runFn = null;
                }
            }

            if (runFn is not null)
            {
                runFn();
            }
        }

        /// <summary>
        /// Dropping runFnQ along with throwFnQ means no RunOneWorkItem posted later can still run a
        /// cancelled item.
        /// </summary>
        private void CancelAllWorkItems(Exception ex)
        {
            Deque<Action<Exception>>? throwFnQLocal;

            using (sync.EnterScope())
            {
                throwFnQLocal = this.throwFnQ;
                this.throwFnQ = null;
                this.runFnQ = null;
            }

            if (throwFnQLocal is not null)
            {
                foreach (Action<Exception> throwFn in throwFnQLocal)
                {
                    throwFn(ex);
                }
            }
        }

        public IAsync BeginTry(Action f)
        {
            IAsyncSource source = Async.NewSource();

            using (sync.EnterScope())
            {
                this.runFnQ ??= new Deque<Action>(1);
                this.throwFnQ ??= new Deque<Action<Exception>>(1);

                this.runFnQ.Enqueue(() => source.SetResult(Func.Try(f)));
                this.throwFnQ.Enqueue(ex => source.Throw(ex));

                try
                {
                    // Without a handle nothing is posted. The item stays queued until
                    // OnControlHandleCreated runs everything.
                    if (this.control!.IsHandleCreated)
                    {
                        _ = this.control.BeginInvoke(RunOneWorkItem);
                    }
                }
                catch (Exception ex)
                {
                    // Critical exceptions propagate. If BeginInvoke failed because the control is
                    // disposing or disposed, the returned IAsync fails with that exception. Any
                    // other failure is swallowed, and the item stays queued.
                    if (ex.IsCriticalException())
                    {
                        throw;
                    }
                    else if (this.control!.Disposing || this.control.IsDisposed)
                    {
                        source.Throw(ExceptionDispatchInfo.Capture(ex));
                    }
                }
            }

            return source.AsReceiveOnly();
        }

        private void OnControlHandleCreated(object? sender, EventArgs e)
        {
            VerifyAccess();
            // The handle's owning thread must be the construction thread; otherwise the posted
            // calls would reach a thread that VerifyAccess rejects.
            uint actualControlThreadID = Interop.WindowsUtil.GetWindowThreadId(this.control!.Handle);
            if (actualControlThreadID != this.ourThreadID)
            {
                ExceptionUtil.ThrowInvalidOperationException("This dispatcher was instantiated on the wrong thread.");
            }

            // We want to start running now that everything is initialized
            RunAllWorkItems();
        }

        private void OnControlHandleDestroyed(object? sender, EventArgs e)
        {
            VerifyAccess();
        }

        private void OnControlDisposed(object? sender, EventArgs e)
        {
            CancelAllWorkItems(new DispatcherShutdownException());
        }
    }
}
