/*
 * Converts a managed struct to its unmanaged native counterpart and back, passing both by readonly
 * reference.
 */
namespace PaintDotNet.Interop;

internal interface INativeStructConverter<TManaged, TNative>
    where TManaged : struct
    where TNative : unmanaged
{
    TNative ToNative(in TManaged value);

    TManaged FromNative(in TNative value);
}
