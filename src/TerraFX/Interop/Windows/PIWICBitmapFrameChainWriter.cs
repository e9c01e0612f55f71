namespace TerraFX.Interop.Windows;

/// <summary>
/// Wraps one raw IWICBitmapFrameChainWriter pointer, widening to IUnknown and void*. Reference
/// counting stays with the caller.
/// </summary>
public readonly unsafe ref struct PIWICBitmapFrameChainWriter
{
    private readonly IWICBitmapFrameChainWriter* p;

    /// <summary>
    /// Bit copy of the pointer into the wrapper. Adding another field would break this
    /// reinterpretation.
    /// </summary>
    public static implicit operator PIWICBitmapFrameChainWriter(IWICBitmapFrameChainWriter* p) => *(PIWICBitmapFrameChainWriter*)&p;

    public static implicit operator IWICBitmapFrameChainWriter*(PIWICBitmapFrameChainWriter p) => p.p;

    public static implicit operator IUnknown*(PIWICBitmapFrameChainWriter p) => (IUnknown*)p.p;

    public static implicit operator void*(PIWICBitmapFrameChainWriter p) => p.p;
}
