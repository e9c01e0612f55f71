/*
 * Lets an ID2D1GeometryRealization pointer and its wrapper convert into each other implicitly, and
 * lets the wrapper become an ID2D1Resource, IUnknown or untyped pointer.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1GeometryRealization
{
    private readonly ID2D1GeometryRealization* p;

    public static implicit operator PID2D1GeometryRealization(ID2D1GeometryRealization* p) => *(PID2D1GeometryRealization*)&p;

    public static implicit operator ID2D1GeometryRealization*(PID2D1GeometryRealization pUnknown) => pUnknown.p;

    /// <summary>
    /// Gives the same address under the base interface type; nothing is queried or
    /// reference-counted, so ownership stays with the caller.
    /// </summary>
    public static implicit operator ID2D1Resource*(PID2D1GeometryRealization pUnknown) => (ID2D1Resource*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1GeometryRealization pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1GeometryRealization pUnknown) => pUnknown.p;
}
