/*
 * Mirrors Direct2D effect registration kinds from native constants, adding SimpleCpu as a plain
 * value 2.
 */
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

public enum EffectRegistrationType
{
    Effect = D2D1_EFFECT_REGISTRATION_TYPE.D2D1_EFFECT_REGISTRATION_TYPE_EFFECT,
    Analysis = D2D1_EFFECT_REGISTRATION_TYPE.D2D1_EFFECT_REGISTRATION_TYPE_ANALYSIS,
    SimpleCpu = 2,
}
