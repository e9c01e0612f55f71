/*
 * Wraps a raw ID2D1ImageSourceFromWic pointer in a stack-only ref struct that converts implicitly
 * back to that pointer, to several other interface pointer types, and to void*.
 */
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.GUID;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1ImageSourceFromWic
{
    private readonly ID2D1ImageSourceFromWic* p;

    /// <summary>
    /// Reads the struct straight from the argument's address, which works because p is its only
    /// field, so both share one layout.
    /// </summary>
    public static implicit operator PID2D1ImageSourceFromWic(ID2D1ImageSourceFromWic* other) => *(PID2D1ImageSourceFromWic*)&other;
    public static implicit operator ID2D1ImageSourceFromWic*(PID2D1ImageSourceFromWic other) => other.p;

    /// <summary>
    /// These casts keep the same address and make no QueryInterface call or reference count change.
    /// </summary>
    public static implicit operator ID2D1ImageSource*(PID2D1ImageSourceFromWic other) => (ID2D1ImageSource*)other.p;
    public static implicit operator ID2D1Image*(PID2D1ImageSourceFromWic other) => (ID2D1Image*)other.p;
    public static implicit operator ID2D1Resource*(PID2D1ImageSourceFromWic other) => (ID2D1Resource*)other.p;
    public static implicit operator IUnknown*(PID2D1ImageSourceFromWic other) => (IUnknown*)other.p;
    public static implicit operator void*(PID2D1ImageSourceFromWic other) => other.p;
}
