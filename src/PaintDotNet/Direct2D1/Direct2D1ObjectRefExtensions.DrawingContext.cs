using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Provides helpful extensions for types in <see cref="PaintDotNet.Direct2D1"/>
/// </summary>
public static partial class Direct2D1ObjectRefExtensions
{
    /// <summary>
    /// Creates a new <see cref="IDeviceContext2"/> reference from an existing one.
    /// </summary>
    /// <param name="objectRef">The object reference to copy.</param>
    /// <returns>A new <see cref="IDeviceContext2"/> reference.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDeviceContext2 CreateRef(this IDeviceContext2 objectRef) => (IDeviceContext2)objectRef.CreateRef(typeof(IDeviceContext2));

    /// <summary>
    /// Creates a new <see cref="IDrawingContext"/> reference from an existing one.
    /// </summary>
    /// <param name="objectRef">The object reference to copy.</param>
    /// <returns>A new <see cref="IDrawingContext"/> reference.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDrawingContext CreateRef(this IDrawingContext objectRef) => (IDrawingContext)objectRef.CreateRef(typeof(IDrawingContext));
}
