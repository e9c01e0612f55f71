using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Tools;

[Serializable]
internal abstract class TransactedToolChanges
    : ReferenceValue
{
    // MaxMaxRenderBounds gives us a nice convenient value to use in tools when we want a RectInt32 as large as will ever be needed
    private static readonly RectInt32 maxMaxRenderBounds = new RectInt32(0, 0, 524288, 524288);

    /// <summary>
    /// Spans 524288 (2^19) pixels per side from the origin, so only non-negative coordinates fall
    /// inside.
    /// </summary>
    public static RectInt32 MaxMaxRenderBounds => maxMaxRenderBounds;

    internal virtual void OnHistoryMementoFlushed()
    {
    }
}
