/*
 * Converts ID2D1SvgGlyphStyle pointers to and from a one-field wrapper, and turns the wrapper into
 * ID2D1Resource, IUnknown and void pointers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1SvgGlyphStyle
{
    private readonly ID2D1SvgGlyphStyle* p;

    /// <summary>
    /// Dereferences the parameter's address as the struct type, copying only the address and not
    /// the object.
    /// </summary>
    public static implicit operator PID2D1SvgGlyphStyle(ID2D1SvgGlyphStyle* p) => *(PID2D1SvgGlyphStyle*)&p;

    public static implicit operator ID2D1SvgGlyphStyle*(PID2D1SvgGlyphStyle pUnknown) => pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1SvgGlyphStyle pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1SvgGlyphStyle pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1SvgGlyphStyle pUnknown) => pUnknown.p;
}
