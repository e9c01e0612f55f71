/*
 * Gives ID2D1LookupTable3D pointers a wrapper that converts from and to the raw pointer and to
 * ID2D1Resource, IUnknown and void pointers, with no change to the address.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1LookupTable3D
{
    private readonly ID2D1LookupTable3D* p;

    /// <summary>
    /// Treats &amp;p as a pointer to the struct and dereferences it, which copies the address in.
    /// </summary>
    public static implicit operator PID2D1LookupTable3D(ID2D1LookupTable3D* p) => *(PID2D1LookupTable3D*)&p;

    public static implicit operator ID2D1LookupTable3D*(PID2D1LookupTable3D pUnknown) => pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1LookupTable3D pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1LookupTable3D pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1LookupTable3D pUnknown) => pUnknown.p;
}
