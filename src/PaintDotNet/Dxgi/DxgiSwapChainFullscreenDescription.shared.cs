/*
 * Mutable value type holding the refresh rate, scanline ordering, scaling and windowed mode of a
 * full-screen swap chain.
 */
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal struct DxgiSwapChainFullscreenDescription
{
    private DxgiRational refreshRate;
    private DxgiModeScanlineOrder scanlineOrdering;
    private DxgiModeScaling scaling;
    /// <summary>
    /// Stores a Win32 BOOL; Windowed reads any nonzero value as true and writes 1 or 0.
    /// </summary>
    private int windowed;

    public DxgiRational RefreshRate
    {
        readonly get => this.refreshRate;
        set => this.refreshRate = value;
    }

    public DxgiModeScanlineOrder ScanlineOrdering
    {
        readonly get => this.scanlineOrdering;
        set => this.scanlineOrdering = value;
    }

    public DxgiModeScaling Scaling
    {
        readonly get => this.scaling;
        set => this.scaling = value;
    }

    public bool Windowed
    {
        readonly get => (BOOL)this.windowed;
        set => this.windowed = (BOOL)value;
    }
}
