/*
 * Keeps a registry of live tasks and drives a one-way shutdown from Active through ShuttingDown to
 * Inactive. Tasks add themselves through AddTask from their constructor. A per-task StateChanged
 * handler removes each task when it reaches Finished and then raises TaskFinished. BeginShutdown
 * stops new registrations, requests cancel on every registered task, and becomes Inactive once the
 * list is empty. Events are raised outside the lock.
 */
using PaintDotNet.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace PaintDotNet.Threading.Tasks
{
    public sealed class TaskManager 
        : Disposable
    {
        private static readonly object staticSync = new object();

        private readonly object sync = new object();
        private static TaskManager globalInstance = null;
        private TaskManagerState state;
        private List<Task> tasks;

        public static TaskManager Global
        {
            get
            {
                // Double-checked lazy creation: the outer test skips the lock once the shared
                // instance exists, and the inner test keeps two racing threads from both creating
                // one.
                if (TaskManager.globalInstance == null)
                {
                    lock (staticSync)
                    {
                        if (TaskManager.globalInstance == null)
                        {
                            TaskManager.globalInstance = new TaskManager();
                        }
                    }
                }

                return TaskManager.globalInstance;
            }
        }

        public TaskManager()
        {
            this.state = TaskManagerState.Active;
            this.tasks = new List<Task>(0);
        }

        private void VerifyIsActive()
        {
            if (this.state != TaskManagerState.Active)
            {
                ExceptionUtil.ThrowInvalidOperationException("This task manager is no longer accepting new tasks");
            }
        }

        public void BeginShutdown()
        {
            bool stateChanged = false;

            lock (this.sync)
            {
                // Only the first call made while Active proceeds; later calls return at once, so
                // the shutdown work runs a single time.
                switch (this.state)
                {
                    case TaskManagerState.Active:
                        this.state = TaskManagerState.ShuttingDown;
                        stateChanged = true;
                        break;

                    case TaskManagerState.ShuttingDown:
                    case TaskManagerState.Inactive:
                        return;

                    default:
                        throw new InternalErrorException(new InvalidEnumArgumentException("this.state", (int)this.state, typeof(TaskManagerState)));
                }
            }

            if (stateChanged)
            {
                OnStateChanged(TaskManagerState.ShuttingDown);

                Task[] tasks = null;

                lock (this.sync)
                {
                    // Works on a copy because canceling a task that has not started finishes it
                    // synchronously, and its finish handler removes it from this.tasks, which
                    // would break enumeration of the live list.
                    tasks = this.tasks.ToArrayEx();
                }

                foreach (var task in tasks)
                {
                    // Called outside the lock, since RequestCancel raises events that reach back
                    // into this manager.
                    task.RequestCancel();
                }

                bool finalStateChanged = false;

                lock (this.sync)
                {
                    // Tasks that were not yet running are already gone here; running ones stay
                    // until something moves them to Finished.
                    if (this.tasks.Count == 0)
                    {
                        this.state = TaskManagerState.Inactive;
                        finalStateChanged = true;
                    }
                    else
                    {
                        // The handler is attached under the lock, so a task finishing concurrently
                        // waits for its removal until the handler is in place. The count is
                        // rechecked because each finish raises TaskFinished, and only the finish
                        // that empties the list sets Inactive.
                        this.TaskFinished += (sender, e) =>
                        {
                            bool stateChanged2 = false;

                            lock (this.sync)
                            {
                                if (this.tasks.Count == 0)
                                {
                                    this.state = TaskManagerState.Inactive;
                                    stateChanged2 = true;
                                }
                            }

                            if (stateChanged2)
                            {
                                OnStateChanged(TaskManagerState.Inactive);
                            }
                        };
                    }
                }

                if (finalStateChanged)
                {
                    OnStateChanged(TaskManagerState.Inactive);
                }
            }
        }

        public IEnumerable<Task> Tasks
        {
            get
            {
                lock (this.sync)
                {
                    // Returns a copy, so callers can enumerate it while tasks are added or
                    // removed.
                    return this.tasks.ToArrayEx();
                }
            }
        }

        public event ValueEventHandler<Task> TaskAdded;
        private void OnTaskAdded(Task newTask)
        {
            this.TaskAdded.Raise(this, newTask);
        }

        public event ValueEventHandler<Task> TaskFinished;
        private void OnTaskFinished(Task task)
        {
            this.TaskFinished.Raise(this, task);
        }

        public TaskManagerState State
        {
            get
            {
                lock (this.sync)
                {
                    return this.state;
                }
            }
        }

        public event ValueEventHandler<TaskManagerState> StateChanged;
        private void OnStateChanged(TaskManagerState newState)
        {
            this.StateChanged.Raise(this, newState);
        }

        internal void AddTask(Task task)
        {
            lock (this.sync)
            {
                // The active check and the add share the lock, so no task can register after
                // BeginShutdown has switched the state.
                VerifyIsActive();

                this.tasks.Add(task);

                task.StateChanged += (sender, e) =>
                {
                    if (e.Value == TaskState.Finished)
                    {
                        lock (this.sync)
                        {
                            // Removal comes before TaskFinished is raised, so handlers already see
                            // the reduced count, which BeginShutdown's handler relies on.
                            this.tasks.Remove(task);
                        }

                        OnTaskFinished(task);
                    }
                };
            }

            OnTaskAdded(task);
        }
    }
}
