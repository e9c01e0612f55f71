using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

/// <summary>
/// Creates a COM object for a managed object, as CoCreateInstance does for a class: the outer
/// IUnknown when aggregated (or null), the managed object, the IID asked for, and where the
/// interface goes. Returns an HRESULT.
/// </summary>
internal unsafe delegate int CoCreateInstanceDelegate(void* pUnkOuter, object @object, Guid* riid, void** ppvObject);

internal readonly partial struct ComObjectFactory
{
    /// <summary>
    /// Calls whichever of the function pointer and the delegate this factory was made with.
    /// </summary>
    public unsafe HRESULT CreateInstance(IUnknown* pUnkOuter, object? @object, Guid* riid, void** ppvObject)
    {
        if (this.invokePtr is not null)
        {
            return this.invokePtr(pUnkOuter, @object!, riid, ppvObject);
        }

        if (this.invokeDelegate is not null)
        {
            return this.invokeDelegate(pUnkOuter, @object!, riid, ppvObject);
        }

        // A default-constructed factory has neither.
        return unchecked((int)0x8000FFFF); // E_UNEXPECTED
    }
}
