using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

/// <summary>
/// Makes the COM-callable wrapper of a managed object for the interface riid, aggregated in
/// pUnkOuter when that is not null; returns the HRESULT (E_NOINTERFACE when this factory does not
/// serve riid).
/// </summary>
internal unsafe delegate int CoCreateInstanceDelegate(void* pUnkOuter, object @object, Guid* riid, void** ppvObject);

internal readonly partial struct ComObjectFactory
{
    /// <summary>
    /// Calls whichever of the two forms this factory was made with.
    /// </summary>
    public unsafe HRESULT CreateInstance(IUnknown* pUnkOuter, object? @object, Guid* riid, void** ppvObject)
    {
        return this.invokePtr is not null
            ? (HRESULT)this.invokePtr(pUnkOuter, @object!, riid, ppvObject)
            : (HRESULT)this.invokeDelegate(pUnkOuter, @object!, riid, ppvObject);
    }
}
