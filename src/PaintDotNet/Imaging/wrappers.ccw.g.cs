using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using ComStream = PaintDotNet.ComponentModel.ComStream;
using IPropertyBag2 = TerraFX.Interop.Windows.IPropertyBag2;

namespace PaintDotNet.Imaging
{
    [ComCallableWrapperImpl<IWICBitmapEncoder, IBitmapEncoder>]
    internal partial struct CWICBitmapEncoderCcw
        : IWICBitmapEncoder.Interface,
          IUnknown.Interface,
          INativeGuid,
          IComCallableWrapper<IBitmapEncoder>,
          IComGetObject<IBitmapEncoder>
    {
        public unsafe HRESULT Initialize(IStream* pIStream, WICBitmapEncoderCacheOption cacheOption)
        {
            try
            {
                Validate.IsNotNull(pIStream);
                using var stream = new ComStream(pIStream);
                this.GetObject().Initialize(stream);
                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        public unsafe HRESULT GetContainerFormat(Guid* pguidContainerFormat)
        {
            try
            {
                Validate.IsNotNull(pguidContainerFormat);
                *pguidContainerFormat = (Guid)this.GetObject().ContainerFormat;
                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        public unsafe HRESULT GetEncoderInfo(IWICBitmapEncoderInfo** ppIEncoderInfo)
        {
            try
            {
                Validate.IsNotNull(ppIEncoderInfo);

                *ppIEncoderInfo = null;

                IBitmapEncoder encoder = this.GetObject();
                return ComObject.GetIUnknown(encoder.EncoderInfo, ppIEncoderInfo);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        public unsafe HRESULT SetColorContexts(uint cCount, IWICColorContext** ppIColorContext)
        {
            try
            {
                Validate.IsNotNull(ppIColorContext);

                using var pinnedColorContexts = new RentedArray<IColorContext>(checked((int)cCount), true);

                for (int i = 0; i < pinnedColorContexts.Length; ++i)
                {
                    IWICColorContext* pIWICColorContext = ppIColorContext[i];
                    IColorContext colorContext = ComObjectRef
                        .CreateRef<IColorContext>(pIWICColorContext)
                        .NotNull("ComObjectRef.CreateRef<IColorContext>(ppIColorContext[i])");
                    pinnedColorContexts[i] = colorContext;
                }

                IBitmapEncoder encoder = this.GetObject();
                encoder.SetColorContexts(pinnedColorContexts);

                pinnedColorContexts.Span.FreeContents();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        public unsafe HRESULT SetPalette(IWICPalette* pIPalette)
        {
            try
            {
                Validate.IsNotNull(pIPalette);
                using var palette = ComObjectRef
                    .CreateRef<IPalette>(pIPalette)
                    .NotNull("ComObjectRef.CreateRef<IPalette>(pIPalette)");
                IBitmapEncoder encoder = this.GetObject();
                encoder.SetPalette(palette);
                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        public unsafe HRESULT SetThumbnail(IWICBitmapSource* pIThumbnail)
        {
            try
            {
                Validate.IsNotNull(pIThumbnail);
                using var thumbnail = ComObjectRef
                    .CreateRef<IBitmapSource>(pIThumbnail)
                    .NotNull("ComObjectRef.CreateRef<IBitmapSource>(pIThumbnail)");
                IBitmapEncoder encoder = this.GetObject();
                encoder.SetThumbnail(thumbnail);
                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        public unsafe HRESULT SetPreview(IWICBitmapSource* pIPreview)
        {
            try
            {
                Validate.IsNotNull(pIPreview);
                using var preview = ComObjectRef
                    .CreateRef<IBitmapSource>(pIPreview)
                    .NotNull("ComObjectRef.CreateRef<IBitmapSource>(pIPreview)");
                IBitmapEncoder encoder = this.GetObject();
                encoder.SetPreview(preview);
                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        public unsafe HRESULT CreateNewFrame(IWICBitmapFrameEncode** ppIFrameEncode, TerraFX.Interop.Windows.IPropertyBag2** ppIEncoderOptions)
        {
            try
            {
                Validate.IsNotNull(ppIFrameEncode);
                *ppIFrameEncode = null;

                if (ppIEncoderOptions != null)
                {
                    *ppIEncoderOptions = null;
                }

                IBitmapEncoder encoder = this.GetObject();
                using var encoderObject = encoder.CreateNewFrame(out var options);
                using (options)
                {
                    using ComPtr<IWICBitmapFrameEncode> encoderRef = default;
                    ComObject.GetIUnknown(encoderObject, encoderRef.GetAddressOf()).ThrowOnError();

                    using ComPtr<IPropertyBag2> optionsRef = default;
                    if (ppIEncoderOptions != null)
                    {
                        ComObject.GetIUnknown(options, optionsRef.GetAddressOf()).ThrowOnError();
                    }

                    *ppIFrameEncode = encoderRef.Detach();

                    if (ppIEncoderOptions != null)
                    {
                        *ppIEncoderOptions = optionsRef.Detach();
                    }
                }

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        public HRESULT Commit()
        {
            try
            {
                IBitmapEncoder encoder = this.GetObject();
                encoder.Commit();
                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        public unsafe HRESULT GetMetadataQueryWriter(IWICMetadataQueryWriter** ppIMetadataQueryWriter)
        {
            try
            {
                Validate.IsNotNull(ppIMetadataQueryWriter);
                *ppIMetadataQueryWriter = null;

                IBitmapEncoder encoder = this.GetObject();

                IMetadataQueryWriter? queryWriter = encoder.Metadata;

                if (queryWriter is null)
                {
                    return HRESULT.WINCODEC_ERR_UNSUPPORTEDOPERATION;
                }

                return ComObject.GetIUnknown(queryWriter, ppIMetadataQueryWriter);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        [ModuleInitializer]
        internal static void Register()
        {
            ComObject.RegisterCcwFactory<CWICBitmapEncoderCcw, IBitmapEncoder>(
                __uuidof<IWICBitmapEncoder>(),
                ReadOnlySpan<Guid>.Empty);
        }
        static unsafe Guid* INativeGuid.NativeGuid
        {
            get
            {
                return NativeGuidHelper.GetIIDPointer<CWICBitmapEncoderCcw>();
            }
        }
        [SkipLocalsInit]
        private static unsafe long GetOffsetOfVtblInternalIUnknown()
        {
            CWICBitmapEncoderCcw dummy;
            Unsafe.SkipInit(out dummy);
            return (nint)(&dummy.generatedFields.vtblInternalIUnknown) - (nint)(&dummy);
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static unsafe CWICBitmapEncoderCcw* GetThisFromInternalIUnknownThis(CWICBitmapEncoderCcw* pInternalIUnknownThis)
        {
            return (CWICBitmapEncoderCcw*)((nint)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
        }
        public unsafe HRESULT Initialize(IUnknown* pUnkOuter, IBitmapEncoder @object, bool disposeObject)
        {
            this.generatedFields.vtbl = vtblStatic;
            this.generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
            this.generatedFields.pUnkOuter = pUnkOuter;
            this.generatedFields.refCount = 0;
            this.generatedFields.disposeObject = disposeObject;
            if (pUnkOuter is null)
            {
                this.generatedFields.pUnkOuter = GetInternalIUnknown();
            }
            try
            {
                generatedFields.objectHandle = GCHandlePool.Shared.Rent<IBitmapEncoder>(@object, GCHandleType.Normal);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
            return HRESULT.S_OK;
        }
        private unsafe void FinalRelease()
        {
            try
            { }
            catch (Exception e)
            {
                throw new FailFastException(e);
            }
            if (this.generatedFields.disposeObject)
            {
                try
                {
                    ((IDisposable?)GetObject())?.Dispose();
                }
                catch (Exception e)
                {
                    throw new FailFastException(e);
                }
            }
            GCHandlePool.Shared.Return<IBitmapEncoder>(ref this.generatedFields.objectHandle, GCHandleType.Normal);
            this.generatedFields.pUnkOuter = null;
            ComObject.FreeComObject(ref this);
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.AggressiveInlining)]
        private unsafe CWICBitmapEncoderCcw* GetThis() => (CWICBitmapEncoderCcw*)Unsafe.AsPointer(in this);
        /// <summary>
        /// Gets the wrapped object. This object does not have its reference count
        /// incremented.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapEncoder GetObject()
        {
            return generatedFields.objectHandle.Target;
        }
        private GeneratedFields generatedFields;
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT QueryInterface(Guid* riid, void** ppvObject)
        {
            return this.generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe uint AddRef()
        {
            return this.generatedFields.pUnkOuter->AddRef();
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe uint Release()
        {
            return this.generatedFields.pUnkOuter->Release();
        }
        private static readonly unsafe TerraFX.Interop.Windows.IWICBitmapEncoder.Vtbl<CWICBitmapEncoderCcw>* vtblStatic = CreateVtbl();
        private static readonly unsafe TerraFX.Interop.Windows.IUnknown.Vtbl<CWICBitmapEncoderCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int QueryInterface(CWICBitmapEncoderCcw* pThis, Guid* arg1, void** arg2)
        {
            return (int)(*pThis).QueryInterface(arg1, arg2);
        }
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint AddRef(CWICBitmapEncoderCcw* pThis)
        {
            return (*pThis).AddRef();
        }
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint Release(CWICBitmapEncoderCcw* pThis)
        {
            return (*pThis).Release();
        }
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int Initialize(CWICBitmapEncoderCcw* pThis, TerraFX.Interop.Windows.IStream* arg1, WICBitmapEncoderCacheOption arg2)
        {
            return (int)(*pThis).Initialize(arg1, arg2);
        }
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetContainerFormat(CWICBitmapEncoderCcw* pThis, Guid* arg1)
        {
            return (int)(*pThis).GetContainerFormat(arg1);
        }
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetEncoderInfo(CWICBitmapEncoderCcw* pThis, IWICBitmapEncoderInfo** arg1)
        {
            return (int)(*pThis).GetEncoderInfo(arg1);
        }
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int SetColorContexts(CWICBitmapEncoderCcw* pThis, uint arg1, IWICColorContext** arg2)
        {
            return (int)(*pThis).SetColorContexts(arg1, arg2);
        }
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int SetPalette(CWICBitmapEncoderCcw* pThis, IWICPalette* arg1)
        {
            return (int)(*pThis).SetPalette(arg1);
        }
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int SetThumbnail(CWICBitmapEncoderCcw* pThis, IWICBitmapSource* arg1)
        {
            return (int)(*pThis).SetThumbnail(arg1);
        }
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int SetPreview(CWICBitmapEncoderCcw* pThis, IWICBitmapSource* arg1)
        {
            return (int)(*pThis).SetPreview(arg1);
        }
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int CreateNewFrame(CWICBitmapEncoderCcw* pThis, IWICBitmapFrameEncode** arg1, TerraFX.Interop.Windows.IPropertyBag2** arg2)
        {
            return (int)(*pThis).CreateNewFrame(arg1, arg2);
        }
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int Commit(CWICBitmapEncoderCcw* pThis)
        {
            return (int)(*pThis).Commit();
        }
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetMetadataQueryWriter(CWICBitmapEncoderCcw* pThis, IWICMetadataQueryWriter** arg1)
        {
            return (int)(*pThis).GetMetadataQueryWriter(arg1);
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalAddRef()
        {
            return unchecked((uint)Interlocked.Increment(ref this.generatedFields.refCount));
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalRelease()
        {
            var rc = Interlocked.Decrement(ref this.generatedFields.refCount);
            if (rc == 0)
            {
                FinalRelease();
            }
            return unchecked((uint)rc);
        }
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int InternalQueryInterface(CWICBitmapEncoderCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
        {
            return (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
        }
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint InternalAddRef(CWICBitmapEncoderCcw* pInternalIUnknownThis)
        {
            return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
        }
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint InternalRelease(CWICBitmapEncoderCcw* pInternalIUnknownThis)
        {
            return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
        }
        private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
        private unsafe struct GeneratedFields
        {
            public TerraFX.Interop.Windows.IWICBitmapEncoder.Vtbl<CWICBitmapEncoderCcw>* vtbl;
            public TerraFX.Interop.Windows.IUnknown.Vtbl<CWICBitmapEncoderCcw>* vtblInternalIUnknown;
            public TerraFX.Interop.Windows.IUnknown* pUnkOuter;
            public GCHandleT<IBitmapEncoder> objectHandle;
            public bool disposeObject;
            public int refCount;
        }
    }
}
