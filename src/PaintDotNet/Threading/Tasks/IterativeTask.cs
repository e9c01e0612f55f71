/*
 * Defines an iterative task that produces no result value, made either by subclassing or from a
 * delegate through Create. The delegate is handed the task itself once OnExecute is enumerated,
 * and each directive it yields is passed on unchanged.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.Threading.Tasks
{
    public abstract class IterativeTask
        : IterativeTask<Functional.Unit>
    {
        /// <summary>
        /// Create only stores the delegate, so the delegate is not called and no enumerator exists
        /// until OnExecute is enumerated.
        /// </summary>
        public static IterativeTask Create(
            PdnTaskManager taskManager,
            Func<PdnTask, IEnumerator<IterativeTaskDirectives.Directive>> taskEnumFn)
        {
            return new IterativeTaskAnon(taskManager, taskEnumFn);
        }

        protected IterativeTask(
            PdnTaskManager taskManager)
            : base(taskManager)
        {
        }

        private sealed class IterativeTaskAnon
            : IterativeTask
        {
            private readonly Func<PdnTask, IEnumerator<IterativeTaskDirectives.Directive>> taskEnumFn;

            public IterativeTaskAnon(
                PdnTaskManager taskManager,
                Func<PdnTask, IEnumerator<IterativeTaskDirectives.Directive>> taskEnumFn)
                : base(taskManager)
            {
                this.taskEnumFn = taskEnumFn;
            }

            protected override IEnumerator<IterativeTaskDirectives.Directive> OnExecute()
            {
                // The using block disposes the delegate's enumerator when it finishes and also
                // when the outer iterator is disposed early, so the enumerator's own finally
                // blocks still run.
                using (IEnumerator<IterativeTaskDirectives.Directive> directives = this.taskEnumFn(this))
                {
                    while (directives.MoveNext())
                    {
                        yield return directives.Current;
                    }
                }
            }
        }
    }
}
