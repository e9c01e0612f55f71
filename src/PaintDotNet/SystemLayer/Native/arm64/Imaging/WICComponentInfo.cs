/*
 * Wraps native WIC component information as IImagingComponentInfo. It holds nullable caches for
 * the component's author, friendly name, specification version and version strings.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging
{
    internal unsafe class WICComponentInfo
        : WICObject
        , IImagingComponentInfo
    {
        /// <summary>
        /// Each cache stays null until its value is first stored.
        /// </summary>
        private string? m_author;
        private string? m_friendlyName;
        private string? m_specificationVersion;
        private string? m_version;

        private IWICComponentInfo* m_pComponentInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICComponentInfo*)GetNativeObjectNoAddRef();
        }

        internal WICComponentInfo(
            IWICComponentInfo* pComponentInfo)
            : base(
                (IUnknown*)pComponentInfo)
        {
        }
    }
}
