using PaintDotNet;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using PaintDotNet.Tools;

namespace Editor.Tests;

// A tool's side of the bitmap layer transaction handler, as the tools relay it, on a document
// whose first layer is the active one; each test's tool gives its content.
internal abstract class LayerToolHost<TTool, TChanges>(Document document) : IBitmapLayerTransactionHandlerHost<TTool, TChanges>, IHistoryWorkspace
    where TTool : TransactedTool<TTool, TChanges>
    where TChanges : TransactedToolChanges<TChanges, TTool>
{
    public Document Document { get; set; } = document;
    public Selection Selection { get; } = new();
    public AppSettings.ToolsSection ToolSettings => PaintDotNet.Settings.App.ToolSettings.Null;
    public BitmapLayer ActiveLayer => (BitmapLayer)Document.Layers[0];
    Layer IHistoryWorkspace.ActiveLayer => ActiveLayer;
    public int ActiveLayerIndex { get; set; }
    public IHistoryWorkspace HistoryWorkspace => this;
    public abstract ContentBlendMode GetContentBlendMode(TChanges changes);
    public abstract IEnumerable<IMaskedBitmapSource> CreateContentSources(BitmapLayer layer, TChanges changes);
    public void GetContentClip(TChanges changes, out RectInt32 clipRect, out PaintDotNet.Functional.Result<IBitmapSource<ColorAlpha8>> lazyClipMaskSource) => throw new NotSupportedException();
    public RectInt32 GetDifferentialMaxBounds(TChanges? oldChanges, TChanges newChanges) => ActiveLayer.Bounds;
}
