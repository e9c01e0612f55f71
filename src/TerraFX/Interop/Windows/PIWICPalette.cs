/*
 * Wraps an IWICPalette pointer with implicit conversions to IUnknown and void, returning the same
 * address.
 */
namespace TerraFX.Interop.Windows;

public readonly ref struct PIWICPalette
{
    private readonly unsafe IWICPalette* p;

    /// <summary>
    /// Reads the pointer's bytes as the one-field struct.
    /// </summary>
    public static unsafe implicit operator PIWICPalette(IWICPalette* from) => *(PIWICPalette*)&from;

    public static unsafe implicit operator IWICPalette*(PIWICPalette value) => value.p;

    public static unsafe implicit operator IUnknown*(PIWICPalette value) => (IUnknown*)value.p;

    public static unsafe implicit operator void*(PIWICPalette value) => value.p;
}
