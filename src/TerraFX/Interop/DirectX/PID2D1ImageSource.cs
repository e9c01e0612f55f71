using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Wraps one raw ID2D1ImageSource pointer, widening to ID2D1Image, ID2D1Resource, IUnknown and
/// void*. Reference counting stays with the caller.
/// </summary>
public readonly unsafe ref struct PID2D1ImageSource
{
    private readonly ID2D1ImageSource* p;

    /// <summary>
    /// Bit copy of the pointer into the wrapper. Adding another field would break this
    /// reinterpretation.
    /// </summary>
    public static implicit operator PID2D1ImageSource(ID2D1ImageSource* p) => *(PID2D1ImageSource*)&p;

    public static implicit operator ID2D1ImageSource*(PID2D1ImageSource p) => p.p;

    public static implicit operator ID2D1Image*(PID2D1ImageSource p) => (ID2D1Image*)p.p;

    public static implicit operator ID2D1Resource*(PID2D1ImageSource p) => (ID2D1Resource*)p.p;

    public static implicit operator IUnknown*(PID2D1ImageSource p) => (IUnknown*)p.p;

    public static implicit operator void*(PID2D1ImageSource p) => p.p;
}
