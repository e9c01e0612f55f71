/*
 * Wraps an ID2D1SvgDocument pointer in a stack-only struct that converts to and from it, and to
 * ID2D1Resource, IUnknown and void pointers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1SvgDocument
{
    private readonly ID2D1SvgDocument* p;

    public static implicit operator PID2D1SvgDocument(ID2D1SvgDocument* p) => *(PID2D1SvgDocument*)&p;

    public static implicit operator ID2D1SvgDocument*(PID2D1SvgDocument pUnknown) => pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1SvgDocument pUnknown) => (ID2D1Resource*)pUnknown.p;

    /// <summary>
    /// A plain cast of the stored address; the caller's reference is the one in use.
    /// </summary>
    public static implicit operator IUnknown*(PID2D1SvgDocument pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1SvgDocument pUnknown) => pUnknown.p;
}
