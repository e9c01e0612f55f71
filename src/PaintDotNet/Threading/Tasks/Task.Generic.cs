/*
 * Adds a typed view of the task result: TaskResult reads as Result<T>, and CoerceResult re-types
 * the stored Result for the base getter.
 */
using PaintDotNet.CodeAnalysis;
using PaintDotNet.Functional;
using PaintDotNet.Threading.Tasks.IterativeTaskDirectives;
using System.Threading.Tasks;

namespace PaintDotNet.Threading.Tasks
{
    public abstract class Task<T>
        : Task
    {
        internal sealed override Result CoerceResult(Result result)
        {
            if (result.IsError)
            {
                // The base setter accepts error results of any value type, so CastError<T>
                // re-types them instead of a direct cast.
                return result.CastError<T>();
            }
            else
            {
                return (Result<T>)result;
            }
        }

        public new Result<T> TaskResult
        {
            get
            {
                return (Result<T>)base.TaskResult;
            }

            protected set
            {
                base.TaskResult = value;
            }
        }

        internal Task(TaskManager taskManager)
            : base(taskManager, Result.Default<T>())
        {
        }
    }
}
