/*
 * Provides one shared converter per unmanaged T that reports values of T as the Blob property type
 * to BlitValuePropertyConverter<T>.
 */
namespace PaintDotNet.Direct2D1.Effects;

internal sealed class ValueAsBlobPropertyConverter<T>
    : BlitValuePropertyConverter<T>
    where T : unmanaged
{
    /// <summary>
    /// The private constructor leaves this static field as the sole instance for each T.
    /// </summary>
    public static ValueAsBlobPropertyConverter<T> Instance => ValueAsBlobPropertyConverter<T>.instance;

    private static readonly ValueAsBlobPropertyConverter<T> instance = new();

    private ValueAsBlobPropertyConverter()
        : base(DeviceEffectPropertyType.Blob)
    {
    }
}
