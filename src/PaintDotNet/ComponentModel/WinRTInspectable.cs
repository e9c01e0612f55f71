/*
 * Wraps a native IInspectable pointer as a ComObjectRef and reads the object's runtime class name
 * through a direct vtable call, copying the returned HSTRING into a managed string and then
 * deleting it. Create wraps a pointer already typed as IInspectable. TryCreate first queries an
 * IUnknown for IInspectable and gives null when the query fails. The proxy factories do the same
 * for an existing object ref.
 */
using System;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using TerraFX.Interop.WinRT;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.ComponentModel;

// Wraps a Windows Runtime object (IInspectable).
[ComObjectRefImpl<IInspectable>]
#pragma warning disable CA1001 // Types that own disposable fields should be disposable
internal class WinRTInspectable
    : ComObjectRef,
    IInspectableRef
{
    public unsafe WinRTInspectable(IInspectable* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// The object's runtime class name (IInspectable::GetRuntimeClassName), for example
    /// "Windows.UI.Composition.Compositor".
    /// </summary>
    public unsafe string RuntimeClassName
    {
        get
        {
            VerifyNotDisposed();

            IInspectable* pInspectable = (IInspectable*)DangerousGetNativeObjectNoAddRef();
            nint hClassName = 0;
            // GetRuntimeClassName is the fifth slot of IInspectable, after the three of IUnknown
            // and GetIids.
            HRESULT hr = ((delegate* unmanaged[MemberFunction]<IInspectable*, nint*, int>)pInspectable->lpVtbl[4])(pInspectable, &hClassName);
            // The pointer was taken without AddRef, so this wrapper must stay reachable until the
            // native call has returned, or a finalizer could release the object mid-call.
            GC.KeepAlive(this);
            // A failed call throws here, before the try block, so the finally never deletes a
            // string the call did not return.
            hr.ThrowOnError();

            try
            {
                uint length = 0;
                char* pszClassName = WindowsGetStringRawBuffer(hClassName, &length);
                // The length counts UTF-16 code units without the terminator; the checked cast
                // throws rather than wrap to a negative count.
                return new string(pszClassName, 0, checked((int)length));
            }
            finally
            {
                // The class name HSTRING belongs to the caller.
                _ = WindowsDeleteString(hClassName);
            }
        }
    }

    [DllImport("combase", ExactSpelling = true)]
    private static extern unsafe char* WindowsGetStringRawBuffer(nint hString, uint* pLength);

    [DllImport("combase", ExactSpelling = true)]
    private static extern int WindowsDeleteString(nint hString);

    internal static unsafe WinRTInspectable Create(IInspectable* pObject) => new(pObject);

    /// <summary>
    /// Returns null when the object does not support IInspectable.
    /// </summary>
    internal static unsafe WinRTInspectable? TryCreate(IUnknown* pUnknown)
    {
        // Disposing spTyped releases the reference that QueryInterface added, once Create has
        // already been handed the pointer.
        using var spTyped = default(ComPtr<IInspectable>);

        return pUnknown->QueryInterface(__uuidof<IInspectable>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? Create(spTyped.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IInspectable* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new WinRTInspectableProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spTyped = default(ComPtr<IInspectable>);

        return pUnknown->QueryInterface(__uuidof<IInspectable>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spTyped.Get(), proxyOptions)
            : null;
    }
}
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
