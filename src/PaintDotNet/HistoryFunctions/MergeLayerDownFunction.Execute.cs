using PaintDotNet.HistoryMementos;
using PaintDotNet.Rendering;

namespace PaintDotNet.HistoryFunctions;

internal sealed partial class MergeLayerDownFunction
{
    /// <summary>
    /// Blends the layer at layerIndex onto the one below it (with its blend mode and opacity, if it
    /// is visible), removes it, and makes the one below active. The bottom layer has nothing to
    /// merge into, so nothing changes.
    /// </summary>
    protected override unsafe HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
    {
        Document document = historyWorkspace.Document;

        if (this.layerIndex < 1 || this.layerIndex >= document.Layers.Count)
        {
            return null;
        }

        BitmapLayer top = (BitmapLayer)document.Layers[this.layerIndex];
        BitmapLayer bottom = (BitmapLayer)document.Layers[this.layerIndex - 1];

        // Recorded first: the bottom layer's pixels before the blend.
        BitmapHistoryMemento bottomMemento = new(null, null, historyWorkspace, this.layerIndex - 1);

        EnterCriticalRegion();

        if (top.Visible && top.Opacity != 0)
        {
            CompositionOp op = LayerBlendModeUtil.CreateCompositionOp(top.BlendMode, top.Opacity);
            Surface dst = bottom.Surface;
            Surface src = top.Surface;

            for (int y = 0; y < document.Height; ++y)
            {
                op.Apply(dst.GetRowPointerUnchecked(y), src.GetRowPointerUnchecked(y), document.Width);
            }
        }

        document.Layers.RemoveAt(this.layerIndex);
        DeleteLayerHistoryMemento deleteMemento = new(null, null, historyWorkspace, top, this.layerIndex);
        historyWorkspace.ActiveLayerIndex = this.layerIndex - 1;
        bottom.Invalidate();

        // Undone in reverse: the top layer comes back, then the bottom layer's pixels.
        return new CompoundHistoryMemento(StaticName, StaticImage, [bottomMemento, deleteMemento]);
    }
}
