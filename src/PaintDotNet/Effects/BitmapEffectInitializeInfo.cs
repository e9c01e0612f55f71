/*
 * Carries no data; only its non-null presence is checked.
 */
namespace PaintDotNet.Effects;

public sealed class BitmapEffectInitializeInfo
{
}
