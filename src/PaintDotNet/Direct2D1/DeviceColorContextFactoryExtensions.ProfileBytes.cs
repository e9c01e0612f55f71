using PaintDotNet.Diagnostics;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Provides extensions methods for the <see cref="IDeviceColorContextFactory"/> type.
/// </summary>
public static partial class DeviceColorContextFactoryExtensions
{
    /// <summary>
    /// Creates a color context from ICC profile data.
    /// </summary>
    /// <param name="factory">The <see cref="IDeviceColorContextFactory"/> that owns the device color context.</param>
    /// <param name="profileBytes">The ICC profile data.</param>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    /// <returns>The new color context.</returns>
    public static IDeviceColorContext CreateColorContext(this IDeviceColorContextFactory factory, IReadOnlyList<byte> profileBytes)
    {
        // The factory itself is checked by the overload this delegates to.
        Validate.IsNotNull(profileBytes);

        // Passes the whole list, from index 0 for Count bytes; an empty list passes a zero length
        // through unchanged.
        return factory.CreateColorContext(profileBytes, 0, profileBytes.Count);
    }

    /// <summary>
    /// Creates a color context from ICC profile data.
    /// </summary>
    /// <param name="factory">The <see cref="IDeviceColorContextFactory"/> that owns the device color context.</param>
    /// <param name="profileBytes">The ICC profile data.</param>
    /// <param name="startIndex">The index at which to begin reading <paramref name="profileBytes"/>.</param>
    /// <param name="length">The number of values to read from <paramref name="profileBytes"/>.</param>
    /// <exception cref="Direct2D1Exception">A Direct2D1 error occurred. The HRESULT is available in the <see cref="Exception.HResult"/> property.</exception>
    /// <returns>The new color context.</returns>
    public static IDeviceColorContext CreateColorContext(this IDeviceColorContextFactory factory, IReadOnlyList<byte> profileBytes, int startIndex, int length)
    {
        // Only the references are checked here; the start index and length are left to the span
        // adapter and the factory.
        Validate.Begin()
            .IsNotNull(factory)
            .IsNotNull(profileBytes)
            .Check();

        // The adapter exposes the range as a span and is disposed once the factory call returns,
        // so the factory must not keep the span.
        using var profileBytesSpan = profileBytes.GetSpanAdapter(startIndex, length);
        return factory.CreateColorContext(profileBytesSpan);
    }
}
