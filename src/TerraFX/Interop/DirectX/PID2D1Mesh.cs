/*
 * Wraps an ID2D1Mesh pointer so it converts implicitly in both directions, and also to
 * ID2D1Resource, IUnknown and void pointers as the same address.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1Mesh
{
    private readonly ID2D1Mesh* p;

    public static implicit operator PID2D1Mesh(ID2D1Mesh* p) => *(PID2D1Mesh*)&p;

    public static implicit operator ID2D1Mesh*(PID2D1Mesh pUnknown) => pUnknown.p;

    /// <summary>
    /// A reinterpreting cast; the wrapper neither takes nor releases a reference.
    /// </summary>
    public static implicit operator ID2D1Resource*(PID2D1Mesh pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1Mesh pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1Mesh pUnknown) => pUnknown.p;
}
