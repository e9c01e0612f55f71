namespace TerraFX.Interop.Windows;

/// <summary>
/// Wraps one raw IWICBitmapFrameChainReader pointer, widening to IUnknown and void*. Reference
/// counting stays with the caller.
/// </summary>
public readonly unsafe ref struct PIWICBitmapFrameChainReader
{
    private readonly IWICBitmapFrameChainReader* p;

    /// <summary>
    /// Bit copy of the pointer into the wrapper. Adding another field would break this
    /// reinterpretation.
    /// </summary>
    public static implicit operator PIWICBitmapFrameChainReader(IWICBitmapFrameChainReader* p) => *(PIWICBitmapFrameChainReader*)&p;

    public static implicit operator IWICBitmapFrameChainReader*(PIWICBitmapFrameChainReader p) => p.p;

    public static implicit operator IUnknown*(PIWICBitmapFrameChainReader p) => (IUnknown*)p.p;

    public static implicit operator void*(PIWICBitmapFrameChainReader p) => p.p;
}
