/*
 * Typed CreateRef extensions for three drawing-context interfaces. Each passes its own interface
 * type to the object's CreateRef(Type) and casts the returned object back to that interface, so
 * the caller keeps the same static type.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

public static class Direct2D1ObjectRefExtensions
{
    /// <summary>
    /// Marked for aggressive inlining, like the other two overloads, so each is little more than
    /// the inner call plus a cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDrawingContext CreateRef(this IDrawingContext objectRef)
    {
        return (IDrawingContext)(objectRef.CreateRef(typeof(IDrawingContext)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDrawingContext1 CreateRef(this IDrawingContext1 objectRef)
    {
        return (IDrawingContext1)(objectRef.CreateRef(typeof(IDrawingContext1)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDrawingContext2 CreateRef(this IDrawingContext2 objectRef)
    {
        return (IDrawingContext2)(objectRef.CreateRef(typeof(IDrawingContext2)));
    }
}
