/*
 * Render target tied to a device context. BindDC takes the hdc handle and the RectInt32
 * sub-rectangle that the target uses.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    [NativeInterfaceID("1c51bc64-de61-46fd-9899-63a5d8f03950")]
    public interface IDCRenderTarget
        : IRenderTarget
    {
        void BindDC(IntPtr hdc, RectInt32 subRect);
    }
}
