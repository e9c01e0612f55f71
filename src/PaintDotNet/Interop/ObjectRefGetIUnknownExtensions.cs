using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

/// <summary>
/// The extension forms of <see cref="ComObject.GetIUnknown(object, Guid, void**)"/> that the
/// wrappers and CCWs call on the object references they hand to native code.
/// </summary>
internal static class ObjectRefGetIUnknownExtensions
{
    public static unsafe HRESULT GetIUnknown(this IObjectRef objectRef, Guid iid, void** ppvObject)
    {
        return ComObject.GetIUnknown(objectRef, iid, ppvObject);
    }

    public static unsafe HRESULT GetIUnknown<T>(this IObjectRef objectRef, T** ppObject)
        where T : unmanaged, IUnknown.Interface
    {
        return ComObject.GetIUnknown(objectRef, ppObject);
    }

    public static unsafe HRESULT GetIUnknown<T>(this IObjectRef objectRef, ComPtr<T>* ppObject)
        where T : unmanaged, IUnknown.Interface
    {
        return ComObject.GetIUnknown(objectRef, ppObject);
    }
}
