/*
 * Wraps an ID2D1PathGeometry1 pointer so it passes as that pointer or, by plain casts of the same
 * address, as ID2D1PathGeometry, ID2D1Geometry, ID2D1Resource, IUnknown or void.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1PathGeometry1
{
    /// <summary>
    /// The sole field, which keeps the struct pointer-sized so the conversion below can reinterpret
    /// it.
    /// </summary>
    private readonly ID2D1PathGeometry1* p;

    public static implicit operator PID2D1PathGeometry1(ID2D1PathGeometry1* p) => *(PID2D1PathGeometry1*)&p;

    public static implicit operator ID2D1PathGeometry1*(PID2D1PathGeometry1 pUnknown) => pUnknown.p;

    /// <summary>
    /// No reference is added, so the result is usable only while the caller's reference lives.
    /// </summary>
    public static implicit operator ID2D1PathGeometry*(PID2D1PathGeometry1 pUnknown) => (ID2D1PathGeometry*)pUnknown.p;

    public static implicit operator ID2D1Geometry*(PID2D1PathGeometry1 pUnknown) => (ID2D1Geometry*)pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1PathGeometry1 pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1PathGeometry1 pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1PathGeometry1 pUnknown) => pUnknown.p;
}
