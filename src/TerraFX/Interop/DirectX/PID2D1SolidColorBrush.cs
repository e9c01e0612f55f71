/*
 * Wraps an ID2D1SolidColorBrush pointer so it passes as that pointer or as ID2D1Brush,
 * ID2D1Resource, IUnknown or void, each conversion just recasting the stored address.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1SolidColorBrush
{
    private readonly ID2D1SolidColorBrush* p;

    /// <summary>
    /// A null pointer goes in and a wrapper holding null comes out; nothing is validated.
    /// </summary>
    public static implicit operator PID2D1SolidColorBrush(ID2D1SolidColorBrush* p) => *(PID2D1SolidColorBrush*)&p;

    public static implicit operator ID2D1SolidColorBrush*(PID2D1SolidColorBrush pUnknown) => pUnknown.p;

    /// <summary>
    /// Ownership is unchanged, since the cast neither adds nor releases a reference.
    /// </summary>
    public static implicit operator ID2D1Brush*(PID2D1SolidColorBrush pUnknown) => (ID2D1Brush*)pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1SolidColorBrush pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1SolidColorBrush pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1SolidColorBrush pUnknown) => pUnknown.p;
}
