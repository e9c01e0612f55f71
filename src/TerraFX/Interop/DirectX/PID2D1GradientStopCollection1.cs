/*
 * Wraps an ID2D1GradientStopCollection1 pointer so one wrapper can stand in for that pointer or
 * for the ID2D1GradientStopCollection, ID2D1Resource, IUnknown or void pointers produced by the
 * casts below.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// As a ref struct it lives only on the stack, so it can't be boxed or kept in a field of a class.
/// </summary>
public readonly unsafe ref struct PID2D1GradientStopCollection1
{
    private readonly ID2D1GradientStopCollection1* p;

    public static implicit operator PID2D1GradientStopCollection1(ID2D1GradientStopCollection1* p) => *(PID2D1GradientStopCollection1*)&p;

    public static implicit operator ID2D1GradientStopCollection1*(PID2D1GradientStopCollection1 pUnknown) => pUnknown.p;

    /// <summary>
    /// Reinterprets the address as the earlier collection interface without AddRef, so no new
    /// reference is taken.
    /// </summary>
    public static implicit operator ID2D1GradientStopCollection*(PID2D1GradientStopCollection1 pUnknown) => (ID2D1GradientStopCollection*)pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1GradientStopCollection1 pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1GradientStopCollection1 pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1GradientStopCollection1 pUnknown) => pUnknown.p;
}
