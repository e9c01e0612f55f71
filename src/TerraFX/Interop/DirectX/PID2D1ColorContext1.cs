/*
 * Converts an ID2D1ColorContext1 pointer implicitly to and from this wrapper and on to
 * ID2D1ColorContext, ID2D1Resource, IUnknown and void, keeping the same address each time.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1ColorContext1
{
    private readonly unsafe ID2D1ColorContext1* p;

    /// <summary>
    /// No null check: a null pointer or default value yields a null p, which every conversion
    /// returns as is.
    /// </summary>
    public static unsafe implicit operator PID2D1ColorContext1(ID2D1ColorContext1* from) => *(PID2D1ColorContext1*)&from;

    public static unsafe implicit operator ID2D1ColorContext1*(PID2D1ColorContext1 value) => value.p;

    public static unsafe implicit operator ID2D1ColorContext*(PID2D1ColorContext1 value) => (ID2D1ColorContext*)value.p;

    public static unsafe implicit operator ID2D1Resource*(PID2D1ColorContext1 value) => (ID2D1Resource*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1ColorContext1 value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1ColorContext1 value) => value.p;
}
