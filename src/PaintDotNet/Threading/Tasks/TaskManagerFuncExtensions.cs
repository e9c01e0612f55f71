using System.Threading;

namespace PaintDotNet.Threading.Tasks
{
    /// <summary>
    /// The thread task of a function that takes the plain task: the result type is the function's
    /// return type, so a lambda such as <c>task => Work(task)</c> gives a ThreadTask of Work's
    /// result (the overload of TaskManagerExtensions that takes Task&lt;T&gt; cannot infer it).
    /// </summary>
    public static class TaskManagerFuncExtensions
    {
        public static ThreadTask<T> StartNewThreadTask<T>(this TaskManager taskManager, Func<Task, T> func, ApartmentState apartmentState = ApartmentState.MTA)
        {
            ThreadTask<T> tt = taskManager.CreateThreadTask<T>(t => func(t), apartmentState);
            tt.Start();
            return tt;
        }
    }
}
