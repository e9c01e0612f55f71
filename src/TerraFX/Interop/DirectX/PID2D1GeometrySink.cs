/*
 * Holds one ID2D1GeometrySink pointer in a stack-only struct whose implicit operators hand the
 * same address out as the sink, simplified sink, IUnknown or void pointer.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1GeometrySink
{
    private readonly ID2D1GeometrySink* p;

    public static implicit operator PID2D1GeometrySink(ID2D1GeometrySink* p) => *(PID2D1GeometrySink*)&p;

    public static implicit operator ID2D1GeometrySink*(PID2D1GeometrySink pUnknown) => pUnknown.p;

    /// <summary>
    /// A plain pointer cast with no QueryInterface and no run-time check, so the address is passed
    /// on unchanged.
    /// </summary>
    public static implicit operator ID2D1SimplifiedGeometrySink*(PID2D1GeometrySink pUnknown) => (ID2D1SimplifiedGeometrySink*)pUnknown.p;

    public static implicit operator IUnknown*(PID2D1GeometrySink pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1GeometrySink pUnknown) => pUnknown.p;
}
