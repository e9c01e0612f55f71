using PaintDotNet.ComponentModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

public static partial class CustomQueryInterfaceExtensions
{
    /// <summary>
    /// Asks the object for its IUnknown and wraps it as TInterface. Returns null when the object
    /// gives no IUnknown or the wrapper does not support TInterface.
    /// </summary>
    public static unsafe TInterface? TryCreateObjectRef<TInterface>(
        this ICustomQueryInterface customQI)
        where TInterface : class, IObjectRef
    {
        Guid iid = __uuidof<IUnknown>();
        if (customQI.GetInterface(ref iid, out nint pUnknown) != CustomQueryInterfaceResult.Handled || pUnknown == 0)
        {
            return null;
        }

        try
        {
            // The wrapper takes a reference of its own, so the one GetInterface added is released.
            return ComObjectRef.TryCreateRef<TInterface>((void*)pUnknown);
        }
        finally
        {
            Marshal.Release(pUnknown);
        }
    }

    /// <summary>
    /// As TryCreateObjectRef, but throws InterfaceNotSupportedException when TInterface cannot be
    /// had; null only when customQI is null.
    /// </summary>
    [return: NotNullIfNotNull(nameof(customQI))]
    public static TInterface? CreateObjectRef<TInterface>(
        this ICustomQueryInterface? customQI)
        where TInterface : class, IObjectRef
    {
        if (customQI is null)
        {
            return null;
        }

        return customQI.TryCreateObjectRef<TInterface>()
            ?? throw new InterfaceNotSupportedException(typeof(TInterface));
    }
}
