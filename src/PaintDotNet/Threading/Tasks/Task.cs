/*
 * Tracks one unit of work: its state, a cancel request, a progress fraction, a result and a tag,
 * raising an event for each change. Writes to state, the cancel flag, progress and result happen
 * under one lock object, and events are raised outside it, so handlers may call back into the
 * task. The constructor registers the task with its TaskManager, which drops it once it reaches
 * Finished. SetState rejects repeating a state, leaving Finished, and going back from Running to
 * NotYetRunning. A cancel on a task that has not started finishes it at once with an
 * OperationCanceledException result.
 */
using PaintDotNet.CodeAnalysis;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using PaintDotNet.Threading.Tasks.IterativeTaskDirectives;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace PaintDotNet.Threading.Tasks
{
    public abstract class Task
    {
        /// <summary>
        /// Guards state, isCancelRequested, progress and result; internal code reaches it through
        /// Sync.
        /// </summary>
        private object sync = new object();
        private TaskManager taskManager;
        private TaskState state;
        private bool isCancelRequested;
        private Result result;
        /// <summary>
        /// Fixed from the initial result in the constructor; the TaskResult getter and setter both
        /// check results against it.
        /// </summary>
        private Type resultValueType;
        private double? progress;
        private object tag;

        internal object Sync
        {
            get
            {
                return this.sync;
            }
        }

        public TaskManager TaskManager
        {
            get
            {
                return this.taskManager;
            }
        }

        public event ValueEventHandler<TaskState> StateChanged;
        private void OnStateChanged(TaskState newState)
        {
            this.StateChanged.Raise(this, newState);
        }

        public TaskState State
        {
            get
            {
                return this.state;
            }
        }

        internal void SetState(TaskState state)
        {
            lock (this.sync)
            {
                // Repeating the current state throws, so callers compare State first, as
                // CreateVirtualTask does.
                if (this.state == state)
                {
                    throw new InternalErrorException(new InvalidEnumArgumentException("Cannot transition to the same state"));
                }

                // Once cancel is requested the task may still move to Finished but not to Running.
                if (state == TaskState.Running && this.isCancelRequested)
                {
                    throw new InternalErrorException("Cannot transition to the TaskState.Running state if IsCancelRequested is true");
                }

                if (this.state == TaskState.Finished)
                {
                    throw new InternalErrorException(new InvalidEnumArgumentException("Cannot transition out of the TaskState.Finished state"));
                }

                if (this.state == TaskState.Running && state == TaskState.NotYetRunning)
                {
                    throw new InternalErrorException(new InvalidEnumArgumentException("Cannot transition from the TaskState.Running state to the TaskState.NotYetRunning state"));
                }

                // The event is raised after the lock is released, so StateChanged handlers, such
                // as the TaskManager's removal handler that takes its own lock, do not run while
                // this task's lock is held.
                this.state = state;
            }

            OnStateChanged(state);
        }

        public void RequestCancel()
        {
            bool cancelRequested = false;
            bool finished = false;

            lock (this.sync)
            {
                // A repeated request returns at once and raises no second CancelRequested event.
                if (this.isCancelRequested)
                {
                    return;
                }
                else if (this.state == TaskState.NotYetRunning)
                {
                    // A task that has not started is finished here directly, without SetState,
                    // with an OperationCanceledException error result.
                    this.state = TaskState.Finished;
                    this.result = Result.NewError(new OperationCanceledException("This task was canceled."), false);
                    finished = true;
                }
                else
                {
                    // A running or finished task only gets the flag and the CancelRequested event;
                    // moving it to Finished is left to whatever drives the task.
                    cancelRequested = true;
                    this.isCancelRequested = true;               
                }
            }

            if (cancelRequested)
            {
                OnCancelRequested();
            }

            if (finished)
            {
                OnStateChanged(TaskState.Finished);
            }
        }

        public bool IsCancelRequested
        {
            get
            {
                return this.isCancelRequested;
            }
        }

        public event EventHandler CancelRequested;
        private void OnCancelRequested()
        {
            this.CancelRequested.Raise(this);
        }

        public event ValueEventHandler<double?> ProgressChanged;
        private void OnProgressChanged(double? newValue)
        {
            this.ProgressChanged.Raise(this, newValue);
        }

        public double? Progress
        {
            get
            {
                lock (this.sync)
                {
                    return this.progress;
                }
            }

            // Null clears progress; a non-null value outside [0,1] throws. ProgressChanged is
            // raised on every set, even when the value is unchanged.
            set
            {
                lock (this.sync)
                {
                    if (value.HasValue)
                    {
                        if (value.Value < 0.0 || value.Value > 1.0)
                        {
                            throw new ArgumentOutOfRangeException("progress value must be in the range [0.0, 1.0] (value=" + value.Value.ToString("N4") + ")");
                        }
                    }

                    this.progress = value;
                }

                OnProgressChanged(value);
            }
        }

        public void IncrementProgressBy(double increment)
        {
            double oldValue;
            double newValue;

            lock (this.sync)
            {
                // Null progress counts as 0, and the sum is clamped: 0.9 plus 0.25 gives 1.0, and
                // 0.1 plus -0.3 gives 0.0.
                oldValue = this.progress.GetValueOrDefault();
                newValue = DoubleUtil.Clamp(oldValue + increment, 0.0, 1.0);
                this.progress = newValue;
            }

            // No event when clamping leaves the value unchanged, e.g. adding 0.2 when progress is
            // already 1.0.
            if (oldValue != newValue)
            {
                OnProgressChanged(newValue);
            }
        }

        public void IncrementProgressTo(double newValue)
        {
            // The range is checked before locking, so an invalid value changes nothing.
            if (newValue < 0.0 || newValue > 1.0)
            {
                throw new ArgumentOutOfRangeException("progress value must be in the range [0.0, 1.0] (newValue=" + newValue.ToString("N4") + ")");
            }

            double oldValue;
            double coercedNewValue;

            lock (this.sync)
            {
                oldValue = this.progress.GetValueOrDefault();

                if (!this.progress.HasValue)
                {
                    this.progress = newValue;
                    coercedNewValue = newValue;
                }
                else
                {
                    // Progress only moves forward: with progress at 0.6, a request for 0.4 keeps
                    // 0.6 and raises no event.
                    coercedNewValue = Math.Max(this.progress.Value, newValue);
                    this.progress = coercedNewValue;
                }
            }

            if (oldValue != coercedNewValue)
            {
                OnProgressChanged(coercedNewValue);
            }
        }

        /// <summary>
        /// Task&lt;T&gt; overrides this to re-type the stored result; the TaskResult getter
        /// compares the outcome's value type with ResultValueType.
        /// </summary>
        internal virtual Result CoerceResult(Result result)
        {
            return result;
        }

        public Result TaskResult
        {
            get
            {
                lock (this.sync)
                {
                    // Until the task is Finished the getter returns null, even if a result has
                    // already been stored through the setter.
                    if (this.State == TaskState.Finished)
                    {
                        var coercedResult = CoerceResult(this.result);
                        if (coercedResult.ValueType != this.resultValueType)
                        {
                            throw new InternalErrorException();
                        }

                        return coercedResult;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            protected set
            {
                Validate.IsNotNull(value, "value");

                // Error results skip the value-type check, so any error can be stored;
                // Task<T>.CoerceResult re-types it on read.
                if (!value.IsError && value.ValueType != this.resultValueType)
                {
                    throw new ArgumentException("wrong ValueType");
                }

                // Storing a result neither changes State nor raises an event; the value is
                // returned only after the task reaches Finished.
                lock (this.sync)
                {
                    this.result = value;
                }
            }
        }
     
        public event EventHandler TagChanged;
        private void OnTagChanged()
        {
            this.TagChanged.Raise(this);
        }

        public object Tag
        {
            get
            {
                return this.tag;
            }

            set
            {
                // TagChanged fires on every assignment, even of the same value.
                this.tag = value;
                OnTagChanged();
            }
        }

        public Type ResultValueType
        {
            get
            {
                return this.resultValueType;
            }
        }

        internal Task(TaskManager taskManager, Result initialResult)
        {
            Validate.Begin()
                    .IsNotNull(taskManager, "taskManager")
                    .IsNotNull(initialResult, "initialResult")
                    .Check();

            this.taskManager = taskManager;
            this.state = TaskState.NotYetRunning;
            this.isCancelRequested = false;
            this.result = initialResult;
            this.resultValueType = this.result.ValueType;
            // Registration comes last, after all fields are set, but still inside this base
            // constructor, so TaskAdded handlers run before any derived constructor body; AddTask
            // throws if the manager is no longer active.
            this.taskManager.AddTask(this);
        }
    }
}
