/*
 * Gives ID2D1SvgElement pointers a wrapper with implicit conversions both ways, plus casts to
 * ID2D1Resource, IUnknown and void pointers of the same address.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1SvgElement
{
    /// <summary>
    /// The sole field, so the wrapper is exactly pointer-sized, which the conversion below needs.
    /// </summary>
    private readonly ID2D1SvgElement* p;

    public static implicit operator PID2D1SvgElement(ID2D1SvgElement* p) => *(PID2D1SvgElement*)&p;

    public static implicit operator ID2D1SvgElement*(PID2D1SvgElement pUnknown) => pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1SvgElement pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1SvgElement pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1SvgElement pUnknown) => pUnknown.p;
}
