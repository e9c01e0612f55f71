using PaintDotNet.Concurrency;
using PaintDotNet.Functional;
using PaintDotNet.Threading.Tasks.IterativeTaskDirectives;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Threading.Tasks
{
    /// <summary>
    /// A task written as an iterator: each step runs on the task's dispatcher, and the directive it
    /// yields says where and when the next one runs. The task finishes when the iterator ends (with
    /// the result it set, or the default), throws (with that error), or sees a cancel request
    /// between steps (with an OperationCanceledException).
    /// </summary>
    public abstract class IterativeTask<T>
        : Task<T>,
          IIterativeTask,
          IIterativeTaskSteps
    {
        private IDispatcher dispatcher;
        private IEnumerator<Directive> enumerator;

        protected IterativeTask(TaskManager taskManager)
            : base(taskManager)
        {
        }

        protected abstract IEnumerator<Directive> OnExecute();

        public IDispatcher Dispatcher => this.dispatcher;

        IDispatcher IIterativeTask.Dispatcher
        {
            get => this.dispatcher;
            set => this.dispatcher = value;
        }

        IEnumerator<Directive> IIterativeTask.Enumerator => this.enumerator;

        TaskState IIterativeTask.State
        {
            get => this.State;
            set => SetState(value);
        }

        /// <summary>
        /// Starts the task: its first step is queued on <paramref name="dispatcher"/>. A task that
        /// was cancelled before it started stays finished and runs nothing.
        /// </summary>
        public void Start(IDispatcher dispatcher)
        {
            StartCore(dispatcher);
        }

        internal virtual void StartCore(IDispatcher dispatcher)
        {
            Diagnostics.Validate.IsNotNull(dispatcher, nameof(dispatcher));

            lock (this.Sync)
            {
                if (this.State == TaskState.Finished)
                {
                    return;
                }

                if (this.dispatcher != null)
                {
                    ExceptionUtil.ThrowInvalidOperationException("This task was already started");
                }

                this.dispatcher = dispatcher;
            }

            IterativeTaskStepper.Queue(this, Step);
        }

        private void Step()
        {
            // A cancel request before the first step has already finished the task.
            if (this.State == TaskState.Finished)
            {
                return;
            }

            if (this.State == TaskState.NotYetRunning)
            {
                if (!IterativeTaskStepper.TryEnterRunning(this))
                {
                    return;
                }

                try
                {
                    this.enumerator = OnExecute();
                }
                catch (Exception ex)
                {
                    Finish(Result.NewError<T>(ex, false));
                    return;
                }
            }

            if (this.IsCancelRequested)
            {
                Finish(Result.NewError<T>(new OperationCanceledException("This task was canceled."), false));
                return;
            }

            Directive directive;

            try
            {
                if (!this.enumerator.MoveNext())
                {
                    Finish(null);
                    return;
                }

                directive = this.enumerator.Current ?? Directive.Continue;
            }
            catch (Exception ex)
            {
                Finish(Result.NewError<T>(ex, false));
                return;
            }

            directive.ScheduleNextStep(this, Step);
        }

        /// <summary>
        /// A null result keeps the one the iterator set (or the default).
        /// </summary>
        private void Finish(Result<T> errorOrNull)
        {
            if (this.State == TaskState.Finished)
            {
                return;
            }

            if (errorOrNull != null)
            {
                this.TaskResult = errorOrNull;
            }

            this.enumerator?.Dispose();
            SetState(TaskState.Finished);
        }

        void IIterativeTaskSteps.OnStepNotRun(Exception error)
        {
            Finish(Result.NewError<T>(error, false));
        }
    }
}
