namespace TerraFX.Interop.Windows;

/// <summary>
/// Wraps one raw IWICDevelopRaw pointer, widening to IWICBitmapFrameDecode, IWICBitmapSource,
/// IUnknown and void*. Reference counting stays with the caller.
/// </summary>
public readonly unsafe ref struct PIWICDevelopRaw
{
    private readonly IWICDevelopRaw* p;

    /// <summary>
    /// Bit copy of the pointer into the wrapper. Adding another field would break this
    /// reinterpretation.
    /// </summary>
    public static implicit operator PIWICDevelopRaw(IWICDevelopRaw* p) => *(PIWICDevelopRaw*)&p;

    public static implicit operator IWICDevelopRaw*(PIWICDevelopRaw p) => p.p;

    public static implicit operator IWICBitmapFrameDecode*(PIWICDevelopRaw p) => (IWICBitmapFrameDecode*)p.p;

    public static implicit operator IWICBitmapSource*(PIWICDevelopRaw p) => (IWICBitmapSource*)p.p;

    public static implicit operator IUnknown*(PIWICDevelopRaw p) => (IUnknown*)p.p;

    public static implicit operator void*(PIWICDevelopRaw p) => p.p;
}
