/*
 * Wraps an ID2D1RoundedRectangleGeometry pointer so it converts implicitly from and to that
 * pointer and, by casting the same address, to ID2D1Geometry, ID2D1Resource, IUnknown or void.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Being a ref struct, it can't be boxed, captured by lambdas or stored in class fields.
/// </summary>
public readonly unsafe ref struct PID2D1RoundedRectangleGeometry
{
    private readonly ID2D1RoundedRectangleGeometry* p;

    public static implicit operator PID2D1RoundedRectangleGeometry(ID2D1RoundedRectangleGeometry* p) => *(PID2D1RoundedRectangleGeometry*)&p;

    public static implicit operator ID2D1RoundedRectangleGeometry*(PID2D1RoundedRectangleGeometry pUnknown) => pUnknown.p;

    /// <summary>
    /// No QueryInterface or AddRef, so the object's lifetime stays with the caller.
    /// </summary>
    public static implicit operator ID2D1Geometry*(PID2D1RoundedRectangleGeometry pUnknown) => (ID2D1Geometry*)pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1RoundedRectangleGeometry pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1RoundedRectangleGeometry pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1RoundedRectangleGeometry pUnknown) => pUnknown.p;
}
