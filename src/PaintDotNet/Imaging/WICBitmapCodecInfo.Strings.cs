/*
 * Reads the codec's string descriptions from the native IWICBitmapCodecInfo and adds the create
 * and proxy entry points for this wrapper. Each property fetches its string through GetString on
 * first use, splitting it with SplitList where it is a list, and returns the stored value
 * afterwards. Every native call happens inside a SelfHandle scope, which checks disposal on entry
 * and keeps the wrapper alive until the call returns. The Try methods query for the interface and
 * return null when the object lacks it.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging
{
    internal partial class WICBitmapCodecInfo
    {
        /// <summary>
        /// Scoped access to the native codec info pointer, as <see cref="WICComponentInfo.SelfHandle"/>
        /// gives the component info one: construction throws if the object is disposed, and Dispose
        /// keeps the owner reachable until the native call has returned.
        /// </summary>
        protected new readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly WICBitmapCodecInfo self;

            public unsafe IWICBitmapCodecInfo* pWICBitmapCodecInfo
            {
                // The pointer is read without AddRef, so it stays valid only while the wrapper
                // holds its reference; Dispose below makes sure the wrapper does so for the whole
                // scope.
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IWICBitmapCodecInfo*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(WICBitmapCodecInfo self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // GC.KeepAlive as the last step keeps the wrapper reachable up to this point, so
                // it cannot be collected while a call through the pointer is still running.
                GC.KeepAlive(self);
            }
        }

        /// <summary>
        /// Hides the base method so that codec-info code receives the handle typed for
        /// IWICBitmapCodecInfo.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle() => new(this);

        public unsafe string ColorManagementVersion
        {
            get
            {
                // Filled on first read and reused afterwards; there is no lock, so concurrent
                // first reads may each call the native method, and the last one to finish stores
                // its string.
                if (this.colorManagementVersion is null)
                {
                    using var self = AcquireSelfHandle();
                    IWICBitmapCodecInfo* pInfo = self.pWICBitmapCodecInfo;
                    // The lambda captures the raw pointer, which is valid only because GetString
                    // runs it inside the using scope above.
                    this.colorManagementVersion = GetString((cch, buffer, pcchActual) => pInfo->GetColorManagementVersion(cch, buffer, pcchActual));
                }

                return this.colorManagementVersion;
            }
        }

        public unsafe string DeviceManufacturer
        {
            get
            {
                if (this.deviceManufacturer is null)
                {
                    using var self = AcquireSelfHandle();
                    IWICBitmapCodecInfo* pInfo = self.pWICBitmapCodecInfo;
                    this.deviceManufacturer = GetString((cch, buffer, pcchActual) => pInfo->GetDeviceManufacturer(cch, buffer, pcchActual));
                }

                return this.deviceManufacturer;
            }
        }

        public unsafe IReadOnlyList<string> DeviceModels
        {
            get
            {
                if (this.deviceModels is null)
                {
                    using var self = AcquireSelfHandle();
                    IWICBitmapCodecInfo* pInfo = self.pWICBitmapCodecInfo;
                    // The native method returns the models as one string, which SplitList divides
                    // into entries.
                    this.deviceModels = SplitList(GetString((cch, buffer, pcchActual) => pInfo->GetDeviceModels(cch, buffer, pcchActual)));
                }

                return this.deviceModels;
            }
        }

        /// <summary>
        /// The file extensions of the format, each with its leading dot (".jpg", ".jpeg", ...).
        /// </summary>
        public unsafe IReadOnlyList<string> FileExtensions
        {
            get
            {
                if (this.fileExtensions is null)
                {
                    using var self = AcquireSelfHandle();
                    IWICBitmapCodecInfo* pInfo = self.pWICBitmapCodecInfo;
                    this.fileExtensions = SplitList(GetString((cch, buffer, pcchActual) => pInfo->GetFileExtensions(cch, buffer, pcchActual)));
                }

                return this.fileExtensions;
            }
        }

        public unsafe IReadOnlyList<string> MimeTypes
        {
            get
            {
                if (this.mimeTypes is null)
                {
                    using var self = AcquireSelfHandle();
                    IWICBitmapCodecInfo* pInfo = self.pWICBitmapCodecInfo;
                    this.mimeTypes = SplitList(GetString((cch, buffer, pcchActual) => pInfo->GetMimeTypes(cch, buffer, pcchActual)));
                }

                return this.mimeTypes;
            }
        }

        /// <summary>
        /// Whether the codec handles the MIME type; the codec decides how the comparison is made.
        /// </summary>
        public unsafe bool MatchesMimeType(string mimeType)
        {
            // A null argument throws before the handle is acquired or any native call is made.
            ArgumentNullException.ThrowIfNull(mimeType);
            using var self = AcquireSelfHandle();
            BOOL matches;
            // Pinning gives the native method a stable pointer to the characters, and .NET strings
            // end with a null terminator.
            fixed (char* pMimeType = mimeType)
            {
                // A failing HRESULT becomes an exception, so matches is read only after a
                // successful call.
                self.pWICBitmapCodecInfo->MatchesMimeType(pMimeType, &matches).ThrowOnError();
            }

            return matches;
        }

        internal static unsafe WICBitmapCodecInfo Create(IWICBitmapCodecInfo* pObject)
        {
            return new WICBitmapCodecInfo(pObject);
        }

        /// <summary>
        /// Returns null when the object lacks IWICBitmapCodecInfo; the wrapper holds its own
        /// reference.
        /// </summary>
        internal static unsafe new WICBitmapCodecInfo? TryCreate(IUnknown* pUnknown)
        {
            // The ComPtr releases, at the end of the scope, the reference that QueryInterface
            // added, so the wrapper created from it must take its own.
            using var spObject = default(ComPtr<IWICBitmapCodecInfo>);
            // On failure the pointer stays null, nothing is created and null is returned.
            return pUnknown->QueryInterface(__uuidof<IWICBitmapCodecInfo>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? Create(spObject.Get())
                : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICBitmapCodecInfo* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.WICBitmapCodecInfoProxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using var spObject = default(ComPtr<IWICBitmapCodecInfo>);
            // Same pattern as TryCreate, but the result is a proxy over innerRef built from the
            // queried pointer.
            return pUnknown->QueryInterface(__uuidof<IWICBitmapCodecInfo>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
                : null;
        }
    }
}
