/*
 * Gives ID2D1SvgPathData pointers a wrapper that converts implicitly in and out, and to
 * ID2D1SvgAttribute, ID2D1Resource, IUnknown and void pointers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1SvgPathData
{
    private readonly ID2D1SvgPathData* p;

    /// <summary>
    /// Works by reading the pointer through its own address as the struct, so a null pointer gives
    /// a wrapper holding null.
    /// </summary>
    public static implicit operator PID2D1SvgPathData(ID2D1SvgPathData* p) => *(PID2D1SvgPathData*)&p;

    public static implicit operator ID2D1SvgPathData*(PID2D1SvgPathData pUnknown) => pUnknown.p;

    public static implicit operator ID2D1SvgAttribute*(PID2D1SvgPathData pUnknown) => (ID2D1SvgAttribute*)pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1SvgPathData pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1SvgPathData pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1SvgPathData pUnknown) => pUnknown.p;
}
