/*
 * Wraps native WIC codec information as IBitmapCodecInfo on top of WICComponentInfo. It holds
 * lazily filled caches for codec strings, string lists and pixel formats.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging
{
    internal unsafe class WICBitmapCodecInfo
        : WICComponentInfo
        , IBitmapCodecInfo
    {
        /// <summary>
        /// Shared single-comma separator array, allocated once for the whole class.
        /// </summary>
        private static readonly char[] s_commaSeparator = [',',];

        /// <summary>
        /// A null value in these cache fields means the value has not been cached yet.
        /// </summary>
        private string? m_colorManagementVersion;
        private string? m_deviceManufacturer;
        private string? m_deviceModels;
        /// <summary>
        /// Each list has three slots: the raw string, an array, and a read-only wrapper over that
        /// array.
        /// </summary>
        private string[]? m_deviceModelsList;
        private ReadOnlyCollection<string>? m_deviceModelsListRO;
        private string? m_fileExtensions;
        private string[]? m_fileExtensionsList;
        private ReadOnlyCollection<string>? m_fileExtensionsListRO;
        private string? m_mimeTypes;
        private string[]? m_mimeTypesList;
        private ReadOnlyCollection<string>? m_mimeTypesListRO;
        /// <summary>
        /// The pixel formats are kept as an array plus a read-only wrapper, so callers get the
        /// wrapper rather than the mutable array.
        /// </summary>
        private PixelFormat[]? m_pixelFormats;
        private ReadOnlyCollection<PixelFormat>? m_pixelFormatsRO;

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
    }
}
