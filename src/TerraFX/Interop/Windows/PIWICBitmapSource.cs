namespace TerraFX.Interop.Windows;

/// <summary>
/// Wraps one raw IWICBitmapSource pointer, widening to IUnknown and void*. Reference counting stays
/// with the caller.
/// </summary>
public readonly unsafe ref struct PIWICBitmapSource
{
    private readonly IWICBitmapSource* p;

    /// <summary>
    /// Bit copy of the pointer into the wrapper. Adding another field would break this
    /// reinterpretation.
    /// </summary>
    public static implicit operator PIWICBitmapSource(IWICBitmapSource* p) => *(PIWICBitmapSource*)&p;

    public static implicit operator IWICBitmapSource*(PIWICBitmapSource p) => p.p;

    public static implicit operator IUnknown*(PIWICBitmapSource p) => (IUnknown*)p.p;

    public static implicit operator void*(PIWICBitmapSource p) => p.p;
}
