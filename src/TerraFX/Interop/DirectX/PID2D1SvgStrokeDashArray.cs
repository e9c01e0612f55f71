/*
 * Converts ID2D1SvgStrokeDashArray pointers to and from a one-field wrapper, and turns the wrapper
 * into ID2D1SvgAttribute, ID2D1Resource, IUnknown and void pointers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1SvgStrokeDashArray
{
    /// <summary>
    /// The only field; the struct's layout equals one pointer, and the inbound conversion relies on
    /// that.
    /// </summary>
    private readonly ID2D1SvgStrokeDashArray* p;

    public static implicit operator PID2D1SvgStrokeDashArray(ID2D1SvgStrokeDashArray* p) => *(PID2D1SvgStrokeDashArray*)&p;

    public static implicit operator ID2D1SvgStrokeDashArray*(PID2D1SvgStrokeDashArray pUnknown) => pUnknown.p;

    /// <summary>
    /// Recasts the stored address without QueryInterface or AddRef, leaving ownership with the
    /// caller.
    /// </summary>
    public static implicit operator ID2D1SvgAttribute*(PID2D1SvgStrokeDashArray pUnknown) => (ID2D1SvgAttribute*)pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1SvgStrokeDashArray pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1SvgStrokeDashArray pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1SvgStrokeDashArray pUnknown) => pUnknown.p;
}
