/*
 * Wraps an ID2D1EffectImpl pointer with implicit conversions to IUnknown and void pointers,
 * returning the stored address unchanged.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1EffectImpl
{
    private readonly unsafe ID2D1EffectImpl* p;

    /// <summary>
    /// Reinterprets the argument as the single-field struct.
    /// </summary>
    public static unsafe implicit operator PID2D1EffectImpl(ID2D1EffectImpl* from) => *(PID2D1EffectImpl*)&from;

    public static unsafe implicit operator ID2D1EffectImpl*(PID2D1EffectImpl value) => value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1EffectImpl value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1EffectImpl value) => value.p;
}
