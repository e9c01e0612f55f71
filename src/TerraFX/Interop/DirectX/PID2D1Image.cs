/*
 * Gives ID2D1Image pointers a wrapper type that converts to and from the raw pointer, and down to
 * ID2D1Resource, IUnknown and void pointers, without changing the address.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1Image
{
    private readonly ID2D1Image* p;

    /// <summary>
    /// Copies the pointer bits straight into the struct by reading through the parameter's address.
    /// </summary>
    public static implicit operator PID2D1Image(ID2D1Image* p) => *(PID2D1Image*)&p;

    public static implicit operator ID2D1Image*(PID2D1Image pUnknown) => pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1Image pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1Image pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1Image pUnknown) => pUnknown.p;
}
