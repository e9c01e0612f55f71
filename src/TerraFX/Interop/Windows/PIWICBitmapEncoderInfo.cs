namespace TerraFX.Interop.Windows;

/// <summary>
/// Wraps one raw IWICBitmapEncoderInfo pointer, widening to IWICBitmapCodecInfo, IWICComponentInfo,
/// IUnknown and void*. Reference counting stays with the caller.
/// </summary>
public readonly unsafe ref struct PIWICBitmapEncoderInfo
{
    private readonly IWICBitmapEncoderInfo* p;

    /// <summary>
    /// Bit copy of the pointer into the wrapper. Adding another field would break this
    /// reinterpretation.
    /// </summary>
    public static implicit operator PIWICBitmapEncoderInfo(IWICBitmapEncoderInfo* p) => *(PIWICBitmapEncoderInfo*)&p;

    public static implicit operator IWICBitmapEncoderInfo*(PIWICBitmapEncoderInfo p) => p.p;

    public static implicit operator IWICBitmapCodecInfo*(PIWICBitmapEncoderInfo p) => (IWICBitmapCodecInfo*)p.p;

    public static implicit operator IWICComponentInfo*(PIWICBitmapEncoderInfo p) => (IWICComponentInfo*)p.p;

    public static implicit operator IUnknown*(PIWICBitmapEncoderInfo p) => (IUnknown*)p.p;

    public static implicit operator void*(PIWICBitmapEncoderInfo p) => p.p;
}
