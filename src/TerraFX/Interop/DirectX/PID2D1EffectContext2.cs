/*
 * Lets an ID2D1EffectContext2 pointer pass implicitly as ID2D1EffectContext1, ID2D1EffectContext,
 * IUnknown or void; each conversion returns the same address without QueryInterface or AddRef.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1EffectContext2
{
    private readonly unsafe ID2D1EffectContext2* p;

    /// <summary>
    /// Works because the struct is exactly one pointer; a second field would break the
    /// reinterpretation.
    /// </summary>
    public static unsafe implicit operator PID2D1EffectContext2(ID2D1EffectContext2* from) => *(PID2D1EffectContext2*)&from;

    public static unsafe implicit operator ID2D1EffectContext2*(PID2D1EffectContext2 value) => value.p;

    public static unsafe implicit operator ID2D1EffectContext1*(PID2D1EffectContext2 value) => (ID2D1EffectContext1*)value.p;

    public static unsafe implicit operator ID2D1EffectContext*(PID2D1EffectContext2 value) => (ID2D1EffectContext*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1EffectContext2 value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1EffectContext2 value) => value.p;
}
