/*
 * Serves as the common abstract base for the Direct3D 11 wrappers and passes their IUnknown
 * pointer to ComObjectRef.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using ComponentModel = PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct3D11
{
    internal abstract class D3D11Object
        : ComponentModel.ComObjectRef
    {
        internal unsafe D3D11Object(IUnknown* pD3D11Object)
            : base(pD3D11Object)
        {
        }
    }
}
