/*
 * Wraps a native Direct2D layer behind IDeviceLayer, exposing only its size, which is read through
 * a self handle on each access.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.IO;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using DX = TerraFX.Interop.DirectX;

#pragma warning disable IDE0059 // Unnecessary expression value

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1Layer>]
internal partial class D2D1Layer
    : D2D1Resource,
      IDeviceLayer
{
    public unsafe D2D1Layer(ID2D1Layer* pObject)
        : base((ID2D1Resource*)(PID2D1Layer)pObject)
    {
    }

    public unsafe SizeFloat Size
    {
        get
        {
            using var self = AcquireSelfHandle();
            var size = self.pD2D1Layer->GetSize();
            // Safe.As reinterprets D2D_SIZE_F in place, so SizeFloat must keep its
            // width-then-height float layout.
            return Safe.As<DX.D2D_SIZE_F, SizeFloat>(ref size);
        }
    }
}
