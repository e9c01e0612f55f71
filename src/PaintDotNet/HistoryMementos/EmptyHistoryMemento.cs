using PaintDotNet;
using PaintDotNet.HistoryFramework;

namespace PaintDotNet.HistoryMementos
{
    /// <summary>
    /// This HistoryMemento does absolutely nothing but it can be undone/redone.
    /// </summary>
    internal sealed class EmptyHistoryMemento
        : HistoryMemento
    {
        public EmptyHistoryMemento(string name, ImageResource image)
            : base(name, image)
        {
        }

        /// <summary>
        /// Undo changes nothing. It returns a fresh empty step with the same name and image so redo
        /// behaves alike.
        /// </summary>
        protected override HistoryMemento OnUndo(ProgressEventHandler progressCallback)
        {
            EmptyHistoryMemento redoHM = new EmptyHistoryMemento(this.Name, this.Image);
            return redoHM;
        }
    }
}
