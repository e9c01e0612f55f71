/*
 * Runs an iterative task while a UI frame is open on an owner window, and closes that frame once
 * the task finishes. StartCore stores the dispatcher and opens the frame. Only inside the frame
 * callback does it record the frame, subscribe to state changes and start the base task, so Frame
 * is set before the base task starts. When the task reaches Finished, OnFinished is run on the UI
 * dispatcher, and the frame is closed once that call's result is received.
 */
using PaintDotNet.Concurrency;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using PaintDotNet.SystemLayer;
using System;
using System.Windows.Forms;

namespace PaintDotNet.Threading.Tasks
{
    public abstract class UITask<T>
        : IterativeTask<T>
    {
        public IWin32Window UIOwner
        {
            get
            {
                return this.uiOwner;
            }
        }
        private readonly IWin32Window uiOwner;

        public IDispatcher UIThread
        {
            get
            {
                return this.uiThread;
            }
        }
        private IDispatcher uiThread;

        protected UIUtil.IFrame Frame
        {
            get
            {
                return this.frame;
            }
        }
        private UIUtil.IFrame frame;

        public UITask(TaskManager taskManager, IWin32Window uiOwner)
            : base(taskManager)
        {
            Validate.IsNotNull(uiOwner, "uiOwner");
            this.uiOwner = uiOwner;
        }

        /// <summary>
        /// Hook that runs on the UI dispatcher after the task finishes and before the frame is
        /// closed.
        /// </summary>
        protected virtual void OnFinished()
        {
        }

        internal override void StartCore(IDispatcher uiThread)
        {
            this.uiThread = uiThread;

            Action<IDispatcher> baseStartCore = base.StartCore;

            UIUtil.BeginFrame(
                this.uiOwner,
                false,
                frame =>
                {
                    this.frame = frame;

                    // Subscribed before the base task is started, so the transition to Finished
                    // cannot happen unobserved.
                    base.StateChanged += (sender, e) =>
                        {
                            if (e.Value == TaskState.Finished)
                            {
                                uiThread
                                    .BeginTry(() => this.OnFinished())
                                    .Receive(_ => this.frame.Close());
                            }
                        };

                    baseStartCore(uiThread);
                });
        }
    }
}
