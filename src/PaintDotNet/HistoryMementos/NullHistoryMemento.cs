/*
 * Marks a history step that cannot be undone. Calling OnUndo on it always throws
 * InvalidOperationException.
 */
using PaintDotNet.HistoryFramework;
using System;

namespace PaintDotNet.HistoryMementos
{
    internal sealed class NullHistoryMemento
        : HistoryMemento
    {
        public NullHistoryMemento(string name, ImageResource image)
            : base(name, image)
        {
        }

        protected override HistoryMemento OnUndo(ProgressEventHandler progressCallback)
        {
            throw new InvalidOperationException("NullHistoryMementos are not undoable");
        }
    }
}
