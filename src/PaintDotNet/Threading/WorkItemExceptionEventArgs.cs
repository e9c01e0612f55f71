/*
 * Carries one work item's exception to exception handlers, plus a flag they set once they have
 * dealt with it; Get takes an instance from the pool, storing the info as the first value and the
 * flag as the second.
 */
using PaintDotNet.Collections;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Threading
{
    internal sealed class WorkItemExceptionEventArgs
        : PooledEventArgs<WorkItemExceptionEventArgs, WorkItemExceptionInfo, bool>
    {
        public static WorkItemExceptionEventArgs Get(WorkItemExceptionInfo info, bool handled = false)
        {
            return PooledEventArgs<WorkItemExceptionEventArgs, WorkItemExceptionInfo, bool>.Get(info, handled);
        }

        public WorkItemExceptionInfo Info => this.Value1;

        /// <summary>
        /// ParallelForEach1's handler sets this to true after recording Info.
        /// </summary>
        public bool Handled
        {
            get
            {
                return this.Value2;
            }

            set
            {
                this.Value2 = value;
            }
        }
    }
}
