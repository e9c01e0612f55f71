/*
 * Runs every operation of a clipboard transaction on a dedicated background STA thread that pumps
 * a WPF dispatcher frame, so callers on any thread reach the clipboard through that one thread.
 * The constructor starts the thread, waits on a barrier until its dispatcher is pumping, creates
 * an idle timer there and opens the transaction on it. Each interface method forwards through
 * Invoke, which blocks until the call finishes and records the time. A timer tick that finds more
 * than a minute since the last call disposes the object, and Dispose ends the frame from inside
 * the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;

namespace PaintDotNet.Clipboard
{
    internal sealed class MarshaledClipboardTransaction
        : Disposable,
          IClipboardTransaction
    {
        /// <summary>
        /// The 10-second timer checks this idle limit, so an idle transaction is closed at the
        /// first tick after the minute has passed, at most about 10 s late.
        /// </summary>
        private static readonly TimeSpan transactionTimeout = TimeSpan.FromMinutes(1);
        private IClipboard? clipboard;
        private nint hwnd;

        private Thread? dispatcherThread;
        private Dispatcher? dispatcher;
        private DispatcherFrame? dispatcherFrame;
        private DispatcherTimer? dispatcherTimer;

        private IClipboardTransaction? transaction;

        /// <summary>
        /// Written on the dispatcher thread after each forwarded call and read by the timer tick on
        /// that same thread.
        /// </summary>
        private DateTime lastInvokeTime;

        public MarshaledClipboardTransaction(IClipboard clipboard, nint hwnd)
        {
            this.clipboard = clipboard.IsNotNull();
            this.hwnd = hwnd;

            dispatcherThread = new Thread(ThreadProc);
            dispatcherThread.Name = "MarshaledClipboardTransaction";
            dispatcherThread.TrySetApartmentState(ApartmentState.STA);
            dispatcherThread.IsBackground = true;

            // The barrier has two participants, this constructor and a callback queued on the new
            // thread's dispatcher. That callback runs only once PushFrame is pumping, so after the
            // wait the dispatcher and dispatcherFrame fields are set and Invoke can be used.
            Barrier initBarrier = new Barrier(2);
            dispatcherThread.Start(initBarrier);
            initBarrier.SignalAndWait();

            // The timer is bound to the worker dispatcher, so its ticks run on that thread every
            // 10 seconds at Background priority.
            dispatcherTimer = new DispatcherTimer(
                TimeSpan.FromSeconds(10),
                DispatcherPriority.Background,
                OnDispatcherTimerTick,
                dispatcher!);

            try
            {
                // Open runs on the worker thread, and its Invoke also sets lastInvokeTime, which
                // starts the idle clock.
                transaction = Invoke(() => this.clipboard!.Open(this.hwnd));
            }
            catch (Exception)
            {
                // Guard against partially-initialized state in the case of exceptions, which would leak memory.
                Dispose();
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // A null frame means the worker never started pumping or has already been shut down,
            // so there is nothing to post or join.
            if (dispatcherFrame is not null)
            {
                dispatcherTimer!.IsEnabled = false;

                // Freeing the transaction and ending the frame are queued to the worker so the
                // transaction is disposed on the thread that opened it. Setting Continue to false
                // makes PushFrame return, which ends ThreadProc.
                dispatcher!.BeginInvoke(
                    () =>
                    {
                        DisposableUtil.Free(ref transaction);
                        dispatcherFrame!.Continue = false;
                        dispatcherFrame = null;
                    }
                );

                // When Dispose comes from a timer tick it is already running on the worker, and
                // Join would wait on the current thread forever. The queued shutdown then runs
                // after the tick returns.
                if (dispatcherThread != Thread.CurrentThread)
                {
                    dispatcherThread!.Join();
                }
            }

            clipboard = null;
            dispatcherThread = null;
            dispatcher = null;
            dispatcherTimer = null;

            base.Dispose(disposing);
        }

        private void ThreadProc(object? initBarrierObj)
        {
            Barrier initBarrier = (Barrier)initBarrierObj!;
            dispatcher = Dispatcher.CurrentDispatcher;
            // With exitWhenRequested the frame also ends when all dispatcher frames are asked to
            // exit.
            dispatcherFrame = new DispatcherFrame(exitWhenRequested: true);

            _ = dispatcher.BeginInvoke(
                () => initBarrier.SignalAndWait()
            );

            // Blocks here pumping messages until the queued shutdown in Dispose sets Continue to
            // false.
            Dispatcher.PushFrame(dispatcherFrame);
        }

        private void OnDispatcherTimerTick(object? sender, EventArgs e)
        {
            // The comparison is strict, so being idle for exactly one minute does not yet dispose.
            if ((DateTime.Now - lastInvokeTime) > transactionTimeout)
            {
                Dispose();
            }
        }

        private void UpdateLastInvokeTime()
        {
            VerifyNotDisposed();
            lastInvokeTime = DateTime.Now;
        }

        private void Invoke(Action action)
        {
            VerifyNotDisposed();

            dispatcher!.Invoke(
                () =>
                {
                    // The finally block updates the time even when the action throws, so a failing
                    // call still counts as activity; the exception then propagates through
                    // dispatcher.Invoke to the caller.
                    try
                    {
                        action.Invoke();
                    }
                    finally
                    {
                        UpdateLastInvokeTime();
                    }
                }
            );
        }

        /// <summary>
        /// Same as the Action overload, but the function's result is carried back from the worker
        /// thread to the calling thread.
        /// </summary>
        private T Invoke<T>(Func<T> func)
        {
            VerifyNotDisposed();

            return dispatcher!.Invoke(
                () =>
                {
                    try
                    {
                        return func.Invoke();
                    }
                    finally
                    {
                        UpdateLastInvokeTime();
                    }
                }
            );
        }

        /// <summary>
        /// Null after disposal, despite the non-nullable type.
        /// </summary>
        public IClipboard Clipboard => clipboard!;

        public void AddNativeData(uint formatID, nint dataLength, ClipboardDataCallback writeDataCallback)
        {
            Invoke(() => transaction!.AddNativeData(formatID, dataLength, writeDataCallback));
        }

        /// <summary>
        /// Overload taking a long length, forwarded unchanged to the wrapped transaction on the
        /// worker thread.
        /// </summary>
        [Obsolete]
        void IClipboardTransaction.AddNativeData(uint formatID, long dataLength, ClipboardNativeDataCallback writeDataCallback)
        {
            Invoke(() => transaction!.AddNativeData(formatID, dataLength, writeDataCallback));
        }

        void IClipboardTransaction.AddNativeData(uint formatID, nint hGlobal)
        {
            Invoke(() => transaction!.AddNativeData(formatID, hGlobal));
        }

        public void Empty()
        {
            Invoke(() => transaction!.Empty());
        }

        public IReadOnlyList<uint> GetNativeDataFormats()
        {
            return Invoke(() => transaction!.GetNativeDataFormats());
        }

        public bool IsNativeDataPresent(uint formatID)
        {
            return Invoke(() => transaction!.IsNativeDataPresent(formatID));
        }

        public uint RegisterNativeFormat(string formatName)
        {
            return Invoke(() => transaction!.RegisterNativeFormat(formatName));
        }

        public bool TryGetNativeData(uint formatID, ClipboardDataCallback readDataCallback)
        {
            return Invoke(() => transaction!.TryGetNativeData(formatID, readDataCallback));
        }

        [Obsolete]
        bool IClipboardTransaction.TryGetNativeData(uint formatID, ClipboardNativeDataCallback readDataCallback)
        {
            return Invoke(() => transaction!.TryGetNativeData(formatID, readDataCallback));
        }

        public nint TryGetNativeDataHandle(uint formatID)
        {
            return Invoke(() => transaction!.TryGetNativeDataHandle(formatID));
        }

        public string? TryGetNativeFormatName(uint formatID)
        {
            return Invoke(() => transaction!.TryGetNativeFormatName(formatID));
        }

        void IInternalImpl.InternalImplementationOnly() => throw new NotSupportedException();
    }
}
