/*
 * Wraps a raw ID2D1GeometryGroup pointer so it can be passed where that pointer or one of the base
 * interface pointers listed below is expected, converting implicitly both ways.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1GeometryGroup
{
    /// <summary>
    /// The only field, so the struct has the same size and layout as one pointer.
    /// </summary>
    private readonly ID2D1GeometryGroup* p;

    /// <summary>
    /// Reinterprets the parameter's own address as the struct, which works only because p is the
    /// sole field.
    /// </summary>
    public static implicit operator PID2D1GeometryGroup(ID2D1GeometryGroup* p) => *(PID2D1GeometryGroup*)&p;

    public static implicit operator ID2D1GeometryGroup*(PID2D1GeometryGroup pUnknown) => pUnknown.p;

    public static implicit operator ID2D1Geometry*(PID2D1GeometryGroup pUnknown) => (ID2D1Geometry*)pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1GeometryGroup pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1GeometryGroup pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1GeometryGroup pUnknown) => pUnknown.p;
}
