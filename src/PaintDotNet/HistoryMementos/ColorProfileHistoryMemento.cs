/*
 * Records a document's color profile so that changing it can be undone. The constructor reads the
 * document's current color context and keeps its profile bytes, or null when the document has no
 * color context. On undo, a fresh memento first captures the current profile to serve as the redo
 * step. The saved bytes are then turned back into a color context, or null, and applied to the
 * document.
 */
using PaintDotNet.HistoryFramework;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.HistoryMementos
{
    internal sealed class ColorProfileHistoryMemento 
        : HistoryMemento
    {
        private readonly IHistoryWorkspace historyWorkspace;

        [Serializable]
        private sealed class ColorProfileHistoryMementoData 
            : HistoryMementoData
        {
            public byte[]? ProfileBytes { get; }

            public ColorProfileHistoryMementoData(byte[]? profileBytes)
            {
                this.ProfileBytes = profileBytes;
            }
        }

        public ColorProfileHistoryMemento(
            string name, 
            ImageResource image,
            IHistoryWorkspace historyWorkspace)
            : base(name, image)
        {
            this.historyWorkspace = historyWorkspace;

            var document = historyWorkspace.Document.NotNull("historyWorkspace.Document");

            using (IColorContext? colorContext = document.GetColorContextRaw())
            {
                this.Data = new ColorProfileHistoryMementoData(colorContext?.GetProfileBytes().ToArray());
            }
        }

        protected override HistoryMemento OnUndo(ProgressEventHandler progressCallback)
        {
            // The redo memento must be built before the document changes, so that it captures the
            // profile being replaced and not the one being restored.
            ColorProfileHistoryMemento redoHM = new ColorProfileHistoryMemento(
                this.Name,
                this.Image,
                this.historyWorkspace);

            var data = ((ColorProfileHistoryMementoData)this.Data.NotNull("this.Data"));

            // Null bytes mean the document had no color context, so null is passed on.
            using (IColorContext? colorContext = data.ProfileBytes is not null
                ? ImagingFactory.Instance.CreateColorContext(data.ProfileBytes) 
                : null)
            {
                this.historyWorkspace.Document.SetColorContext(colorContext);
                return redoHM;
            }
        }
    }
}
