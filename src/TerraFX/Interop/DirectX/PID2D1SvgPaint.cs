/*
 * Wraps an ID2D1SvgPaint pointer so it passes as that pointer or, by casting the same address, as
 * ID2D1SvgAttribute, ID2D1Resource, IUnknown or void.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1SvgPaint
{
    private readonly ID2D1SvgPaint* p;

    public static implicit operator PID2D1SvgPaint(ID2D1SvgPaint* p) => *(PID2D1SvgPaint*)&p;

    public static implicit operator ID2D1SvgPaint*(PID2D1SvgPaint pUnknown) => pUnknown.p;

    /// <summary>
    /// No QueryInterface or AddRef, so the result shares the caller's reference.
    /// </summary>
    public static implicit operator ID2D1SvgAttribute*(PID2D1SvgPaint pUnknown) => (ID2D1SvgAttribute*)pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1SvgPaint pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1SvgPaint pUnknown) => (IUnknown*)pUnknown.p;

    /// <summary>
    /// Returns the stored address untyped, including a null one.
    /// </summary>
    public static implicit operator void*(PID2D1SvgPaint pUnknown) => pUnknown.p;
}
