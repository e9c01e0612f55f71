using PaintDotNet.Functional;

namespace PaintDotNet.Threading.Tasks
{
    /// <summary>
    /// A task that runs no code of its own: it stands for work done elsewhere, whose owner moves
    /// its state and sets its result (before moving it to Finished).
    /// </summary>
    public sealed class VirtualTask<T>
        : Task<T>
    {
        internal VirtualTask(TaskManager taskManager)
            : base(taskManager)
        {
        }

        public new void SetState(TaskState state)
        {
            base.SetState(state);
        }

        public new Result<T> TaskResult
        {
            get => base.TaskResult;
            set => base.TaskResult = value;
        }
    }
}
