/*
 * Holds an ID2D1Layer pointer so it converts implicitly to and from that pointer and to
 * ID2D1Resource, IUnknown and void pointers, reusing the address each time.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1Layer
{
    private readonly ID2D1Layer* p;

    public static implicit operator PID2D1Layer(ID2D1Layer* p) => *(PID2D1Layer*)&p;

    public static implicit operator ID2D1Layer*(PID2D1Layer pUnknown) => pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1Layer pUnknown) => (ID2D1Resource*)pUnknown.p;

    /// <summary>
    /// There is no QueryInterface or AddRef, so the COM reference count is left alone.
    /// </summary>
    public static implicit operator IUnknown*(PID2D1Layer pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1Layer pUnknown) => pUnknown.p;
}
