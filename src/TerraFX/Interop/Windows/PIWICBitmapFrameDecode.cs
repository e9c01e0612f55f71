namespace TerraFX.Interop.Windows;

/// <summary>
/// Wraps one raw IWICBitmapFrameDecode pointer, widening to IWICBitmapSource, IUnknown and void*.
/// Reference counting stays with the caller.
/// </summary>
public readonly unsafe ref struct PIWICBitmapFrameDecode
{
    private readonly IWICBitmapFrameDecode* p;

    /// <summary>
    /// Bit copy of the pointer into the wrapper. Adding another field would break this
    /// reinterpretation.
    /// </summary>
    public static implicit operator PIWICBitmapFrameDecode(IWICBitmapFrameDecode* p) => *(PIWICBitmapFrameDecode*)&p;

    public static implicit operator IWICBitmapFrameDecode*(PIWICBitmapFrameDecode p) => p.p;

    public static implicit operator IWICBitmapSource*(PIWICBitmapFrameDecode p) => (IWICBitmapSource*)p.p;

    public static implicit operator IUnknown*(PIWICBitmapFrameDecode p) => (IUnknown*)p.p;

    public static implicit operator void*(PIWICBitmapFrameDecode p) => p.p;
}
