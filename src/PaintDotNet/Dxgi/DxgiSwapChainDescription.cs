using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

/// <summary>
/// The description of a swap chain made for a window. Fields follow the member order of the native
/// DXGI_SWAP_CHAIN_DESC, with the HWND held as a pointer-sized integer and the BOOL as an int:
/// <see cref="DxgiSwapChain.Description"/> bit-casts the native struct into this one, so keep
/// their order and types. The members whose types are internal are internal too.
/// </summary>
public struct DxgiSwapChainDescription
{
    private DxgiModeDescription bufferDesc;
    private DxgiSampleDescription sampleDesc;
    private DxgiUsage bufferUsage;
    private int bufferCount;
    private nint outputWindow;
    /// <summary>
    /// A 4-byte Win32 BOOL: the setter stores 0 or 1, the getter takes any nonzero value as true.
    /// </summary>
    private int windowed;
    private DxgiSwapEffect swapEffect;
    private DxgiSwapChainFlags flags;

    internal DxgiModeDescription BufferDescription
    {
        readonly get => this.bufferDesc;
        set => this.bufferDesc = value;
    }

    internal DxgiSampleDescription SampleDescription
    {
        readonly get => this.sampleDesc;
        set => this.sampleDesc = value;
    }

    internal DxgiUsage BufferUsage
    {
        readonly get => this.bufferUsage;
        set => this.bufferUsage = value;
    }

    public int BufferCount
    {
        readonly get => this.bufferCount;
        set => this.bufferCount = value;
    }

    /// <summary>
    /// The handle of the window the swap chain presents to.
    /// </summary>
    public nint OutputWindow
    {
        readonly get => this.outputWindow;
        set => this.outputWindow = value;
    }

    public bool Windowed
    {
        readonly get => (BOOL)this.windowed;
        set => this.windowed = (BOOL)value;
    }

    internal DxgiSwapEffect SwapEffect
    {
        readonly get => this.swapEffect;
        set => this.swapEffect = value;
    }

    internal DxgiSwapChainFlags Flags
    {
        readonly get => this.flags;
        set => this.flags = value;
    }
}
