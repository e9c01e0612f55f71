/*
 * Gives a typed CreateRef for five canvas interfaces. Each overload calls the untyped CreateRef
 * with the interface's own Type, then casts the result back to that interface. An explicit cast
 * throws InvalidCastException if the object returned does not implement the interface, and it lets
 * a null result through unchanged.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Canvas;

/// <summary>
/// Typed CreateRef overloads for the canvas interfaces, so callers get back the interface they
/// passed in instead of a bare object reference.
/// </summary>
internal static partial class CanvasObjectRefExtensionsInternal
{
    /// <summary>
    /// Asks the JIT to inline each wrapper, so the call site holds just the untyped call and the
    /// cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDocumentLayerOverlay CreateRef(this IDocumentLayerOverlay objectRef) => (IDocumentLayerOverlay)objectRef.CreateRef(typeof(IDocumentLayerOverlay));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ICanvasColorContext CreateRef(this ICanvasColorContext objectRef) => (ICanvasColorContext)objectRef.CreateRef(typeof(ICanvasColorContext));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDeviceBitmapPool CreateRef(this IDeviceBitmapPool objectRef) => (IDeviceBitmapPool)objectRef.CreateRef(typeof(IDeviceBitmapPool));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ISelectionMaskBitmaps CreateRef(this ISelectionMaskBitmaps objectRef) => (ISelectionMaskBitmaps)objectRef.CreateRef(typeof(ISelectionMaskBitmaps));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ISelectionMaskImages CreateRef(this ISelectionMaskImages objectRef) => (ISelectionMaskImages)objectRef.CreateRef(typeof(ISelectionMaskImages));
}
