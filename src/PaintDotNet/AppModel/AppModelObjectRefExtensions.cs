/*
 * Typed shorthand for the Type-taking CreateRef, which returns an untyped reference.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.AppModel;

public static class AppModelObjectRefExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPluginInfo CreateRef(this IPluginInfo objectRef) => (IPluginInfo)objectRef.CreateRef(typeof(IPluginInfo));
}
