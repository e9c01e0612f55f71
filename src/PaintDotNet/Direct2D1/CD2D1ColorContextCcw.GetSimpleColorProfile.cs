/*
 * Gives a native caller the wrapped colour context's simple profile by writing it through the
 * caller's pointer. Any managed exception becomes the returned HRESULT, and the exception object
 * is kept in ExceptionTunnel.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    internal unsafe partial struct CD2D1ColorContextCcw
    {
        /// <inheritdoc cref="ID2D1ColorContext1.Interface.GetSimpleColorProfile" />
        public HRESULT GetSimpleColorProfile(D2D1_SIMPLE_COLOR_PROFILE* simpleProfile)
        {
            try
            {
                // A null output pointer throws here and is reported through the catch like any
                // other failure.
                Validate.IsNotNull(simpleProfile);
                IDeviceColorContext obj = GetObject();
                // The managed and native profile structs share their layout, as the reading side
                // relies on too.
                *simpleProfile = Unsafe.BitCast<SimpleColorProfile, D2D1_SIMPLE_COLOR_PROFILE>(obj.SimpleColorProfile);
                return HRESULT.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }
    }
}
