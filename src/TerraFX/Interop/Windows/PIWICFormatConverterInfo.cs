namespace TerraFX.Interop.Windows;

/// <summary>
/// Wraps one raw IWICFormatConverterInfo pointer, widening to IWICComponentInfo, IUnknown and
/// void*. Reference counting stays with the caller.
/// </summary>
public readonly unsafe ref struct PIWICFormatConverterInfo
{
    private readonly IWICFormatConverterInfo* p;

    /// <summary>
    /// Bit copy of the pointer into the wrapper. Adding another field would break this
    /// reinterpretation.
    /// </summary>
    public static implicit operator PIWICFormatConverterInfo(IWICFormatConverterInfo* p) => *(PIWICFormatConverterInfo*)&p;

    public static implicit operator IWICFormatConverterInfo*(PIWICFormatConverterInfo p) => p.p;

    public static implicit operator IWICComponentInfo*(PIWICFormatConverterInfo p) => (IWICComponentInfo*)p.p;

    public static implicit operator IUnknown*(PIWICFormatConverterInfo p) => (IUnknown*)p.p;

    public static implicit operator void*(PIWICFormatConverterInfo p) => p.p;
}
