/*
 * Wraps an ID2D1Resource pointer, converting it implicitly both ways and out to IUnknown and void
 * pointers as the same address.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1Resource
{
    private readonly ID2D1Resource* p;

    public static implicit operator PID2D1Resource(ID2D1Resource* p) => *(PID2D1Resource*)&p;

    public static implicit operator ID2D1Resource*(PID2D1Resource pUnknown) => pUnknown.p;

    /// <summary>
    /// A plain cast; no reference is taken.
    /// </summary>
    public static implicit operator IUnknown*(PID2D1Resource pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1Resource pUnknown) => pUnknown.p;
}
