/*
 * Wraps an ID2D1StrokeStyle1 pointer; implicit operators return it as it is or cast it to
 * ID2D1StrokeStyle, ID2D1Resource, IUnknown or void pointers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1StrokeStyle1
{
    /// <summary>
    /// The only state, and readonly, so a wrapper's pointer never changes after creation.
    /// </summary>
    private readonly ID2D1StrokeStyle1* p;

    public static implicit operator PID2D1StrokeStyle1(ID2D1StrokeStyle1* p) => *(PID2D1StrokeStyle1*)&p;

    public static implicit operator ID2D1StrokeStyle1*(PID2D1StrokeStyle1 pUnknown) => pUnknown.p;

    /// <summary>
    /// The same address under the earlier stroke style type, with no QueryInterface.
    /// </summary>
    public static implicit operator ID2D1StrokeStyle*(PID2D1StrokeStyle1 pUnknown) => (ID2D1StrokeStyle*)pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1StrokeStyle1 pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1StrokeStyle1 pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1StrokeStyle1 pUnknown) => pUnknown.p;
}
