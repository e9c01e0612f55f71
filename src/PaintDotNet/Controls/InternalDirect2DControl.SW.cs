/*
 * Base for software-only rendering: the window's Direct2D device context and hardware rendering
 * are turned off, and PresentOptions.Immediately is added to the inherited present options.
 */
using PaintDotNet.Composition;
using PaintDotNet.Direct2D1;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Rendering;
using PaintDotNet.Win32;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Controls;

internal abstract class InternalDirect2DControlSW
    : InternalDirect2DControl
{
    protected InternalDirect2DControlSW()
    {
        // We're software-only: we don't want to enable hardware rendering.
        this.HwndDeviceContextEnabled = false;
        this.HwndAllowHardwareRendering = false;
        this.HwndPresentOptions |= PresentOptions.Immediately;
    }
}
