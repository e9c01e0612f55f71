/*
 * Converts ID2D1SvgAttribute pointers to and from a one-pointer wrapper, which also converts to
 * ID2D1Resource, IUnknown and void pointers without changing the address.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1SvgAttribute
{
    private readonly ID2D1SvgAttribute* p;

    /// <summary>
    /// Reinterprets &amp;p as the struct, so null passes through as null.
    /// </summary>
    public static implicit operator PID2D1SvgAttribute(ID2D1SvgAttribute* p) => *(PID2D1SvgAttribute*)&p;

    public static implicit operator ID2D1SvgAttribute*(PID2D1SvgAttribute pUnknown) => pUnknown.p;

    /// <summary>
    /// No reference counting is done here.
    /// </summary>
    public static implicit operator ID2D1Resource*(PID2D1SvgAttribute pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1SvgAttribute pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1SvgAttribute pUnknown) => pUnknown.p;
}
