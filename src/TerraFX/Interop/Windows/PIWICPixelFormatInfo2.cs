/*
 * Wraps an IWICPixelFormatInfo2 pointer with implicit conversions to IWICComponentInfo, IUnknown
 * and void, none of which query interfaces or touch reference counts.
 */
namespace TerraFX.Interop.Windows;

public readonly ref struct PIWICPixelFormatInfo2
{
    private readonly unsafe IWICPixelFormatInfo2* p;

    /// <summary>
    /// Works because the struct holds exactly one pointer field.
    /// </summary>
    public static unsafe implicit operator PIWICPixelFormatInfo2(IWICPixelFormatInfo2* from) => *(PIWICPixelFormatInfo2*)&from;

    public static unsafe implicit operator IWICPixelFormatInfo2*(PIWICPixelFormatInfo2 value) => value.p;

    public static unsafe implicit operator IWICComponentInfo*(PIWICPixelFormatInfo2 value) => (IWICComponentInfo*)value.p;

    public static unsafe implicit operator IUnknown*(PIWICPixelFormatInfo2 value) => (IUnknown*)value.p;

    public static unsafe implicit operator void*(PIWICPixelFormatInfo2 value) => value.p;
}
