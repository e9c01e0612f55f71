/*
 * Shorthand overloads that fix the type argument to IObjectRef and forward to the generic
 * TryCreateObjectRef and CreateObjectRef.
 */
using PaintDotNet.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PaintDotNet.Interop;

public static partial class CustomQueryInterfaceExtensions
{
    public static IObjectRef? TryCreateObjectRef(
        this ICustomQueryInterface customQI)
    {
        return customQI.TryCreateObjectRef<IObjectRef>();
    }

    /// <summary>
    /// A non-null receiver is declared to give a non-null result.
    /// </summary>
    [return: NotNullIfNotNull(nameof(customQI))]
    public static IObjectRef? CreateObjectRef(
        this ICustomQueryInterface customQI)
    {
        return customQI.CreateObjectRef<IObjectRef>();
    }
}
