/*
 * Contract for running an effect render over TileCount tiles. Start begins a run with an
 * EffectConfigToken. The StartingRendering, RenderedTile, and FinishedRendering events report its
 * progress. Abort and AbortAsync stop the run, Join waits for it, and Aborted tells whether it was
 * stopped. The render scan lists come wrapped in Result values. NotifyUIIsInitialized is a
 * separate call that tells the driver its UI is ready.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Functional;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects;

internal interface IEffectDriver
    : IDisposable,
      IIsDisposed
{
    bool Aborted { get; }
    int TileCount { get; }
    IEffectRenderer EffectRenderer { get; }
    IReadOnlyBitmapEffectRenderInfo BitmapEffectRenderInfo { get; }
    Result<IReadOnlyList<RectInt32>> AllRenderScansLazy { get; }
    Result<IReadOnlyList<RectInt32>> RenderScans { get; }
    event EventHandler FinishedRendering;
    event RenderedTileEventHandler RenderedTile;
    event EventHandler StartingRendering;
    void Abort();
    void AbortAsync();
    void Join();
    void Start(EffectConfigToken effectToken);
    void NotifyUIIsInitialized();
}
