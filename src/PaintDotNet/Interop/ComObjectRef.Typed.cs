using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

internal partial class ComObjectRef
{
    /// <summary>
    /// For wrappers that pass their own interface pointer (IDWriteNumberSubstitution*, ...) to the
    /// base: every COM interface starts with IUnknown's vtable, so the pointer is taken as IUnknown*.
    /// </summary>
    protected unsafe ComObjectRef(void* pObject)
        : this((IUnknown*)pObject)
    {
    }
}
