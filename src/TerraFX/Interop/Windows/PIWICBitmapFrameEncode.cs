namespace TerraFX.Interop.Windows;

/// <summary>
/// Wraps one raw IWICBitmapFrameEncode pointer, widening to IUnknown and void*. Reference counting
/// stays with the caller.
/// </summary>
public readonly unsafe ref struct PIWICBitmapFrameEncode
{
    private readonly IWICBitmapFrameEncode* p;

    /// <summary>
    /// Bit copy of the pointer into the wrapper. Adding another field would break this
    /// reinterpretation.
    /// </summary>
    public static implicit operator PIWICBitmapFrameEncode(IWICBitmapFrameEncode* p) => *(PIWICBitmapFrameEncode*)&p;

    public static implicit operator IWICBitmapFrameEncode*(PIWICBitmapFrameEncode p) => p.p;

    public static implicit operator IUnknown*(PIWICBitmapFrameEncode p) => (IUnknown*)p.p;

    public static implicit operator void*(PIWICBitmapFrameEncode p) => p.p;
}
