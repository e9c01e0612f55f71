using System;

namespace PaintDotNet.Threading.Tasks
{
    /// <summary>
    /// Told when the dispatcher could not run a step (it shut down, or the step failed outside the
    /// task's own code): the task then finishes with that error instead of waiting forever.
    /// </summary>
    internal interface IIterativeTaskSteps
    {
        void OnStepNotRun(Exception error);
    }

    internal static class IterativeTaskStepper
    {
        public static void Queue(IIterativeTask task, Action step)
        {
            task.Dispatcher
                .BeginTry(step)
                .Receive(r =>
                {
                    if (r.IsError && task is IIterativeTaskSteps steps)
                    {
                        steps.OnStepNotRun(r.Error!);
                    }
                });
        }

        /// <summary>
        /// False when the task finished (a cancel request before it started) before it could run.
        /// </summary>
        public static bool TryEnterRunning(Task task)
        {
            try
            {
                task.SetState(TaskState.Running);
                return true;
            }
            catch (InternalErrorException) when (task.State == TaskState.Finished)
            {
                return false;
            }
        }
    }
}
