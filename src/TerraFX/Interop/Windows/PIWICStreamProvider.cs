/*
 * Wraps an IWICStreamProvider pointer with implicit conversions to IUnknown and void, passing the
 * address through unchanged.
 */
namespace TerraFX.Interop.Windows;

public readonly ref struct PIWICStreamProvider
{
    private readonly unsafe IWICStreamProvider* p;

    /// <summary>
    /// Reinterprets the argument as the one-field struct.
    /// </summary>
    public static unsafe implicit operator PIWICStreamProvider(IWICStreamProvider* from) => *(PIWICStreamProvider*)&from;

    public static unsafe implicit operator IWICStreamProvider*(PIWICStreamProvider value) => value.p;

    public static unsafe implicit operator IUnknown*(PIWICStreamProvider value) => (IUnknown*)value.p;

    public static unsafe implicit operator void*(PIWICStreamProvider value) => value.p;
}
