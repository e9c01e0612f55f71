/*
 * Converts between ID2D1GradientMesh pointers and a one-field wrapper struct, and from the wrapper
 * to ID2D1Resource, IUnknown and void pointers, each time reusing the same address.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1GradientMesh
{
    private readonly ID2D1GradientMesh* p;

    /// <summary>
    /// A null pointer yields a wrapper holding null; no check is made here or in the outgoing
    /// conversions.
    /// </summary>
    public static implicit operator PID2D1GradientMesh(ID2D1GradientMesh* p) => *(PID2D1GradientMesh*)&p;

    public static implicit operator ID2D1GradientMesh*(PID2D1GradientMesh pUnknown) => pUnknown.p;

    public static implicit operator ID2D1Resource*(PID2D1GradientMesh pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1GradientMesh pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1GradientMesh pUnknown) => pUnknown.p;
}
