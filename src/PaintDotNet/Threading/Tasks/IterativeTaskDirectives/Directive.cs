using PaintDotNet.Concurrency;
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Threading.Tasks.IterativeTaskDirectives
{
    /// <summary>
    /// What an iterative task yields between its steps: it says where and when the next step runs.
    /// </summary>
    public abstract class Directive
    {
        internal Directive()
        {
        }

        /// <summary>
        /// Arranges for <paramref name="nextStep"/> to run once, on the task's dispatcher.
        /// </summary>
        internal abstract void ScheduleNextStep(IIterativeTask task, Action nextStep);

        /// <summary>
        /// The next step runs on the same dispatcher after the work already queued there.
        /// </summary>
        public static Directive Continue { get; } = new ContinueDirective();

        /// <summary>
        /// The next step and those after it run on <paramref name="dispatcher"/>.
        /// </summary>
        public static Directive SwitchTo(IDispatcher dispatcher) => new SwitchToDirective(dispatcher);

        /// <summary>
        /// The next step runs on the task's dispatcher once <paramref name="async"/> has its
        /// outcome, whether success or error; the step reads the outcome itself.
        /// </summary>
        public static Directive WaitFor(IAsync async) => new WaitForDirective(async);

        private sealed class ContinueDirective
            : Directive
        {
            internal override void ScheduleNextStep(IIterativeTask task, Action nextStep)
            {
                IterativeTaskStepper.Queue(task, nextStep);
            }
        }

        private sealed class SwitchToDirective
            : Directive
        {
            private readonly IDispatcher dispatcher;

            public SwitchToDirective(IDispatcher dispatcher)
            {
                Validate.IsNotNull(dispatcher, nameof(dispatcher));
                this.dispatcher = dispatcher;
            }

            internal override void ScheduleNextStep(IIterativeTask task, Action nextStep)
            {
                task.Dispatcher = this.dispatcher;
                IterativeTaskStepper.Queue(task, nextStep);
            }
        }

        private sealed class WaitForDirective
            : Directive
        {
            private readonly IAsync async;

            public WaitForDirective(IAsync async)
            {
                Validate.IsNotNull(async, nameof(async));
                this.async = async;
            }

            internal override void ScheduleNextStep(IIterativeTask task, Action nextStep)
            {
                this.async.Receive(_ => IterativeTaskStepper.Queue(task, nextStep));
            }
        }
    }
}
