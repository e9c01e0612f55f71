/*
 * Wraps a native WIC codec-info object and exposes its capability flags, container format and
 * supported pixel formats as managed values. Each property holds a handle from AcquireSelfHandle
 * for the duration of the native call and turns a failing HRESULT into an exception. The
 * capability flags and container format are queried again on every access. Only the pixel-format
 * list is cached after its first read, which uses the native two-call pattern: get the count, then
 * fill a buffer of that size.
 */
using PaintDotNet.Interop;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging
{
    [ComObjectRefImpl<IWICBitmapCodecInfo>]
    internal partial class WICBitmapCodecInfo
        : WICComponentInfo, IBitmapCodecInfo
    {
        private string? colorManagementVersion;
        private string? deviceManufacturer;
        private IReadOnlyList<string>? deviceModels;
        private IReadOnlyList<string>? fileExtensions;
        private IReadOnlyList<string>? mimeTypes;

        /// <summary>
        /// IWICBitmapCodecInfo derives from IWICComponentInfo, so the upcast pointer is handed to
        /// the base class, which holds the object.
        /// </summary>
        public unsafe WICBitmapCodecInfo(IWICBitmapCodecInfo* pObject)
            : base((IWICComponentInfo*)pObject)
        {
        }

        #region IBitmapCodecInfo

        public unsafe bool SupportsAnimation
        {
            get
            {
                using var self = AcquireSelfHandle();

                BOOL doesSupport;
                self.pWICBitmapCodecInfo->DoesSupportAnimation(&doesSupport).ThrowOnError();

                // The native BOOL converts implicitly, so any nonzero value becomes true.
                return doesSupport;
            }
        }

        public unsafe bool SupportsChromaKey
        {
            get
            {
                using var self = AcquireSelfHandle();

                BOOL doesSupport;
                self.pWICBitmapCodecInfo->DoesSupportChromakey(&doesSupport).ThrowOnError();

                return doesSupport;
            }
        }

        public unsafe bool SupportsLossless
        {
            get
            {
                using var self = AcquireSelfHandle();

                BOOL doesSupport;
                self.pWICBitmapCodecInfo->DoesSupportLossless(&doesSupport).ThrowOnError();

                return doesSupport;
            }
        }

        public unsafe bool SupportsMultiframe
        {
            get
            {
                using var self = AcquireSelfHandle();

                BOOL doesSupport;
                self.pWICBitmapCodecInfo->DoesSupportMultiframe(&doesSupport).ThrowOnError();

                return doesSupport;
            }
        }

        public unsafe ContainerFormat ContainerFormat
        {
            get
            {
                using var self = AcquireSelfHandle();

                Guid containerFormat;
                self.pWICBitmapCodecInfo->GetContainerFormat(&containerFormat).ThrowOnError();

                // The native GUID is reinterpreted bit for bit, which requires ContainerFormat to
                // have exactly the size of a Guid.
                return Unsafe.BitCast<Guid, ContainerFormat>(containerFormat);
            }
        }

        /// <summary>
        /// Stays null until the first read of PixelFormats and is never reset by this class, so the
        /// list is read from the native object only once.
        /// </summary>
        private IReadOnlyList<PixelFormat>? pixelFormats;

        public unsafe IReadOnlyList<PixelFormat> PixelFormats
        {
            get
            {
                using var self = AcquireSelfHandle();

                if (this.pixelFormats is null)
                {
                    uint cFormats;
                    // A zero capacity and a null buffer ask only for the count, which goes into
                    // cFormats.
                    self.pWICBitmapCodecInfo->GetPixelFormats(0, null, &cFormats).ThrowOnError();

                    if (cFormats == 0)
                    {
                        // The shared empty array saves an allocation and skips the second native
                        // call.
                        this.pixelFormats = Array.Empty<PixelFormat>();
                    }
                    else
                    {
                        var pixelFormats = new PixelFormat[cFormats];

                        fixed (PixelFormat* pPixelFormats = pixelFormats)
                        {
                            uint cReturned;
                            // The cast to Guid* relies on PixelFormat having the same layout as a
                            // Guid, as in ContainerFormat above.
                            self.pWICBitmapCodecInfo->GetPixelFormats(cFormats, (Guid*)pPixelFormats, &cReturned).ThrowOnError();
                            // If the count changes between the two calls, for example 5 and then
                            // 4, this throws instead of caching a partly filled array.
                            if (cFormats != cReturned)
                            {
                                throw new InternalErrorException();
                            }
                        }

                        this.pixelFormats = pixelFormats;
                    }
                }

                return this.pixelFormats;
            }
        }

        #endregion
    }
}
