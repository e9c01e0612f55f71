using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Canvas;

/// <summary>
/// Typed CreateRef overloads for the canvas interfaces, so callers get back the interface they
/// passed in instead of a bare object reference.
/// </summary>
internal static partial class CanvasObjectRefExtensionsInternal
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDocumentLayerOverlay CreateRef(this IDocumentLayerOverlay objectRef) => (IDocumentLayerOverlay)objectRef.CreateRef(typeof(IDocumentLayerOverlay));
}
