/*
 * Undoes a move of one layer in the document's layer list from one index to another. The
 * constructor keeps both indices and checks that each is a valid index into the current layer
 * list. Undo first builds a redo memento with the indices swapped. It then moves the layer back
 * and invalidates the document.
 */
using PaintDotNet.HistoryFramework;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace PaintDotNet.HistoryMementos
{
    internal sealed class MoveLayerHistoryMemento 
        : HistoryMemento
    {
        private readonly IHistoryWorkspace historyWorkspace;
        private readonly int oldIndex;
        private readonly int newIndex;

        #region Constructors

        public MoveLayerHistoryMemento(
            string name, 
            ImageResource image,
            IHistoryWorkspace historyWorkspace,
            int oldIndex,
            int newIndex)
            : base(name, image)
        {
            this.historyWorkspace = historyWorkspace;

            this.oldIndex = oldIndex;
            this.newIndex = newIndex;

            // Both indices must lie in [0, Layers.Count). With 3 layers, 0 to 2 are valid and 3
            // throws.
            if (this.oldIndex < 0 || this.oldIndex >= this.historyWorkspace.Document.Layers.Count) 
            {
                throw new ArgumentOutOfRangeException("oldIndex");
            }

            if (this.newIndex < 0 || this.newIndex >= this.historyWorkspace.Document.Layers.Count) 
            {
                throw new ArgumentOutOfRangeException("newIndex");
            }
        }
        #endregion

        protected override HistoryMemento OnUndo(ProgressEventHandler progressCallback)
        {
            // Swapping the indices makes redo the mirror image. If the original move was 0 to 2,
            // undo moves 2 to 0, and the redo memento then has oldIndex 2 and newIndex 0, so its
            // own undo moves 0 to 2 again.
            MoveLayerHistoryMemento redoHM = new MoveLayerHistoryMemento(this.Name, 
                                                                         this.Image, 
                                                                         this.historyWorkspace,
                                                                         this.newIndex,
                                                                         this.oldIndex);

            this.historyWorkspace.Document.Layers.Move(this.newIndex, this.oldIndex);
            // Invalidate is called after the move so that the document redraws with the new layer
            // order.
            this.historyWorkspace.Document.Invalidate();

            return redoHM;
        }
    }
}
