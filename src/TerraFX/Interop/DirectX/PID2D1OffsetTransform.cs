/*
 * Converts ID2D1OffsetTransform pointers to and from a one-field wrapper, and turns the wrapper
 * into ID2D1TransformNode, IUnknown and void pointers by reusing the address.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1OffsetTransform
{
    private readonly ID2D1OffsetTransform* p;
    public static implicit operator PID2D1OffsetTransform(ID2D1OffsetTransform* p) => *(PID2D1OffsetTransform*)&p;
    public static implicit operator ID2D1OffsetTransform*(PID2D1OffsetTransform pUnknown) => pUnknown.p;
    /// <summary>
    /// Recasts the same address; nothing is queried or checked at run time.
    /// </summary>
    public static implicit operator ID2D1TransformNode*(PID2D1OffsetTransform pUnknown) => (ID2D1TransformNode*)pUnknown.p;
    public static implicit operator IUnknown*(PID2D1OffsetTransform pUnknown) => (IUnknown*)pUnknown.p;
    public static implicit operator void*(PID2D1OffsetTransform pUnknown) => pUnknown.p;
}
