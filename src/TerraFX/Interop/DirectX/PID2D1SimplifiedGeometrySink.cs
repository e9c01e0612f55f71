/*
 * Converts ID2D1SimplifiedGeometrySink pointers to and from a one-field wrapper, which otherwise
 * converts only to IUnknown and void pointers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PID2D1SimplifiedGeometrySink
{
    private readonly ID2D1SimplifiedGeometrySink* p;

    /// <summary>
    /// Works because the struct holds nothing but this pointer; adding a field would break the
    /// reinterpretation.
    /// </summary>
    public static implicit operator PID2D1SimplifiedGeometrySink(ID2D1SimplifiedGeometrySink* p) => *(PID2D1SimplifiedGeometrySink*)&p;

    public static implicit operator ID2D1SimplifiedGeometrySink*(PID2D1SimplifiedGeometrySink pUnknown) => pUnknown.p;

    public static implicit operator IUnknown*(PID2D1SimplifiedGeometrySink pUnknown) => (IUnknown*)pUnknown.p;

    public static implicit operator void*(PID2D1SimplifiedGeometrySink pUnknown) => pUnknown.p;
}
