using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging
{
    /// <summary>
    /// Codec-info wrapper. It caches raw strings alongside split arrays and read-only views of
    /// those arrays.
    /// </summary>
    internal unsafe class WICBitmapCodecInfo
        : WICComponentInfo
        , IBitmapCodecInfo
    {
        /// <summary>
        /// Separator used to split comma-delimited lists.
        /// </summary>
        private static readonly char[] s_commaSeparator = [',',];

        /// <summary>
        /// Each list has three forms: the raw string, the split array, and a read-only wrapper over
        /// that array.
        /// </summary>
        private string? m_colorManagementVersion;
        private string? m_deviceManufacturer;
        private string? m_deviceModels;
        private string[]? m_deviceModelsList;
        private ReadOnlyCollection<string>? m_deviceModelsListRO;
        private string? m_fileExtensions;
        private string[]? m_fileExtensionsList;
        private ReadOnlyCollection<string>? m_fileExtensionsListRO;
        private string? m_mimeTypes;
        private string[]? m_mimeTypesList;
        private ReadOnlyCollection<string>? m_mimeTypesListRO;
        /// <summary>
        /// The pixel formats are kept together with a read-only view over them.
        /// </summary>
        private PixelFormat[]? m_pixelFormats;
        private ReadOnlyCollection<PixelFormat>? m_pixelFormatsRO;

        /// <summary>
        /// Borrowed pointer: no reference is added here.
        /// </summary>
        private IWICBitmapCodecInfo* m_pBitmapCodecInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICBitmapCodecInfo*)GetNativeObjectNoAddRef();
        }

        internal WICBitmapCodecInfo(
            IWICBitmapCodecInfo* pBitmapCodecInfo)
            : base(
                (IWICComponentInfo*)pBitmapCodecInfo)
        {
        }

        public string ColorManagementVersion
        {
            get
            {
                if (m_colorManagementVersion is null)
                {
                    VerifyNotDisposed();
                    IWICBitmapCodecInfo* pInfo = m_pBitmapCodecInfo;
                    m_colorManagementVersion = global::PaintDotNet.Imaging.WICComponentInfo.GetString((cch, buffer, pcchActual) => pInfo->GetColorManagementVersion(cch, buffer, pcchActual));
                    GC.KeepAlive(this);
                }

                return m_colorManagementVersion;
            }
        }

        public ContainerFormat ContainerFormat
        {
            get
            {
                VerifyNotDisposed();
                Guid containerFormat;
                NativeUtilities.ThrowOnError(m_pBitmapCodecInfo->GetContainerFormat(&containerFormat));
                GC.KeepAlive(this);
                // ContainerFormat is the format GUID itself, bit for bit.
                return Unsafe.BitCast<Guid, ContainerFormat>(containerFormat);
            }
        }

        public string DeviceManufacturer
        {
            get
            {
                if (m_deviceManufacturer is null)
                {
                    VerifyNotDisposed();
                    IWICBitmapCodecInfo* pInfo = m_pBitmapCodecInfo;
                    m_deviceManufacturer = global::PaintDotNet.Imaging.WICComponentInfo.GetString((cch, buffer, pcchActual) => pInfo->GetDeviceManufacturer(cch, buffer, pcchActual));
                    GC.KeepAlive(this);
                }

                return m_deviceManufacturer;
            }
        }

        public IReadOnlyList<string> DeviceModels
        {
            get
            {
                if (m_deviceModelsListRO is null)
                {
                    VerifyNotDisposed();
                    IWICBitmapCodecInfo* pInfo = m_pBitmapCodecInfo;
                    m_deviceModels = global::PaintDotNet.Imaging.WICComponentInfo.GetString((cch, buffer, pcchActual) => pInfo->GetDeviceModels(cch, buffer, pcchActual));
                    m_deviceModelsList = SplitList(m_deviceModels);
                    m_deviceModelsListRO = new ReadOnlyCollection<string>(m_deviceModelsList);
                    GC.KeepAlive(this);
                }

                return m_deviceModelsListRO;
            }
        }

        public IReadOnlyList<string> FileExtensions
        {
            get
            {
                if (m_fileExtensionsListRO is null)
                {
                    VerifyNotDisposed();
                    IWICBitmapCodecInfo* pInfo = m_pBitmapCodecInfo;
                    m_fileExtensions = global::PaintDotNet.Imaging.WICComponentInfo.GetString((cch, buffer, pcchActual) => pInfo->GetFileExtensions(cch, buffer, pcchActual));
                    m_fileExtensionsList = SplitList(m_fileExtensions);
                    m_fileExtensionsListRO = new ReadOnlyCollection<string>(m_fileExtensionsList);
                    GC.KeepAlive(this);
                }

                return m_fileExtensionsListRO;
            }
        }

        public IReadOnlyList<string> MimeTypes
        {
            get
            {
                if (m_mimeTypesListRO is null)
                {
                    VerifyNotDisposed();
                    IWICBitmapCodecInfo* pInfo = m_pBitmapCodecInfo;
                    m_mimeTypes = global::PaintDotNet.Imaging.WICComponentInfo.GetString((cch, buffer, pcchActual) => pInfo->GetMimeTypes(cch, buffer, pcchActual));
                    m_mimeTypesList = SplitList(m_mimeTypes);
                    m_mimeTypesListRO = new ReadOnlyCollection<string>(m_mimeTypesList);
                    GC.KeepAlive(this);
                }

                return m_mimeTypesListRO;
            }
        }

        public IReadOnlyList<PixelFormat> PixelFormats
        {
            get
            {
                if (m_pixelFormatsRO is null)
                {
                    VerifyNotDisposed();
                    uint cFormats;
                    // The first call, with no buffer, asks only for the count.
                    NativeUtilities.ThrowOnError(m_pBitmapCodecInfo->GetPixelFormats(0, null, &cFormats));
                    var pixelFormats = new PixelFormat[cFormats];

                    if (cFormats > 0)
                    {
                        // PixelFormat is the format GUID itself, so the array is filled in place.
                        fixed (PixelFormat* pPixelFormats = pixelFormats)
                        {
                            uint cActual;
                            NativeUtilities.ThrowOnError(m_pBitmapCodecInfo->GetPixelFormats(cFormats, (Guid*)pPixelFormats, &cActual));
                            if (cActual != cFormats)
                            {
                                throw new InternalErrorException();
                            }
                        }
                    }

                    GC.KeepAlive(this);
                    m_pixelFormats = pixelFormats;
                    m_pixelFormatsRO = new ReadOnlyCollection<PixelFormat>(pixelFormats);
                }

                return m_pixelFormatsRO;
            }
        }

        public bool SupportsAnimation
        {
            get
            {
                VerifyNotDisposed();
                BOOL doesSupport;
                NativeUtilities.ThrowOnError(m_pBitmapCodecInfo->DoesSupportAnimation(&doesSupport));
                GC.KeepAlive(this);
                return doesSupport;
            }
        }

        public bool SupportsChromaKey
        {
            get
            {
                VerifyNotDisposed();
                BOOL doesSupport;
                NativeUtilities.ThrowOnError(m_pBitmapCodecInfo->DoesSupportChromakey(&doesSupport));
                GC.KeepAlive(this);
                return doesSupport;
            }
        }

        public bool SupportsLossless
        {
            get
            {
                VerifyNotDisposed();
                BOOL doesSupport;
                NativeUtilities.ThrowOnError(m_pBitmapCodecInfo->DoesSupportLossless(&doesSupport));
                GC.KeepAlive(this);
                return doesSupport;
            }
        }

        public bool SupportsMultiframe
        {
            get
            {
                VerifyNotDisposed();
                BOOL doesSupport;
                NativeUtilities.ThrowOnError(m_pBitmapCodecInfo->DoesSupportMultiframe(&doesSupport));
                GC.KeepAlive(this);
                return doesSupport;
            }
        }

        public bool MatchesMimeType(string mimeType)
        {
            ArgumentNullException.ThrowIfNull(mimeType);
            VerifyNotDisposed();
            BOOL matches;
            fixed (char* pMimeType = mimeType)
            {
                NativeUtilities.ThrowOnError(m_pBitmapCodecInfo->MatchesMimeType(pMimeType, &matches));
            }

            GC.KeepAlive(this);
            return matches;
        }

        /// <summary>
        /// The codecs give their MIME types, file extensions and device models as one
        /// comma-separated string; blanks around and between the entries are dropped.
        /// </summary>
        private static string[] SplitList(string list)
        {
            return list.Split(s_commaSeparator, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }
    }
}
