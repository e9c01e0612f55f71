/*
 * Abstract base for Direct2D wrappers that passes the native IUnknown pointer straight to
 * ComObjectRef.
 */
using PaintDotNet.SystemLayer.Native.arm64.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1;

internal abstract class D2DObject
    : ComObjectRef
{
    internal unsafe D2DObject(global::TerraFX.Interop.Windows.IUnknown* pD2DObject)
        : base(pD2DObject) 
    {
    }
}
