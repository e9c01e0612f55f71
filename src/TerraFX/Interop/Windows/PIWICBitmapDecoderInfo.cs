namespace TerraFX.Interop.Windows;

/// <summary>
/// Wraps one raw IWICBitmapDecoderInfo pointer, widening to IWICBitmapCodecInfo, IWICComponentInfo,
/// IUnknown and void*. Reference counting stays with the caller.
/// </summary>
public readonly unsafe ref struct PIWICBitmapDecoderInfo
{
    private readonly IWICBitmapDecoderInfo* p;

    /// <summary>
    /// Bit copy of the pointer into the wrapper. Adding another field would break this
    /// reinterpretation.
    /// </summary>
    public static implicit operator PIWICBitmapDecoderInfo(IWICBitmapDecoderInfo* p) => *(PIWICBitmapDecoderInfo*)&p;

    public static implicit operator IWICBitmapDecoderInfo*(PIWICBitmapDecoderInfo p) => p.p;

    public static implicit operator IWICBitmapCodecInfo*(PIWICBitmapDecoderInfo p) => (IWICBitmapCodecInfo*)p.p;

    public static implicit operator IWICComponentInfo*(PIWICBitmapDecoderInfo p) => (IWICComponentInfo*)p.p;

    public static implicit operator IUnknown*(PIWICBitmapDecoderInfo p) => (IUnknown*)p.p;

    public static implicit operator void*(PIWICBitmapDecoderInfo p) => p.p;
}
