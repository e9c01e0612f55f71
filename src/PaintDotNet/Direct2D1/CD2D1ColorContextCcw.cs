/*
 * Exposes a managed IDeviceColorContext to native Direct2D callers as an ID2D1ColorContext1 COM
 * object. Each method fetches the wrapped object through GetObject and casts its values to the
 * Direct2D or DXGI enum types. Exceptions are stored with ExceptionTunnel rather than thrown
 * across the COM boundary, and the method returns a fallback value or the exception's HRESULT
 * instead. GetProfileSize and GetProfile both read the bytes through GetComProfileBytes, so the
 * reported size always matches what is copied.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComCallableWrapperImpl<ID2D1ColorContext1, IDeviceColorContext>]
    internal unsafe partial struct CD2D1ColorContextCcw : ID2D1ColorContext1.Interface
    {
        public void GetFactory(ID2D1Factory** factory) => CD2D1ResourceCcw.GetFactoryImpl<CD2D1ColorContextCcw>(ref this, factory);

        /// <inheritdoc cref="ID2D1ColorContext.Interface.GetColorSpace" />
        public D2D1_COLOR_SPACE GetColorSpace()
        {
            try
            {
                IDeviceColorContext obj = GetObject();
                return (D2D1_COLOR_SPACE)obj.ColorSpace;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return default;
            }
        }

        /// <inheritdoc cref="ID2D1ColorContext.Interface.GetProfileSize" />
        public uint GetProfileSize()
        {
            try
            {
                ReadOnlySpan<byte> profileBytes = GetComProfileBytes(GetObject());
                return checked((uint)profileBytes.Length);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return default;
            }
        }


        /// <inheritdoc cref="ID2D1ColorContext.Interface.GetProfile(byte*, uint)" />
        public HRESULT GetProfile(
            byte* profile,
            uint profileSize)
        {
            try
            {
                ReadOnlySpan<byte> profileBytes = GetComProfileBytes(GetObject());

                // The size check comes first, so a buffer that is too small is rejected before
                // anything is written. For example, a 3144-byte profile with profileSize 1024
                // returns the insufficient-buffer HRESULT.
                if (profileSize < (uint)profileBytes.Length)
                {
                    return HRESULT_FROM_WIN32(TerraFX.Interop.Windows.ERROR.ERROR_INSUFFICIENT_BUFFER);
                }

                // This is reached only when the profile fits, so a zero size here means the
                // profile is empty. That case is reported as an invalid argument rather than
                // treated as a successful empty copy.
                if (profileSize == 0)
                {
                    return E.E_INVALIDARG;
                }

                Validate.IsNotNull(profile, nameof(profile));

                // Only profileBytes.Length bytes are written, and any remaining space in the
                // caller's buffer is left untouched.
                profileBytes.CopyTo(new Span<byte>(profile, profileBytes.Length));
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                // A null profile pointer rejected by Validate, or a failed copy, is returned here
                // as the exception's own HRESULT.
                return ex.HResult;
            }
        }

        private static ReadOnlySpan<byte> GetComProfileBytes(IDeviceColorContext colorContext)
        {
            // Only ICC contexts carry profile bytes. Every other type reports an empty span, which
            // gives a profile size of 0.
            if ((D2D1_COLOR_CONTEXT_TYPE)colorContext.Type != D2D1_COLOR_CONTEXT_TYPE.D2D1_COLOR_CONTEXT_TYPE_ICC)
            {
                return [];
            }

            return colorContext.GetProfileBytes().Span;
        }

        /// <inheritdoc cref="ID2D1ColorContext1.Interface.GetColorContextType" />
        public D2D1_COLOR_CONTEXT_TYPE GetColorContextType()
        {
            try
            {
                IDeviceColorContext obj = GetObject();
                return (D2D1_COLOR_CONTEXT_TYPE)obj.Type;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return default;
            }
        }

        /// <inheritdoc cref="ID2D1ColorContext1.Interface.GetDXGIColorSpace" />
        public DXGI_COLOR_SPACE_TYPE GetDXGIColorSpace()
        {
            try
            {
                IDeviceColorContext obj = GetObject();
                return (DXGI_COLOR_SPACE_TYPE)obj.DxgiColorSpace;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                // DXGI_COLOR_SPACE_CUSTOM is returned on failure instead of default, because 0 is
                // a real DXGI color space.
                return DXGI_COLOR_SPACE_TYPE.DXGI_COLOR_SPACE_CUSTOM;
            }
        }

        [ModuleInitializer]
        internal static void Register()
        {
            // These extra IIDs are registered along with ID2D1ColorContext1 for the same wrapper.
            Span<Guid> iids = [__uuidof<ID2D1ColorContext>(), __uuidof<ID2D1Resource>()];
            ComObject.RegisterCcwFactory<CD2D1ColorContextCcw, IDeviceColorContext>(__uuidof<ID2D1ColorContext1>(), iids);
        }

        // This instance represents the IID for the native COM interface rather than an actual managed type
        static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1ColorContextCcw>();
    }
}
