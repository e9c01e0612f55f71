/*
 * Exposes a managed IResourceTexture to native callers as an ID2D1ResourceTexture COM object.
 * Update converts raw pointer arguments into checked extents, strides and a byte span for the
 * wrapped object, and turns any exception into an HRESULT.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.D2D1;
using static TerraFX.Interop.DirectX.D3D_FEATURE_LEVEL;
using static TerraFX.Interop.DirectX.DXGI_FORMAT;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1ResourceTexture, IResourceTexture>]
internal unsafe partial struct CD2D1ResourceTextureCcw
{
    public HRESULT Update(
        uint* minimumExtents,
        uint* maximumExtents,
        uint* strides,
        uint dimensions,
        byte* data,
        uint dataCount)
    {
        try
        {
            // A value above int.MaxValue throws OverflowException here, which the catch returns as
            // its HRESULT.
            int dimensionsInt = checked((int)dimensions);

            if (dimensionsInt is < 1 or > 3)
            {
                throw new ArgumentOutOfRangeException(nameof(dimensions), "must be 1, 2, or 3");
            }

            // A null buffer is accepted only when it holds zero bytes.
            if (dataCount != 0)
            {
                Validate.IsNotNull(data);
            }

            ResourceTextureExtents? resourceTextureExtents;

            // Both null means no extents are passed; exactly one null fails validation below.
            if (minimumExtents == default && maximumExtents == default)
            {
                resourceTextureExtents = null;
            }
            else
            {
                Validate.Begin()
                    .IsNotNull(minimumExtents)
                    .IsNotNull(maximumExtents)
                    .Check();

                // Only the first dimensions entries are read; e.g. dimensions 2 reads indices 0
                // and 1 and sets both Z extents to 0.
                resourceTextureExtents = new ResourceTextureExtents(
                    minExtentX: checked((int)minimumExtents[0]),
                    minExtentY: dimensionsInt >= 2 ? checked((int)minimumExtents[1]) : 0,
                    minExtentZ: dimensionsInt >= 3 ? checked((int)minimumExtents[2]) : 0,
                    maxExtentX: checked((int)maximumExtents[0]),
                    maxExtentY: dimensionsInt >= 2 ? checked((int)maximumExtents[1]) : 0,
                    maxExtentZ: dimensionsInt >= 3 ? checked((int)maximumExtents[2]) : 0);
            }

            ResourceTextureStrides resourceTextureStrides;

            if (strides == default)
            {
                resourceTextureStrides = default;
            }
            else
            {
                // The stride array holds one fewer entry than dimensions: 1D reads none, 2D reads
                // strides[0], 3D reads both.
                uint stride0 = dimensionsInt >= 2 ? strides[0] : 0u;
                uint stride1 = dimensionsInt >= 3 ? strides[1] : 0u;
                resourceTextureStrides = new ResourceTextureStrides(stride0, stride1);
            }

            GetObject().Update(
                dimensionsInt,
                in resourceTextureExtents,
                new ExtentPtr<byte>(data, checked((int)dataCount)),
                resourceTextureStrides);

            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // Returns the exception's own HResult, so an out-of-range dimensions value yields the
            // ArgumentOutOfRangeException code.
            return unchecked((HRESULT)ex.HResult);
        }
    }

    [ModuleInitializer]
    internal static void Register()
    {
        ComObject.RegisterCcwFactory<CD2D1ResourceTextureCcw, IResourceTexture>(__uuidof<ID2D1ResourceTexture>());
    }
}
