/*
 * Serves two native shader-transform calls from managed objects: one sets the compute shader by
 * its GUID, and one returns the thread-group counts for an output rectangle as three unsigned
 * dimensions.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.Windows;
using PaintDotNet.Diagnostics;
using static PaintDotNet.Interop.CastOperators;

namespace PaintDotNet.Direct2D1;

internal unsafe partial struct CD2D1ComputeInfoCcw
{
    public HRESULT SetComputeShader(Guid* shaderId)
    {
        try
        {
            Validate.IsNotNull(shaderId);
            // The GUID is copied into a ShaderID before the managed call, so the native pointer is
            // not kept once the call returns.
            GetObject().SetComputeShader(new ShaderID(in *shaderId));
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
}

internal unsafe partial struct CD2D1ComputeTransformCcw
{
    public HRESULT CalculateThreadgroups(RECT* pOutputRect, uint* pDimensionX, uint* pDimensionY, uint* pDimensionZ)
    {
        try
        {
            Validate.IsNotNull(pOutputRect);
            Validate.IsNotNull(pDimensionX);
            Validate.IsNotNull(pDimensionY);
            Validate.IsNotNull(pDimensionZ);

            // Each dimension is written only after its checked conversion. If Y were negative, for
            // example, *pDimensionX would already hold its value when the OverflowException's
            // HResult is returned.
            Vector3Int32 threadgroups = GetObject().CalculateThreadgroups((RectInt32)__cast(in *pOutputRect));
            *pDimensionX = checked((uint)threadgroups.X);
            *pDimensionY = checked((uint)threadgroups.Y);
            *pDimensionZ = checked((uint)threadgroups.Z);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
}
