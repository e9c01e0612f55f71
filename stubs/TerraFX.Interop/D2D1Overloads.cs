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

public unsafe partial struct ID2D1DeviceContext6
{
    /// <summary>d2d1.h: EndDraw without the tags of the first failing call.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT EndDraw()
    {
        return EndDraw(null, null);
    }

    /// <summary>d2d1.h: Flush without the tags of the first failing call.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT Flush()
    {
        return Flush(null, null);
    }

    /// <summary>d2d1.h: CreateLayer with a size passed by value.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT CreateLayer(D2D_SIZE_F size, ID2D1Layer** layer)
    {
        return CreateLayer(&size, layer);
    }

    /// <summary>d2d1.h: CreateLayer with no size (the layer grows as needed).</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT CreateLayer(ID2D1Layer** layer)
    {
        return CreateLayer(null, layer);
    }
}
