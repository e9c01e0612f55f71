/*
 * Adds CreateRefT, which asks an IDeviceEffect<TProperties> for a new reference typed as that same
 * generic interface.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class EffectsObjectRefExtensionsInternal
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IDeviceEffect<TProperties> CreateRefT<TProperties>(this IDeviceEffect<TProperties> objectRef)
        where TProperties : DeviceEffectProperties, new()
    {
        // The result of CreateRef(Type) is cast back to the requested interface; if it does not
        // implement it, the cast throws InvalidCastException.
        return (IDeviceEffect<TProperties>)objectRef.CreateRef(typeof(IDeviceEffect<TProperties>));
    }
}
