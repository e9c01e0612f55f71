namespace TerraFX.Interop.Windows;

/// <summary>
/// Wraps one raw IWICBitmap pointer, widening to IWICBitmapSource, IUnknown and void*. Reference
/// counting stays with the caller.
/// </summary>
public readonly unsafe ref struct PIWICBitmap
{
    private readonly IWICBitmap* p;

    /// <summary>
    /// Bit copy of the pointer into the wrapper. Adding another field would break this
    /// reinterpretation.
    /// </summary>
    public static implicit operator PIWICBitmap(IWICBitmap* p) => *(PIWICBitmap*)&p;

    public static implicit operator IWICBitmap*(PIWICBitmap p) => p.p;

    public static implicit operator IWICBitmapSource*(PIWICBitmap p) => (IWICBitmapSource*)p.p;

    public static implicit operator IUnknown*(PIWICBitmap p) => (IUnknown*)p.p;

    public static implicit operator void*(PIWICBitmap p) => p.p;
}
