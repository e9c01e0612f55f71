namespace TerraFX.Interop.DirectX;

/// <summary>
/// How a custom effect is registered: as an ordinary effect, or as an analysis effect (its
/// registration XML then carries type="Analysis", see EffectRegistrationInfo). Direct2D's headers
/// have no such enum; EffectRegistrationType mirrors these values.
/// </summary>
public enum D2D1_EFFECT_REGISTRATION_TYPE
{
    D2D1_EFFECT_REGISTRATION_TYPE_EFFECT = 0,
    D2D1_EFFECT_REGISTRATION_TYPE_ANALYSIS = 1,
}
