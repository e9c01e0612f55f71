using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Composition;

/// <summary>
/// Methods that apply to <see cref="IObjectRef"/>-derived types, used by the Paint.NET
/// Composition implementation.
/// </summary>
public static class CompositionObjectRefExtensions
{
    /// <summary>
    /// Returns a new reference typed as the same interface; the caller owns and must dispose it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ICompositorDesktopInterop CreateRef(this ICompositorDesktopInterop objectRef)
    {
        return (ICompositorDesktopInterop)objectRef.CreateRef(typeof(ICompositorDesktopInterop));
    }

    /// <summary>
    /// Returns a new reference, not the same object; the caller must dispose it separately.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ICompositorInterop CreateRef(this ICompositorInterop objectRef)
    {
        return (ICompositorInterop)objectRef.CreateRef(typeof(ICompositorInterop));
    }
}
