using System;
using System.ComponentModel; // EditorBrowsable
using System.Threading;

namespace PaintDotNet
{
    /// <summary>
    /// A class that is very useful when a function is going to call a callback function when it has exited, 
    /// no matter how it exits. (An example of using this is to call EndUpdate() at the exit of an 
    /// exception-heavy function.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use Disposable.FromAction() instead", true)]
    public sealed class CallbackOnDispose
        : IDisposable
    {
        private Action callback;

        public CallbackOnDispose(Action callback)
        {
            this.callback = callback;
        }

        /// <summary>
        /// If Dispose is never called, the callback still runs, but on the finalizer thread.
        /// </summary>
        ~CallbackOnDispose()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            // The callback has already run, so finalization would only find null.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Exchange hands the callback to exactly one caller. Racing Dispose calls, or Dispose
            // and the finalizer, therefore run it at most once, and a null callback runs nothing.
            Action localCallback = Interlocked.Exchange(ref this.callback, null);

            if (localCallback != null)
            {
                localCallback();
            }
        }
    }
}
