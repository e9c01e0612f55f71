using System;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

internal static partial class ComObject
{
    /// <summary>
    /// The object's T interface, asked for with QueryInterface: the pointer carries the reference
    /// that the query added, which the caller gives back (the wrappers that derive from another
    /// interface's wrapper release it once their base constructor has taken its own). Throws when
    /// the object does not support T.
    /// </summary>
    public static unsafe T* GetInterfacePointer<T>(void* pObject)
        where T : unmanaged, IUnknown.Interface
    {
        if (pObject == null)
        {
            throw new ArgumentNullException(nameof(pObject));
        }

        T* pInterface = null;
        ((IUnknown*)pObject)->QueryInterface(__uuidof<T>(), (void**)&pInterface).ThrowOnError();
        return pInterface;
    }
}
