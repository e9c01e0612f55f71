using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Display;

/// <summary>
/// <see cref="IObjectRef"/> extensions for types in <see cref="PaintDotNet.Display"/>.
/// </summary>
public static class DisplayObjectRefExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IDisplayInformation CreateRef(this IDisplayInformation objectRef)
    {
        return (IDisplayInformation)objectRef.CreateRef(typeof(IDisplayInformation));
    }
}
