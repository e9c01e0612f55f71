using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Imaging
{
    /// <summary>
    /// Component-info wrapper. Its string fields are plain managed caches that need no disposal.
    /// </summary>
    internal unsafe class WICComponentInfo
        : WICObject
        , IImagingComponentInfo
    {
        /// <summary>
        /// Cached strings. None of them hold native resources.
        /// </summary>
        private string? m_author;
        private string? m_friendlyName;
        private string? m_specificationVersion;
        private string? m_version;

        /// <summary>
        /// Borrowed pointer: no reference is added here.
        /// </summary>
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

        public string Author
        {
            get
            {
                // Read once and cached: the registration of a component does not change.
                if (m_author is null)
                {
                    VerifyNotDisposed();
                    IWICComponentInfo* pInfo = m_pComponentInfo;
                    m_author = global::PaintDotNet.Imaging.WICComponentInfo.GetString((cch, buffer, pcchActual) => pInfo->GetAuthor(cch, buffer, pcchActual));
                    GC.KeepAlive(this);
                }

                return m_author;
            }
        }

        public ImagingComponentID ComponentID
        {
            get
            {
                VerifyNotDisposed();
                Guid clsid;
                NativeUtilities.ThrowOnError(m_pComponentInfo->GetCLSID(&clsid));
                GC.KeepAlive(this);
                // ImagingComponentID is the CLSID itself, bit for bit.
                return Unsafe.BitCast<Guid, ImagingComponentID>(clsid);
            }
        }

        public ImagingComponentType ComponentType
        {
            get
            {
                VerifyNotDisposed();
                WICComponentType type;
                NativeUtilities.ThrowOnError(m_pComponentInfo->GetComponentType(&type));
                GC.KeepAlive(this);
                return (ImagingComponentType)type;
            }
        }

        public string FriendlyName
        {
            get
            {
                if (m_friendlyName is null)
                {
                    VerifyNotDisposed();
                    IWICComponentInfo* pInfo = m_pComponentInfo;
                    m_friendlyName = global::PaintDotNet.Imaging.WICComponentInfo.GetString((cch, buffer, pcchActual) => pInfo->GetFriendlyName(cch, buffer, pcchActual));
                    GC.KeepAlive(this);
                }

                return m_friendlyName;
            }
        }

        public ImagingComponentSigning SigningStatus
        {
            get
            {
                VerifyNotDisposed();
                uint signingStatus;
                NativeUtilities.ThrowOnError(m_pComponentInfo->GetSigningStatus(&signingStatus));
                GC.KeepAlive(this);
                // The status is a combination of flags; the cast keeps every bit.
                return (ImagingComponentSigning)signingStatus;
            }
        }

        public string SpecificationVersion
        {
            get
            {
                if (m_specificationVersion is null)
                {
                    VerifyNotDisposed();
                    IWICComponentInfo* pInfo = m_pComponentInfo;
                    m_specificationVersion = global::PaintDotNet.Imaging.WICComponentInfo.GetString((cch, buffer, pcchActual) => pInfo->GetSpecVersion(cch, buffer, pcchActual));
                    GC.KeepAlive(this);
                }

                return m_specificationVersion;
            }
        }

        public VendorID Vendor
        {
            get
            {
                VerifyNotDisposed();
                Guid vendorGuid;
                NativeUtilities.ThrowOnError(m_pComponentInfo->GetVendorGUID(&vendorGuid));
                GC.KeepAlive(this);
                return Unsafe.BitCast<Guid, VendorID>(vendorGuid);
            }
        }

        public string Version
        {
            get
            {
                if (m_version is null)
                {
                    VerifyNotDisposed();
                    IWICComponentInfo* pInfo = m_pComponentInfo;
                    m_version = global::PaintDotNet.Imaging.WICComponentInfo.GetString((cch, buffer, pcchActual) => pInfo->GetVersion(cch, buffer, pcchActual));
                    GC.KeepAlive(this);
                }

                return m_version;
            }
        }
    }
}
