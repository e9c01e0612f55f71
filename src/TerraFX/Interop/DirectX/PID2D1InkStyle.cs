/*
 * Converts ID2D1InkStyle pointers to a one-pointer wrapper and back, and turns the wrapper into
 * ID2D1Resource, IUnknown or void pointers by casting the same address.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1InkStyle
{
    /// <summary>
    /// A default instance holds null here, and every outgoing conversion passes that on as it is.
    /// </summary>
    private readonly ID2D1InkStyle* p;

    public static implicit operator PID2D1InkStyle(ID2D1InkStyle* p) => *(PID2D1InkStyle*)&p;

    public static implicit operator ID2D1InkStyle*(PID2D1InkStyle pUnknown) => pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1InkStyle pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1InkStyle pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1InkStyle pUnknown) => pUnknown.p;
}
