using System.Collections.Generic;

namespace PaintDotNet.Threading.Tasks
{
    internal interface IIterativeTask
    {
        IDispatcher Dispatcher { get; set; }

        /// <summary>
        /// The task runs by stepping this enumerator; each yielded directive controls what happens
        /// between steps.
        /// </summary>
        IEnumerator<IterativeTaskDirectives.Directive> Enumerator { get; }

        /// <summary>
        /// Represents the current processing state of an iterative task. <see cref="PdnTaskState.NotYetRunning"/> is
        /// the default state.
        /// </summary>
        PdnTaskState State { get; set; }

        PdnTaskManager TaskManager { get; }
    }
}
