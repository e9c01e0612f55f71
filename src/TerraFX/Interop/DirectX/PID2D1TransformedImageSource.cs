/*
 * Lets an ID2D1TransformedImageSource pointer pass through a stack-only wrapper that converts
 * implicitly back to the raw pointer, to several other interface pointer types, or to void*.
 */
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.GUID;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1TransformedImageSource
{
    private readonly ID2D1TransformedImageSource* p;

    /// <summary>
    /// Reinterprets the argument's storage as the wrapper, which works because p is its sole field.
    /// </summary>
    public static implicit operator PID2D1TransformedImageSource(ID2D1TransformedImageSource* other) => *(PID2D1TransformedImageSource*)&other;
    public static implicit operator ID2D1TransformedImageSource*(PID2D1TransformedImageSource other) => other.p;

    /// <summary>
    /// Pointer casts only, so the address stays the same and reference counts are untouched.
    /// </summary>
    public static implicit operator ID2D1Image*(PID2D1TransformedImageSource other) => (ID2D1Image*)other.p;
    public static implicit operator ID2D1Resource*(PID2D1TransformedImageSource other) => (ID2D1Resource*)other.p;
    public static implicit operator IUnknown*(PID2D1TransformedImageSource other) => (IUnknown*)other.p;
    public static implicit operator void*(PID2D1TransformedImageSource other) => other.p;
}
