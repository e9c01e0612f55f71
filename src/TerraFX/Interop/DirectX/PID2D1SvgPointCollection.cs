/*
 * Wraps an ID2D1SvgPointCollection pointer in a readonly ref struct whose implicit operators hand
 * the same address out as the collection, ID2D1SvgAttribute, ID2D1Resource, IUnknown or void
 * pointer.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Being a ref struct, it stays on the stack and can't be stored on the heap.
/// </summary>
public readonly unsafe ref struct PID2D1SvgPointCollection
{
    private readonly ID2D1SvgPointCollection* p;

    public static implicit operator PID2D1SvgPointCollection(ID2D1SvgPointCollection* p) => *(PID2D1SvgPointCollection*)&p;

    public static implicit operator ID2D1SvgPointCollection*(PID2D1SvgPointCollection pUnknown) => pUnknown.p;

    /// <summary>
    /// A cast only; no reference is taken.
    /// </summary>
    public static implicit operator ID2D1SvgAttribute*(PID2D1SvgPointCollection pUnknown) => (ID2D1SvgAttribute*)pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1SvgPointCollection pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1SvgPointCollection pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1SvgPointCollection pUnknown) => pUnknown.p;
}
