// Stand-in for the TerraFX.Interop.DirectX package, written by hand: the C++ inline overloads of
// the d2d1 headers that the files call and gen/gen.py does not emit (it emits the vtable slots
// only). Each forwards to its slot as the header's body does.
#pragma warning disable CS1591

using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public unsafe partial struct ID2D1Ink
{
    /// <summary>
    /// d2d1_3.h: StreamAsGeometry with the default flattening tolerance
    /// (D2D1_DEFAULT_FLATTENING_TOLERANCE, 0.25).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT StreamAsGeometry(ID2D1InkStyle* inkStyle, D2D_MATRIX_3X2_F* worldTransform, ID2D1SimplifiedGeometrySink* geometrySink)
    {
        return StreamAsGeometry(inkStyle, worldTransform, 0.25f, geometrySink);
    }
}
