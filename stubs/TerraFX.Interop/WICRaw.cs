// Stand-in for the TerraFX.Interop.Windows package, written by hand: IWICDevelopRaw's tone curve
// slots, which the generator (gen/gen.py) leaves as bare vtable slots (wincodec.h:
// IWICDevelopRaw::SetToneCurve and GetToneCurve, slots 36 and 37, between
// SetDestinationColorContext and SetRotation), and the variable-length tone curve structs they take.
#pragma warning disable CS1591

using System.Runtime.CompilerServices;

namespace TerraFX.Interop.Windows;

public partial struct WICRawToneCurvePoint
{
    public double Input;

    public double Output;
}

/// <summary>cPoints points follow in place; the native struct declares the first one.</summary>
public partial struct WICRawToneCurve
{
    public uint cPoints;

    public _aPoints_e__FixedBuffer aPoints;

    [InlineArray(1)]
    public partial struct _aPoints_e__FixedBuffer
    {
        public WICRawToneCurvePoint e0;
    }
}

public unsafe partial struct IWICDevelopRaw
{
    [VtblIndex(36)]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT SetToneCurve(uint cbToneCurveSize, WICRawToneCurve* pToneCurve)
    {
        return (HRESULT)((delegate* unmanaged[MemberFunction]<IWICDevelopRaw*, uint, WICRawToneCurve*, int>)(lpVtbl[36]))((IWICDevelopRaw*)Unsafe.AsPointer(ref this), cbToneCurveSize, pToneCurve);
    }

    [VtblIndex(37)]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetToneCurve(uint cbToneCurveBufferSize, WICRawToneCurve* pToneCurve, uint* pcbActualToneCurveBufferSize)
    {
        return (HRESULT)((delegate* unmanaged[MemberFunction]<IWICDevelopRaw*, uint, WICRawToneCurve*, uint*, int>)(lpVtbl[37]))((IWICDevelopRaw*)Unsafe.AsPointer(ref this), cbToneCurveBufferSize, pToneCurve, pcbActualToneCurveBufferSize);
    }
}
