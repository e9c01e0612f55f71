using System;
using System.Windows.Forms;

namespace PaintDotNet.SystemLayer
{
    /// <summary>
    /// UI helpers for code outside the system layer.
    /// </summary>
    public static class UIUtil
    {
        /// <summary>
        /// Whether keyboard, mouse, pointer or raw input waits in the calling thread's message
        /// queue, so that work that can wait should let the input go first.
        /// </summary>
        public static bool IsInputPending
        {
            get
            {
                // The high word tells what is in the queue now; the low word, what came since the
                // last look.
                uint status = TerraFX.Interop.Windows.Windows.GetQueueStatus(TerraFX.Interop.Windows.Windows.QS_INPUT);
                return (status >> 16) != 0;
            }
        }

        /// <summary>
        /// A modal UI frame: while it is open, the top-level window of its owner is disabled and a
        /// nested message loop runs; the cursor over the thread's windows is the frame's (a stack
        /// of normal and wait cursors over its default). <see cref="Close"/> ends it.
        /// </summary>
        public interface IFrame
        {
            IWin32Window? Owner { get; }

            void Close();

            /// <summary>
            /// Cursor changes stack; each push must be matched by <see cref="PopCursor"/>.
            /// </summary>
            void PushWaitCursor();

            void PushNormalCursor();

            void PopCursor();
        }

        /// <summary>
        /// Opens a modal UI frame over <paramref name="owner"/>, with the wait cursor as its
        /// default when <paramref name="useWaitCursor"/> is set, and hands it to
        /// <paramref name="continuationFn"/>; returns once the frame is closed (the continuation
        /// may close it at once, or start work that closes it later). Needs the thread's
        /// synchronization context, through which the frame's events are posted.
        /// </summary>
        public static void BeginFrame(IWin32Window owner, bool useWaitCursor, Action<IFrame> continuationFn)
        {
            ArgumentNullException.ThrowIfNull(continuationFn);
            UIHelpers.BeginModalUIFrame(owner, useWaitCursor, frame => continuationFn(new Frame(frame)));
        }

        private sealed class Frame
            : IFrame
        {
            private readonly IModalUIFrame frame;

            public Frame(IModalUIFrame frame)
            {
                this.frame = frame;
            }

            public IWin32Window? Owner => this.frame.Owner;

            public void Close() => this.frame.Close();

            public void PushWaitCursor() => this.frame.PushWaitCursor();

            public void PushNormalCursor() => this.frame.PushNormalCursor();

            public void PopCursor() => this.frame.PopCursor();
        }
    }
}
