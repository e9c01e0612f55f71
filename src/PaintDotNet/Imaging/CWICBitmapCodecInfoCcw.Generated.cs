/*
 * Lets native COM code use a managed IBitmapCodecInfo object through the IWICBitmapCodecInfo
 * interface. Initialize fills in two static vtable pointers, the IUnknown that handles reference
 * counting, and a pooled GC handle to the managed object. The static UnmanagedCallersOnly thunks
 * are what native code calls, and each forwards to an instance method on the struct. Public
 * IUnknown calls go to pUnkOuter, which is either an aggregating outer object or this struct's own
 * internal IUnknown. When InternalRelease brings the count to zero, FinalRelease disposes the
 * object if asked, returns the handle and frees the struct.
 */
#pragma warning disable RS0016 // Add public types and members to the declared API

using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging
{
    partial struct CWICBitmapCodecInfoCcw
    {
        /// <summary>
        /// Must run before the struct is handed to native code. The thunks and GetThis treat the
        /// struct as a raw pointer, so it has to live at an address that does not move. Returns
        /// S_OK, or the failing exception's HRESULT after storing the exception with
        /// ExceptionTunnel.
        /// </summary>
        public unsafe HRESULT Initialize(
            IUnknown* pUnkOuter,
            IBitmapCodecInfo @object,
            bool disposeObject)
        {
            // Every instance points at the same static vtables; only the fields set after these
            // two differ per instance.
            generatedFields.vtbl = vtblStatic;
            generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
            generatedFields.pUnkOuter = pUnkOuter;
            // The count starts at zero, so the caller's first AddRef on the internal IUnknown
            // brings it to 1, and a Release that returns it to 0 ends the object's life.
            generatedFields.refCount = 0;
            generatedFields.disposeObject = disposeObject;
            // With no aggregating outer object, the public QueryInterface, AddRef and Release are
            // routed to the internal IUnknown, so pUnkOuter always has a target.
            if (pUnkOuter == null)
            {
                generatedFields.pUnkOuter = GetInternalIUnknown();
            }

            try
            {
                // A Normal handle keeps the managed object alive while native code holds only this
                // struct. The handle comes from a shared pool and goes back to it in FinalRelease.
                generatedFields.objectHandle = GCHandlePool.Shared.Rent(
                    @object,
                    GCHandleType.Normal);
            }
            catch (Exception e)
            {
                // Exceptions must not cross into native callers, so the exception is stored and
                // only its HRESULT is returned. The fields set above keep the values they were
                // given.
                ExceptionTunnel.SetException(e);
                return e.HResult;
            }

            return S.S_OK;
        }

        /// <summary>
        /// Called from InternalRelease when the count reaches zero, and the order of steps matters.
        /// The object is disposed while the handle still points to it, and the handle is returned
        /// before the struct that holds it is freed. FreeComObject comes last, because after it
        /// `this` no longer refers to valid memory.
        /// </summary>
        private unsafe void FinalRelease()
        {
            try
            {
            }
            catch (Exception e)
            {
                // We aren't able to throw exceptions or call exception recovery
                // behaviors at this point.
                throw new FailFastException(e);
            }
            // This is the ownership flag passed to Initialize; when it is false, the managed
            // object's lifetime is left to whoever else holds it.
            if (generatedFields.disposeObject)
            {
                try
                {
                    // The null-conditional operator skips Dispose when the handle's target is
                    // null.
                    GetObject()?.Dispose();
                }
                catch (Exception e)
                {
                    // We aren't able to throw exceptions or call exception recovery
                    // behaviors at this point.
                    throw new FailFastException(e);
                }
            }

            GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
            generatedFields.pUnkOuter = default;

            ComObject.FreeComObject(ref this);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapCodecInfo GetObject()
        {
            // Reads through the handle rented in Initialize, so the result is only meaningful
            // until FinalRelease returns that handle.
            return generatedFields.objectHandle.Target;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private unsafe CWICBitmapCodecInfoCcw* GetThis()
        {
            // This works only because the struct sits at a fixed address; Unsafe.AsPointer does
            // not pin anything.
            return (CWICBitmapCodecInfoCcw*)Unsafe.AsPointer(ref this);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT QueryInterface(Guid* riid, void** ppvObject)
        {
            // Under aggregation, the outer object owns identity and counting for all three public
            // IUnknown methods. Otherwise they reach the internal IUnknown set up in Initialize on
            // this same struct.
            HRESULT result = generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
            return result;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe uint AddRef()
        {
            uint result = generatedFields.pUnkOuter->AddRef();
            return result;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe uint Release()
        {
            uint result = generatedFields.pUnkOuter->Release();
            return result;
        }

        /// <summary>
        /// These static entry points are for native calls. Native code passes the interface pointer
        /// as pThis, which is the struct's own address because vtbl is its first field. Each thunk
        /// casts the HRESULT to int for the native return value.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int QueryInterface(CWICBitmapCodecInfoCcw* pThis, Guid* arg1, void** arg2)
        {
            return (int)pThis->QueryInterface(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe uint AddRef(CWICBitmapCodecInfoCcw* pThis)
        {
            return pThis->AddRef();
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe uint Release(CWICBitmapCodecInfoCcw* pThis)
        {
            return pThis->Release();
        }

        /// <summary>
        /// The IWICComponentInfo and IWICBitmapCodecInfo thunks from here on forward their
        /// arguments unchanged to the instance method of the same name.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetComponentType(CWICBitmapCodecInfoCcw* pThis, WICComponentType* arg1)
        {
            return (int)pThis->GetComponentType(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetCLSID(CWICBitmapCodecInfoCcw* pThis, Guid* arg1)
        {
            return (int)pThis->GetCLSID(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetSigningStatus(CWICBitmapCodecInfoCcw* pThis, uint* arg1)
        {
            return (int)pThis->GetSigningStatus(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetAuthor(CWICBitmapCodecInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetAuthor(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetVendorGUID(CWICBitmapCodecInfoCcw* pThis, Guid* arg1)
        {
            return (int)pThis->GetVendorGUID(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetVersion(CWICBitmapCodecInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetVersion(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetSpecVersion(CWICBitmapCodecInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetSpecVersion(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetFriendlyName(CWICBitmapCodecInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetFriendlyName(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetContainerFormat(CWICBitmapCodecInfoCcw* pThis, Guid* arg1)
        {
            return (int)pThis->GetContainerFormat(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetPixelFormats(CWICBitmapCodecInfoCcw* pThis, uint arg1, Guid* arg2, uint* arg3)
        {
            return (int)pThis->GetPixelFormats(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetColorManagementVersion(CWICBitmapCodecInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetColorManagementVersion(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetDeviceManufacturer(CWICBitmapCodecInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetDeviceManufacturer(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetDeviceModels(CWICBitmapCodecInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetDeviceModels(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetMimeTypes(CWICBitmapCodecInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetMimeTypes(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetFileExtensions(CWICBitmapCodecInfoCcw* pThis, uint arg1, char* arg2, uint* arg3)
        {
            return (int)pThis->GetFileExtensions(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int DoesSupportAnimation(CWICBitmapCodecInfoCcw* pThis, BOOL* arg1)
        {
            return (int)pThis->DoesSupportAnimation(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int DoesSupportChromakey(CWICBitmapCodecInfoCcw* pThis, BOOL* arg1)
        {
            return (int)pThis->DoesSupportChromakey(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int DoesSupportLossless(CWICBitmapCodecInfoCcw* pThis, BOOL* arg1)
        {
            return (int)pThis->DoesSupportLossless(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int DoesSupportMultiframe(CWICBitmapCodecInfoCcw* pThis, BOOL* arg1)
        {
            return (int)pThis->DoesSupportMultiframe(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int MatchesMimeType(CWICBitmapCodecInfoCcw* pThis, char* arg1, BOOL* arg2)
        {
            return (int)pThis->MatchesMimeType(arg1, arg2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalAddRef()
        {
            // Interlocked keeps the count correct when native threads call AddRef and Release at
            // the same time. The value returned is the new count.
            uint result = (uint)Interlocked.Increment(ref generatedFields.refCount);
            return result;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalRelease()
        {
            // For example, a count of 1 decrements to 0, FinalRelease runs on this thread and
            // frees the struct, and 0 is returned. Only the local result is used after that, since
            // the struct must not be touched.
            int result = Interlocked.Decrement(ref generatedFields.refCount);
            if (result == 0)
            {
                FinalRelease();
            }
            return (uint)result;
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int InternalQueryInterface(CWICBitmapCodecInfoCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
        {
            // The internal thunks receive a pointer to the vtblInternalIUnknown field rather than
            // to the struct's start, so they convert it back first.
            return (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe uint InternalAddRef(CWICBitmapCodecInfoCcw* pInternalIUnknownThis)
        {
            return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe uint InternalRelease(CWICBitmapCodecInfoCcw* pInternalIUnknownThis)
        {
            return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
        }

        [SkipLocalsInit]
        private static unsafe long GetOffsetOfVtblInternalIUnknown()
        {
            CWICBitmapCodecInfoCcw ccw;
            Unsafe.SkipInit(out ccw);
            // Only the addresses of the uninitialized local are used, never its contents. The
            // difference between them is the byte offset of vtblInternalIUnknown within the
            // struct.
            return (nint)(&ccw.generatedFields.vtblInternalIUnknown) - (nint)(&ccw);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static unsafe CWICBitmapCodecInfoCcw* GetThisFromInternalIUnknownThis(CWICBitmapCodecInfoCcw* pInternalIUnknownThis)
        {
            // Suppose vtbl is a pointer at offset 0 in a 64-bit process. The offset is then 8, so
            // an internal pointer at address P+8 maps back to the struct at P.
            return (CWICBitmapCodecInfoCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
        }

        /// <summary>
        /// Static initializers run in textual order when the type initializes, so both vtables and
        /// the offset are ready before Initialize reads them.
        /// </summary>
        private static readonly unsafe IWICBitmapCodecInfo.Vtbl<CWICBitmapCodecInfoCcw>* vtblStatic = CreateVtbl();
        private static readonly unsafe IUnknown.Vtbl<CWICBitmapCodecInfoCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
        private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

        /// <summary>
        /// The field order is the memory layout. vtbl must stay first so that a pointer to the
        /// struct serves as the interface pointer. The offset of vtblInternalIUnknown is recomputed
        /// from this layout, so moving it needs no other change.
        /// </summary>
        private unsafe struct GeneratedFields
        {
            public IWICBitmapCodecInfo.Vtbl<CWICBitmapCodecInfoCcw>* vtbl;
            public IUnknown.Vtbl<CWICBitmapCodecInfoCcw>* vtblInternalIUnknown;
            /// <summary>
            /// Target of the public IUnknown methods; FinalRelease clears it.
            /// </summary>
            public IUnknown* pUnkOuter;
            public GCHandleT<IBitmapCodecInfo> objectHandle;
            public bool disposeObject;
            /// <summary>
            /// Declared as int so Interlocked can update it; the COM-facing methods return it as
            /// uint.
            /// </summary>
            public int refCount;
        }

        private GeneratedFields generatedFields;
    }
}
