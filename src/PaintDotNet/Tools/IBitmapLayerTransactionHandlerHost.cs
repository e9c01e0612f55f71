using PaintDotNet.Functional;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Tools;

/// <summary>
/// What a tool that draws on the active bitmap layer gives the transaction handler that renders,
/// previews and commits its changes: the document and layer it works on, the selection that clips
/// it, its settings, and for a given set of changes the content to blend onto the layer, how to
/// blend it and where it may reach. The tools implement it explicitly and relay their own members.
/// </summary>
internal interface IBitmapLayerTransactionHandlerHost<TTool, TChanges>
    where TTool : TransactedTool<TTool, TChanges>
    where TChanges : TransactedToolChanges<TChanges, TTool>
{
    Document Document { get; }

    Selection Selection { get; }

    AppSettings.ToolsSection ToolSettings { get; }

    BitmapLayer ActiveLayer { get; }

    int ActiveLayerIndex { get; }

    IHistoryWorkspace HistoryWorkspace { get; }

    /// <summary>
    /// Whether the rendered content is kept in a tile cache, so that changes which leave it alone
    /// (moving a handle of the selection, say) do not render it again.
    /// </summary>
    bool EnableContentCaching => false;

    /// <summary>
    /// The edge of the content cache's tiles, as a power of two (7: 128 pixels).
    /// </summary>
    int GetContentCacheTileEdgeLog2(TChanges changes) => 7;

    /// <summary>
    /// A tool that draws its changes over the layer by itself (the move tool) says so here and
    /// makes the overlay in CreateCustomLayerOverlay.
    /// </summary>
    bool HasCustomLayerOverlay => false;

    IBitmapLayerToolLayerOverlay<TTool, TChanges> CreateCustomLayerOverlay(BitmapLayer layer, TChanges changes)
    {
        throw new NotSupportedException("This tool has no custom layer overlay");
    }

    /// <summary>
    /// Shows the custom layer overlay in place of the layer (none: the layer itself again). A tool
    /// whose changes are drawn onto the layer has nothing to show.
    /// </summary>
    void SetLayerOverlay(BitmapLayer layer, PaintDotNet.Canvas.IDocumentLayerOverlay? overlay)
    {
    }

    ContentBlendMode GetContentBlendMode(TChanges changes);

    /// <summary>
    /// The content of the changes, in layer coordinates; the sources are blended onto the layer in
    /// order.
    /// </summary>
    IEnumerable<IMaskedBitmapSource> CreateContentSources(BitmapLayer layer, TChanges changes);

    /// <summary>
    /// The rectangle the content is clipped to, and a mask within it (the selection's) that is
    /// made only when rendering needs it; no mask when the rectangle alone clips.
    /// </summary>
    void GetContentClip(TChanges changes, out RectInt32 clipRect, out Result<IBitmapSource<ColorAlpha8>> lazyClipMaskSource);

    /// <summary>
    /// The bounds that may differ between the layer as the old changes left it and as the new ones
    /// leave it (all of the new changes' reach when there are no old ones).
    /// </summary>
    RectInt32 GetDifferentialMaxBounds(TChanges? oldChanges, TChanges newChanges);
}
