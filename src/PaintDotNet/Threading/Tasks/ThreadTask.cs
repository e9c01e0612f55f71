using PaintDotNet.Functional;
using System;
using System.Threading;

namespace PaintDotNet.Threading.Tasks
{
    /// <summary>
    /// A task that runs <see cref="OnExecute"/> on a thread of its own, started by
    /// <see cref="Start"/>. It finishes with the returned value, or with what OnExecute threw; a
    /// running task that is asked to cancel stops only if its code checks IsCancelRequested.
    /// </summary>
    public abstract class ThreadTask<T>
        : Task<T>
    {
        private readonly ApartmentState apartmentState;
        private Thread thread;

        protected ThreadTask(TaskManager taskManager, ApartmentState apartmentState)
            : base(taskManager)
        {
            this.apartmentState = apartmentState;
        }

        protected abstract T OnExecute();

        /// <summary>
        /// Starts the thread; a second call throws. A task cancelled before it started runs
        /// nothing.
        /// </summary>
        public void Start()
        {
            Thread newThread;

            lock (this.Sync)
            {
                if (this.thread != null)
                {
                    ExceptionUtil.ThrowInvalidOperationException("This task was already started");
                }

                newThread = new Thread(ThreadProc);
                newThread.IsBackground = true;
                newThread.Name = GetType().Name;
                this.thread = newThread;
            }

            // Apartments exist only on Windows; elsewhere every thread is as MTA.
            if (OperatingSystem.IsWindows())
            {
                newThread.SetApartmentState(this.apartmentState);
            }

            newThread.Start();
        }

        private void ThreadProc()
        {
            if (!IterativeTaskStepper.TryEnterRunning(this))
            {
                return;
            }

            Result<T> result;

            try
            {
                result = Result.New(OnExecute());
            }
            catch (Exception ex)
            {
                result = Result.NewError<T>(ex, false);
            }

            this.TaskResult = result;
            SetState(TaskState.Finished);
        }
    }
}
