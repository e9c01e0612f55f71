/*
 * Lets an ID2D1RadialGradientBrush pointer be wrapped and then passed as the brush, ID2D1Brush,
 * ID2D1Resource, IUnknown or void pointer, each conversion returning the one stored address.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1RadialGradientBrush
{
    private readonly ID2D1RadialGradientBrush* p;

    /// <summary>
    /// Reads the parameter's pointer through its own address; nothing is allocated and null is
    /// allowed.
    /// </summary>
    public static implicit operator PID2D1RadialGradientBrush(ID2D1RadialGradientBrush* p) => *(PID2D1RadialGradientBrush*)&p;

    public static implicit operator ID2D1RadialGradientBrush*(PID2D1RadialGradientBrush pUnknown) => pUnknown.p;

    /// <summary>
    /// A cast without QueryInterface or AddRef.
    /// </summary>
    public static implicit operator ID2D1Brush*(PID2D1RadialGradientBrush pUnknown) => (ID2D1Brush*)pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1RadialGradientBrush pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1RadialGradientBrush pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1RadialGradientBrush pUnknown) => pUnknown.p;
}
