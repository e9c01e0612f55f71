/*
 * Saves a selection's interim transform matrix when the memento is built. On undo, a new memento
 * first captures the current interim transform to serve as redo. The saved matrix is then written
 * back. The write happens inside the selection's change scope, so the change is grouped under that
 * scope.
 */
using PaintDotNet.HistoryFramework;
using PaintDotNet.Rendering;

namespace PaintDotNet.HistoryMementos
{
    /// <summary>
    /// This HistoryMemento remembers the previous interim transform matrix of a Selection object.
    /// </summary>
    internal sealed class SelectionInterimTransformHistoryMemento
        : HistoryMemento
    {
        private readonly IHistoryWorkspace historyWorkspace;
        private readonly Matrix3x2Double interimTx;

        public SelectionInterimTransformHistoryMemento(string name, ImageResource image, IHistoryWorkspace historyWorkspace)
            : base(name, image)
        {
            this.historyWorkspace = historyWorkspace;
            this.interimTx = historyWorkspace.Selection.GetInterimTransform();
        }

        protected override HistoryMemento OnUndo(ProgressEventHandler progressCallback)
        {
            // This is built before the transform is reset so that redo keeps the matrix being
            // replaced.
            SelectionInterimTransformHistoryMemento redoHM = new SelectionInterimTransformHistoryMemento(
                this.Name,
                this.Image,
                this.historyWorkspace);

            using (this.historyWorkspace.Selection.UseChangeScope())
            {
                this.historyWorkspace.Selection.SetInterimTransform(this.interimTx);
            }

            return redoHM;
        }
    }
}
