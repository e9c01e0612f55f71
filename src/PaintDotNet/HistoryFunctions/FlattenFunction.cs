/*
 * Flattens the workspace's document into a new one and returns a compound undo memento for it.
 * Mementos for the current selection, when it is non-empty, and for the old document are built
 * lazily and prefetched before the memory-heavy flatten. If any of them failed, a non-fatal
 * exception is thrown before the workspace changes. Only then is the selection cleared, the
 * flattened document swapped in and the selection restored.
 */
using PaintDotNet.Collections;
using PaintDotNet.Functional;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Resources;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.HistoryFunctions
{
    internal sealed class FlattenFunction
        : HistoryFunction
    {
        public FlattenFunction()
            : base(ActionFlags.None)
        {
        }

        protected override HistoryMemento OnExecute(IHistoryWorkspace historyWorkspace)
        {
            var oldDocument = historyWorkspace.Document.NotNull("historyWorkspace.Document");
            var deferredMementos = new List<Result<HistoryMemento>>();
            var savedSelection = historyWorkspace.Selection.Save();

            if (!savedSelection.IsEmpty)
            {
                var selectionMementoResult = LazyResult.New<HistoryMemento>(
                    () => new SelectionHistoryMemento(null, null, historyWorkspace, savedSelection));

                deferredMementos.Add(selectionMementoResult);
            }

            var replaceMementoResult = LazyResult.New<HistoryMemento>(
                () => new ReplaceDocumentHistoryMemento(null, null, historyWorkspace, oldDocument));

            deferredMementos.Add(replaceMementoResult);

            // Prefetching builds each memento now, while the old document and selection are still
            // in place, so any creation error is caught by the IsError check below.
            deferredMementos.ForEach(lm => lm.Prefetch());

            var newDocument = RetryManager.RunMemorySensitiveOperation(() => oldDocument.Flatten());
            var errors = deferredMementos.Where(lm => lm.IsError).Select(lm => lm.Error);

            if (errors.Any())
            {
                throw new HistoryFunctionNonFatalException(new AggregateException(errors));
            }

            var result = new CompoundHistoryMemento(
                PdnResources.GetString("FlattenFunction.Name"),
                UIImageResource.Get("Icons.MenuImageFlattenIcon").ImageResource,
                deferredMementos.Select(lm => lm.Value));

            // Every check that can throw comes before this point; the workspace is modified only
            // after it.
            EnterCriticalRegion();

            if (!savedSelection.IsEmpty)
            {
                historyWorkspace.Selection.Reset();
            }

            historyWorkspace.Document = newDocument;

            if (!savedSelection.IsEmpty)
            {
                // This memento is created while the selection is still reset, so it records the
                // empty selection. It is appended after the earlier mementos.
                var deselectMemento = new SelectionHistoryMemento(null, null, historyWorkspace);
                historyWorkspace.Selection.Restore(savedSelection);
                result.AddMemento(deselectMemento);
            }

            return result;
        }
    }
}
