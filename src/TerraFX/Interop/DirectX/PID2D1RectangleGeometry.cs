/*
 * Wraps an ID2D1RectangleGeometry pointer in a readonly stack-only struct that converts implicitly
 * to and from it, and to ID2D1Geometry, ID2D1Resource, IUnknown and void pointers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1RectangleGeometry
{
    /// <summary>
    /// The one field, whose layout equals a bare pointer; the inbound conversion depends on that.
    /// </summary>
    private readonly ID2D1RectangleGeometry* p;

    public static implicit operator PID2D1RectangleGeometry(ID2D1RectangleGeometry* p) => *(PID2D1RectangleGeometry*)&p;

    public static implicit operator ID2D1RectangleGeometry*(PID2D1RectangleGeometry pUnknown) => pUnknown.p;

    /// <summary>
    /// The same address under the geometry type.
    /// </summary>
    public static implicit operator ID2D1Geometry*(PID2D1RectangleGeometry pUnknown) => (ID2D1Geometry*)pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1RectangleGeometry pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1RectangleGeometry pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1RectangleGeometry pUnknown) => pUnknown.p;
}
