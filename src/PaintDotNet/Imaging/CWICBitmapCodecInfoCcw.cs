/*
 * Answers each IWICBitmapCodecInfo call by reading from the managed IBitmapCodecInfo held in the
 * wrapper. Component-info methods delegate to CWICComponentInfoCcw. The codec-specific methods
 * delegate to static generic Impl methods that need only an unmanaged TSelf able to return the
 * managed object, so any wrapper meeting that constraint can reuse them. Each Impl runs inside
 * try/catch and returns S_OK on success. On failure it stores the exception with ExceptionTunnel
 * and returns the exception's HRESULT. A module initializer registers the wrapper's factory under
 * the interface IDs it serves.
 */
#pragma warning disable RS0016 // Add public types and members to the declared API

using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging
{
    [ComCallableWrapperImpl<IWICBitmapCodecInfo, IBitmapCodecInfo>]
    internal partial struct CWICBitmapCodecInfoCcw
        : IWICBitmapCodecInfo.Interface,
            IWICComponentInfo.Interface,
            IUnknown.Interface,
            INativeGuid,
            IComCallableWrapper<IBitmapCodecInfo>,
            IComGetObject<IBitmapCodecInfo>
    {
        #pragma warning disable CA2211

        /// <summary>
        /// This static interface member returns a pointer to this wrapper's IID as resolved by
        /// NativeGuidHelper; CA2211 is suppressed only around it.
        /// </summary>
        static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CWICBitmapCodecInfoCcw>();

        #pragma warning restore CA2211

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetComponentType(WICComponentType* pType)
        {
            // Passing this by ref lets shared code in CWICComponentInfoCcw serve this wrapper
            // without copying the struct. The next seven component-info methods do the same.
            return CWICComponentInfoCcw.GetComponentTypeImpl(ref this, pType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetCLSID(Guid* pclsid)
        {
            return CWICComponentInfoCcw.GetCLSIDImpl(ref this, pclsid);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetSigningStatus(uint* pStatus)
        {
            return CWICComponentInfoCcw.GetSigningStatusImpl(ref this, pStatus);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetAuthor(uint cchAuthor, char* wzAuthor, uint* pcchActual)
        {
            return CWICComponentInfoCcw.GetAuthorImpl(ref this, cchAuthor, wzAuthor, pcchActual);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetVendorGUID(Guid* pguidVendor)
        {
            return CWICComponentInfoCcw.GetVendorGUIDImpl(ref this, pguidVendor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetVersion(uint cchVersion, char* wzVersion, uint* pcchActual)
        {
            return CWICComponentInfoCcw.GetVersionImpl(ref this, cchVersion, wzVersion, pcchActual);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetSpecVersion(uint cchSpecVersion, char* wzSpecVersion, uint* pcchActual)
        {
            return CWICComponentInfoCcw.GetSpecVersionImpl(ref this, cchSpecVersion, wzSpecVersion, pcchActual);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetFriendlyName(uint cchFriendlyName, char* wzFriendlyName, uint* pcchActual)
        {
            return CWICComponentInfoCcw.GetFriendlyNameImpl(ref this, cchFriendlyName, wzFriendlyName, pcchActual);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetContainerFormat(Guid* pguidContainerFormat)
        {
            // From here on, each codec-specific method calls the Impl defined right below it,
            // again passing this by ref.
            return GetContainerFormatImpl(ref this, pguidContainerFormat);
        }

        internal static unsafe HRESULT GetContainerFormatImpl<TSelf>(
            ref TSelf self,
            Guid* pguidContainerFormat)
            where TSelf : unmanaged, IComGetObject<IBitmapCodecInfo>
        {
            try
            {
                // Validate runs inside the try, so a null output pointer becomes an HRESULT return
                // rather than an exception escaping to native code.
                Validate.IsNotNull(pguidContainerFormat);
                *pguidContainerFormat = (Guid)self.GetObject().ContainerFormat;
                return S.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return e.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetPixelFormats(uint cFormats, Guid* pguidPixelFormats, uint* pcActual)
        {
            return GetPixelFormatsImpl(ref this, cFormats, pguidPixelFormats, pcActual);
        }

        internal static unsafe HRESULT GetPixelFormatsImpl<TSelf>(
            ref TSelf self,
            uint cFormats,
            Guid* pguidPixelFormats,
            uint* pcActual)
            where TSelf : unmanaged, IComGetObject<IBitmapCodecInfo>
        {
            try
            {
                // pcActual is needed both for a count query and for a copy, so it is checked
                // before anything else.
                Validate.IsNotNull(pcActual);

                // The collection is read once, before branching, so the count and the copied
                // elements come from the same read.
                var pixelFormats = self.GetObject().PixelFormats;

                // A null buffer means a count query: only the number of formats is written, and
                // cFormats is ignored.
                if (pguidPixelFormats == null)
                {
                    *pcActual = (uint)pixelFormats.Count;
                    return S.S_OK;
                }

                // Copies only what fits. With 5 formats and cFormats = 3, the loop writes 3 GUIDs
                // and *pcActual becomes 3. With cFormats = 0 and a non-null buffer, nothing is
                // written and *pcActual is 0.
                int count = (int)Math.Min(cFormats, (uint)pixelFormats.Count);

                for (int i = 0; i < count; ++i)
                {
                    // Writes one Guid per slot, so the caller's buffer must hold at least cFormats
                    // GUIDs.
                    pguidPixelFormats[i] = pixelFormats[i];
                }

                *pcActual = (uint)count;
                return S.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return e.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetColorManagementVersion(
            uint cchColorManagementVersion,
            char* wzColorManagementVersion,
            uint* pcchActual)
        {
            return GetColorManagementVersionImpl(ref this, cchColorManagementVersion, wzColorManagementVersion, pcchActual);
        }

        internal static unsafe HRESULT GetColorManagementVersionImpl<TSelf>(
            ref TSelf self,
            uint cchColorManagementVersion,
            char* wzColorManagementVersion,
            uint* pcchActual)
            where TSelf : unmanaged, IComGetObject<IBitmapCodecInfo>
        {
            try
            {
                // CWICCcwHelpers.CopyString decides how the buffer and count are filled. This
                // method only supplies the managed string and maps exceptions to an HRESULT.
                return CWICCcwHelpers.CopyString(
                    self.GetObject().ColorManagementVersion,
                    cchColorManagementVersion,
                    wzColorManagementVersion,
                    pcchActual);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return e.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetDeviceManufacturer(uint cchDeviceManufacturer, char* wzDeviceManufacturer, uint* pcchActual)
        {
            return GetDeviceManufacturerImpl(ref this, cchDeviceManufacturer, wzDeviceManufacturer, pcchActual);
        }

        internal static unsafe HRESULT GetDeviceManufacturerImpl<TSelf>(
            ref TSelf self,
            uint cchDeviceManufacturer,
            char* wzDeviceManufacturer,
            uint* pcchActual)
            where TSelf : unmanaged, IComGetObject<IBitmapCodecInfo>
        {
            try
            {
                // Same shape as the color-management version, but for the manufacturer string.
                return CWICCcwHelpers.CopyString(
                    self.GetObject().DeviceManufacturer,
                    cchDeviceManufacturer,
                    wzDeviceManufacturer,
                    pcchActual);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return e.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetDeviceModels(uint cchDeviceModels, char* wzDeviceModels, uint* pcchActual)
        {
            return GetDeviceModelsImpl(ref this, cchDeviceModels, wzDeviceModels, pcchActual);
        }

        internal static unsafe HRESULT GetDeviceModelsImpl<TSelf>(
            ref TSelf self,
            uint cchDeviceModels,
            char* wzDeviceModels,
            uint* pcchActual)
            where TSelf : unmanaged, IComGetObject<IBitmapCodecInfo>
        {
            try
            {
                // List-valued properties go through CopyStringList, which receives the whole
                // collection with the same cch, buffer and pcchActual arguments. The MIME-type and
                // file-extension methods below follow this shape.
                return CWICCcwHelpers.CopyStringList(
                    self.GetObject().DeviceModels,
                    cchDeviceModels,
                    wzDeviceModels,
                    pcchActual);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return e.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetMimeTypes(uint cchMimeTypes, char* wzMimeTypes, uint* pcchActual)
        {
            return GetMimeTypesImpl(ref this, cchMimeTypes, wzMimeTypes, pcchActual);
        }

        internal static unsafe HRESULT GetMimeTypesImpl<TSelf>(
            ref TSelf self,
            uint cchMimeTypes,
            char* wzMimeTypes,
            uint* pcchActual)
            where TSelf : unmanaged, IComGetObject<IBitmapCodecInfo>
        {
            try
            {
                return CWICCcwHelpers.CopyStringList(
                    self.GetObject().MimeTypes,
                    cchMimeTypes,
                    wzMimeTypes,
                    pcchActual);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return e.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetFileExtensions(uint cchFileExtensions, char* wzFileExtensions, uint* pcchActual)
        {
            return GetFileExtensionsImpl(ref this, cchFileExtensions, wzFileExtensions, pcchActual);
        }

        internal static unsafe HRESULT GetFileExtensionsImpl<TSelf>(
            ref TSelf self,
            uint cchFileExtensions,
            char* wzFileExtensions,
            uint* pcchActual)
            where TSelf : unmanaged, IComGetObject<IBitmapCodecInfo>
        {
            try
            {
                return CWICCcwHelpers.CopyStringList(
                    self.GetObject().FileExtensions,
                    cchFileExtensions,
                    wzFileExtensions,
                    pcchActual);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return e.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT DoesSupportAnimation(BOOL* pfSupportAnimation)
        {
            return DoesSupportAnimationImpl(ref this, pfSupportAnimation);
        }

        internal static unsafe HRESULT DoesSupportAnimationImpl<TSelf>(
            ref TSelf self,
            BOOL* pfSupportAnimation)
            where TSelf : unmanaged, IComGetObject<IBitmapCodecInfo>
        {
            try
            {
                // The managed bool is mapped explicitly to the Win32 BOOL values. The three
                // DoesSupport methods below repeat this with a different property.
                Validate.IsNotNull(pfSupportAnimation);
                *pfSupportAnimation = self.GetObject().SupportsAnimation ? BOOL.TRUE : BOOL.FALSE;
                return S.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return e.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT DoesSupportChromakey(BOOL* pfSupportChromakey)
        {
            return DoesSupportChromakeyImpl(ref this, pfSupportChromakey);
        }

        internal static unsafe HRESULT DoesSupportChromakeyImpl<TSelf>(
            ref TSelf self,
            BOOL* pfSupportChromakey)
            where TSelf : unmanaged, IComGetObject<IBitmapCodecInfo>
        {
            try
            {
                Validate.IsNotNull(pfSupportChromakey);
                *pfSupportChromakey = self.GetObject().SupportsChromaKey ? BOOL.TRUE : BOOL.FALSE;
                return S.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return e.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT DoesSupportLossless(BOOL* pfSupportLossless)
        {
            return DoesSupportLosslessImpl(ref this, pfSupportLossless);
        }

        internal static unsafe HRESULT DoesSupportLosslessImpl<TSelf>(
            ref TSelf self,
            BOOL* pfSupportLossless)
            where TSelf : unmanaged, IComGetObject<IBitmapCodecInfo>
        {
            try
            {
                Validate.IsNotNull(pfSupportLossless);
                *pfSupportLossless = self.GetObject().SupportsLossless ? BOOL.TRUE : BOOL.FALSE;
                return S.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return e.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT DoesSupportMultiframe(BOOL* pfSupportMultiframe)
        {
            return DoesSupportMultiframeImpl(ref this, pfSupportMultiframe);
        }

        internal static unsafe HRESULT DoesSupportMultiframeImpl<TSelf>(
            ref TSelf self,
            BOOL* pfSupportMultiframe)
            where TSelf : unmanaged, IComGetObject<IBitmapCodecInfo>
        {
            try
            {
                Validate.IsNotNull(pfSupportMultiframe);
                *pfSupportMultiframe = self.GetObject().SupportsMultiframe ? BOOL.TRUE : BOOL.FALSE;
                return S.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return e.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT MatchesMimeType(char* wzMimeType, BOOL* pfMatches)
        {
            return MatchesMimeTypeImpl(ref this, wzMimeType, pfMatches);
        }

        internal static unsafe HRESULT MatchesMimeTypeImpl<TSelf>(
            ref TSelf self,
            char* wzMimeType,
            BOOL* pfMatches)
            where TSelf : unmanaged, IComGetObject<IBitmapCodecInfo>
        {
            try
            {
                // Both pointers are checked before either is read or written. The managed side
                // gets a copy made by new string(char*), which reads up to the first null
                // character, so wzMimeType must be null-terminated.
                Validate
                    .Begin()
                    .IsNotNull(wzMimeType)
                    .IsNotNull(pfMatches)
                    .Check();

                *pfMatches = self.GetObject().MatchesMimeType(new string(wzMimeType)) ? BOOL.TRUE : BOOL.FALSE;
                return S.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return e.HResult;
            }
        }

        /// <summary>
        /// As a module initializer this runs when the module loads, before other code in it. The
        /// factory is therefore registered before any wrapper of this type is requested.
        /// </summary>
        [ModuleInitializer]
        internal static void Register()
        {
            // Primary IID the factory is registered under.
            Guid instanceType = TerraFX.Interop.Windows.Windows.__uuidof<IWICBitmapCodecInfo>();
            // Extra IID registered alongside the primary one; IWICBitmapCodecInfo derives from
            // IWICComponentInfo.
            ReadOnlySpan<Guid> auxIIDs = [ TerraFX.Interop.Windows.Windows.__uuidof<IWICComponentInfo>() ];

            // The generic arguments tie the factory to this struct type and to IBitmapCodecInfo as
            // the managed object it wraps.
            ComObject.RegisterCcwFactory<CWICBitmapCodecInfoCcw, IBitmapCodecInfo>(instanceType, auxIIDs);
        }
    }
}
