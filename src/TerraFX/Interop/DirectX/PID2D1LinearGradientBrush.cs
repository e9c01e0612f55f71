/*
 * Wraps an ID2D1LinearGradientBrush pointer; the wrapper converts back to it and to ID2D1Brush,
 * ID2D1Resource, IUnknown or void pointers, each by casting the stored address.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

/// <summary>
/// Readonly and a ref struct, so the held pointer can't be reassigned after conversion and the
/// value can't escape to the heap.
/// </summary>
public readonly unsafe ref struct PID2D1LinearGradientBrush
{
    private readonly ID2D1LinearGradientBrush* p;

    public static implicit operator PID2D1LinearGradientBrush(ID2D1LinearGradientBrush* p) => *(PID2D1LinearGradientBrush*)&p;

    public static implicit operator ID2D1LinearGradientBrush*(PID2D1LinearGradientBrush pUnknown) => pUnknown.p;

    public static implicit operator ID2D1Brush*(PID2D1LinearGradientBrush pUnknown) => (ID2D1Brush*)pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1LinearGradientBrush pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1LinearGradientBrush pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1LinearGradientBrush pUnknown) => pUnknown.p;
}
