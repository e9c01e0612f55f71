/*
 * Converts native COM, WIC, DXGI, Direct2D and UI Animation structures to and from their managed
 * counterparts, and turns raw IUnknown pointers into IObjectRef wrappers. Pointer-to-object
 * conversion goes through one static RcwCache, a WeakComObjectMap built in the static constructor.
 * The cache's overrides hand uncached pointers to TryUnwrapAndCreateRef and
 * ComObjectRef.TryCreateWrapper2. The FromNative and ToNative overloads either copy fields into a
 * new value or reinterpret the same bytes as another type, so the reinterpreting ones depend on
 * matching layouts. VARIANT values are handled by treating them as PROPVARIANT.
 */
using PaintDotNet.Animation;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using PaintDotNet.SystemLayer.Native.x86.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86
{
    internal static partial class NativeConversions
    {
        /// <summary>
        /// Overrides the base map's two creation hooks; each one casts the IntPtr to IUnknown* and
        /// forwards to a private overload of the same name.
        /// </summary>
        private sealed class RcwCache
            : WeakComObjectMap
        {
            public RcwCache()
                : base("NativeConversions::RcwCache")
            {
            }

            private unsafe bool? TryCreateObjectUncached(
                IUnknown* pUnknown,
                Type interfaceType,
                ref IObjectRef? newObjectRef)
            {
                // The nullable bool comes straight from TryUnwrapAndCreateRef, which fills
                // newObjectRef through the ref parameter.
                bool? wasCreated = TryUnwrapAndCreateRef(pUnknown, interfaceType, ref newObjectRef);
                GC.KeepAlive(this);
                return wasCreated;
            }

            protected sealed override unsafe bool? TryCreateObjectUncached(
                IntPtr pUnknown,
                Type interfaceType,
                ref IObjectRef? newObjectRef)
            {
                bool? wasCreated = TryCreateObjectUncached((IUnknown*)pUnknown, interfaceType, ref newObjectRef);
                GC.KeepAlive(this);
                return wasCreated;
            }

            private unsafe IObjectRef? TryCreateObject(IUnknown* pUnknown, Type interfaceType)
            {
                // Wrapper creation is delegated to ComObjectRef.TryCreateWrapper2, and a null
                // result is passed back unchanged.
                IObjectRef? result = ComObjectRef.TryCreateWrapper2(pUnknown, interfaceType);
                GC.KeepAlive(this);
                return result;
            }

            protected sealed override unsafe IObjectRef? TryCreateObject(IntPtr pUnknown, Type interfaceType)
            {
                IObjectRef? result = TryCreateObject((IUnknown*)pUnknown, interfaceType);
                GC.KeepAlive(this);
                return result;
            }
        }

        private static object? s_rcwCacheSync;
        /// <summary>
        /// Created once in the static constructor and used by every TryCreateObjectRef and
        /// CreateObjectRef call below.
        /// </summary>
        private static WeakComObjectMap s_rcwCache;

        static NativeConversions()
        {
            s_rcwCache = new RcwCache();
        }

        public static unsafe TInterface? TryCreateObjectRef<TInterface>(IUnknown* pObject)
        {
            // If the cache returns an object that is not a TInterface, this cast throws
            // InvalidCastException.
            return (TInterface?)TryCreateObjectRef(pObject, typeof(TInterface));
        }

        /// <summary>
        /// Does no null check of its own; the pointer goes to the cache as an IntPtr and the
        /// cache's result is returned as is.
        /// </summary>
        public static unsafe IObjectRef? TryCreateObjectRef(IUnknown* pObject, Type interfaceType)
        {
            IntPtr pUnknown = (IntPtr)pObject;
            return s_rcwCache.TryCreateObjectRef(pUnknown, interfaceType);
        }

        /// <summary>
        /// pObject must be non-null for the non-nullable return to hold, because a null pointer
        /// comes back from CreateObjectRef as null.
        /// </summary>
        public static unsafe TIFx CreateObjectRef<TIFx>(IUnknown* pObject)
            where TIFx : class, IObjectRef
        {
            return (TIFx)CreateObjectRef(pObject, typeof(TIFx))!;
        }

        public static unsafe IObjectRef? CreateObjectRef(IUnknown* pObject, Type interfaceType)
        {
            // A null input returns null before the cache is touched, so only non-null pointers can
            // reach the exception below.
            if (pObject == null)
            {
                return null;
            }

            IObjectRef objectRef;

            IntPtr pUnknown = (IntPtr)pObject;
            objectRef = s_rcwCache.TryCreateObjectRef(pUnknown, interfaceType)!;

            // A non-null pointer that the cache could not wrap as interfaceType raises
            // InterfaceNotSupportedException instead of returning null.
            if (objectRef is null)
            {
                throw new InterfaceNotSupportedException(interfaceType);
            }

            return objectRef;
        }

        public static short ConvertBooleanToVARIANT_BOOL([MarshalAs(UnmanagedType.U1)] bool value)
        {
            // Worked values: true keeps 0xFFFF, which truncates to the short -1 (VARIANT_TRUE).
            // False gives ~0xFFFF = 0xFFFF0000, whose low 16 bits truncate to 0 (VARIANT_FALSE).
            int newValue = 0xFFFF;

            if (!value)
            {
                newValue = ~newValue;
            }

            short result = (short)newValue;
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool ConvertVARIANT_BOOLToBoolean(short value)
        {
            int newValue = value;

            // Because newValue == 0 already implies newValue != -1, only 0 maps to false; -1 and
            // every other nonzero value, such as 1, map to true.
            if ((newValue != -1) && (newValue == 0))
            {
                return false;
            }

            return true;
        }

        public static unsafe __MIDL___MIDL_itf_UIAnimation_0000_0002_0003* ToNative(AnimationKeyFrame* keyFrame)
        {
            // Reads the pointer-sized value stored at the start of the AnimationKeyFrame and
            // returns it as the native key frame pointer; the FromNative overload taking a double
            // pointer reverses this.
            return *(__MIDL___MIDL_itf_UIAnimation_0000_0002_0003**)keyFrame;
        }

        public static unsafe ulong ToNative(Tag* tag)
        {
            // Reads the first 8 bytes at tag as a signed long, then casts unchecked to ulong so
            // negative values wrap; for example, -1 becomes 0xFFFFFFFFFFFFFFFF.
            return unchecked((ulong)*(long*)tag);
        }

        public static unsafe MetadataHeader FromNative(WICMetadataHeader* metadataHeader)
        {
            MetadataHeader result = new(
                metadataHeader->Position,
                metadataHeader->Header,
                metadataHeader->Length,
                metadataHeader->DataOffset);

            return result;
        }

        public static unsafe MetadataPattern FromNative(WICMetadataPattern* metadataPattern)
        {
            // Unlike the WICBitmapPattern overload below, Pattern and Mask go to the constructor
            // without passing through CopyToByteArray; only Length is cast, to uint.
            MetadataPattern result = new(
                metadataPattern->Position,
                (uint)metadataPattern->Length,
                metadataPattern->Pattern,
                metadataPattern->Mask,
                metadataPattern->DataOffset);

            return result;
        }

        public static unsafe BitmapPattern FromNative(WICBitmapPattern* bitmapPattern)
        {
            // Pattern and mask are each copied for Length bytes, so both native buffers must hold
            // at least that many; Length is cast to int for the copy.
            byte[] pattern = CopyToByteArray(bitmapPattern->Pattern, (int)bitmapPattern->Length);
            byte[] mask = CopyToByteArray(bitmapPattern->Mask, (int)bitmapPattern->Length);
            // Any nonzero EndOfStream counts as true, not only 1.
            bool endOfStream = bitmapPattern->EndOfStream != 0;
            BitmapPattern result = new(bitmapPattern->Position, pattern, mask, endOfStream);
            return result;
        }

        public static unsafe DxgiOutputDescription FromNative(DXGI_OUTPUT_DESC* outputDesc)
        {
            IntPtr monitor = (IntPtr)outputDesc->Monitor;
            bool attached = outputDesc->AttachedToDesktop != 0;

            // DeviceName is read with new string(char*), which stops at the first null character.
            DxgiOutputDescription result = new(
                new string(outputDesc->DeviceName),
                outputDesc->DesktopCoordinates.left,
                outputDesc->DesktopCoordinates.top,
                outputDesc->DesktopCoordinates.right,
                outputDesc->DesktopCoordinates.bottom,
                attached,
                (DxgiRotationMode)outputDesc->Rotation,
                monitor);

            return result;
        }

        public static unsafe DxgiAdapterDescription3 FromNative(DXGI_ADAPTER_DESC3* adapterDesc3)
        {
            // The constructor below receives dedicated video memory before dedicated system
            // memory, the reverse of the declaration order here, so keep the argument order when
            // editing.
            nuint dedicatedSystemMemory = (nuint)adapterDesc3->DedicatedSystemMemory;
            nuint dedicatedVideoMemory = (nuint)adapterDesc3->DedicatedVideoMemory;
            nuint sharedSystemMemory = (nuint)adapterDesc3->SharedSystemMemory;
            // The LUID's 8 bytes become a single long through the _LUID overload of FromNative.
            long adapterLuid = FromNative(&adapterDesc3->AdapterLuid);

            // Arguments are positional: Description, the four IDs, the three memory sizes, the
            // LUID, then flags and the two preemption granularities, each enum taken by a numeric
            // cast.
            DxgiAdapterDescription3 result = new(
                new string(adapterDesc3->Description),
                adapterDesc3->VendorId,
                adapterDesc3->DeviceId,
                adapterDesc3->SubSysId,
                adapterDesc3->Revision,
                dedicatedVideoMemory,
                dedicatedSystemMemory,
                sharedSystemMemory,
                adapterLuid,
                (DxgiAdapterFlags3)adapterDesc3->Flags,
                (DxgiGraphicsPreemptionGranularity)adapterDesc3->GraphicsPreemptionGranularity,
                (DxgiComputePreemptionGranularity)adapterDesc3->ComputePreemptionGranularity);

            return result;
        }

        /// <summary>
        /// Works like the DXGI_ADAPTER_DESC3 overload, except that flags are cast to
        /// DxgiAdapterFlags instead of DxgiAdapterFlags3.
        /// </summary>
        public static unsafe DxgiAdapterDescription2 FromNative(DXGI_ADAPTER_DESC2* adapterDesc2)
        {
            nuint dedicatedSystemMemory = (nuint)adapterDesc2->DedicatedSystemMemory;
            nuint dedicatedVideoMemory = (nuint)adapterDesc2->DedicatedVideoMemory;
            nuint sharedSystemMemory = (nuint)adapterDesc2->SharedSystemMemory;
            long adapterLuid = FromNative(&adapterDesc2->AdapterLuid);

            DxgiAdapterDescription2 result = new(
                new string(adapterDesc2->Description),
                adapterDesc2->VendorId,
                adapterDesc2->DeviceId,
                adapterDesc2->SubSysId,
                adapterDesc2->Revision,
                dedicatedVideoMemory,
                dedicatedSystemMemory,
                sharedSystemMemory,
                adapterLuid,
                (DxgiAdapterFlags)adapterDesc2->Flags,
                (DxgiGraphicsPreemptionGranularity)adapterDesc2->GraphicsPreemptionGranularity,
                (DxgiComputePreemptionGranularity)adapterDesc2->ComputePreemptionGranularity);

            return result;
        }

        /// <summary>
        /// Works like the DESC2 overload but passes no preemption granularity fields.
        /// </summary>
        public static unsafe DxgiAdapterDescription1 FromNative(DXGI_ADAPTER_DESC1* adapterDesc1)
        {
            nuint dedicatedSystemMemory = (nuint)adapterDesc1->DedicatedSystemMemory;
            nuint dedicatedVideoMemory = (nuint)adapterDesc1->DedicatedVideoMemory;
            nuint sharedSystemMemory = (nuint)adapterDesc1->SharedSystemMemory;
            long adapterLuid = FromNative(&adapterDesc1->AdapterLuid);

            DxgiAdapterDescription1 result = new(
                new string(adapterDesc1->Description),
                adapterDesc1->VendorId,
                adapterDesc1->DeviceId,
                adapterDesc1->SubSysId,
                adapterDesc1->Revision,
                dedicatedVideoMemory,
                dedicatedSystemMemory,
                sharedSystemMemory,
                adapterLuid,
                (DxgiAdapterFlags)adapterDesc1->Flags);

            return result;
        }

        /// <summary>
        /// The simplest form: it passes no flags and no granularities, only identity, memory sizes
        /// and the LUID.
        /// </summary>
        public static unsafe DxgiAdapterDescription FromNative(DXGI_ADAPTER_DESC* adapterDesc)
        {
            nuint dedicatedSystemMemory = (nuint)adapterDesc->DedicatedSystemMemory;
            nuint dedicatedVideoMemory = (nuint)adapterDesc->DedicatedVideoMemory;
            nuint sharedSystemMemory = (nuint)adapterDesc->SharedSystemMemory;
            long adapterLuid = FromNative(&adapterDesc->AdapterLuid);

            DxgiAdapterDescription result = new(
                new string(adapterDesc->Description),
                adapterDesc->VendorId,
                adapterDesc->DeviceId,
                adapterDesc->SubSysId,
                adapterDesc->Revision,
                dedicatedVideoMemory,
                dedicatedSystemMemory,
                sharedSystemMemory,
                adapterLuid);

            return result;
        }

        public static unsafe long FromNative(_LUID* luid)
        {
            // Reinterprets the struct as one little-endian 64-bit value with LowPart in the low
            // half; LowPart 1 and HighPart 2 give 0x0000000200000001.
            return *(long*)luid;
        }

        public static unsafe AnimationKeyFrame FromNative(__MIDL___MIDL_itf_UIAnimation_0000_0002_0003** keyFrame)
        {
            // Inverse of the ToNative(AnimationKeyFrame*) above: the pointer-sized value at
            // keyFrame is read back as an AnimationKeyFrame.
            return *(AnimationKeyFrame*)keyFrame;
        }

        public static unsafe AnimationSeconds FromNative(double* seconds)
        {
            AnimationSeconds result = new(*seconds);
            return result;
        }

        public static unsafe Tag FromNative(ulong* d2dTag)
        {
            // Copies the bytes at d2dTag back into a Tag, mirroring ToNative(Tag*).
            Tag result = *(Tag*)d2dTag;
            return result;
        }

        public static unsafe RoundedRectFloat FromNative(D2D1_ROUNDED_RECT* ellipse)
        {
            // D2D1_ROUNDED_RECT begins with its rect, so the same address is read as a D2D_RECT_F
            // and goes through the infinite-rect check below.
            RoundedRectFloat result = new(
                FromNative((D2D_RECT_F*)ellipse),
                ellipse->radiusX,
                ellipse->radiusY);

            return result;
        }

        public static unsafe RectFloat FromNative(D2D_RECT_F* d2dRectF)
        {
            // Only a rect whose four edges are all infinite (left and top negative, right and
            // bottom positive) maps to RectFloat.Infinite; a partly infinite rect such as (-inf,
            // 0, +inf, 10) goes through FromEdges.
            if (float.IsNegativeInfinity(d2dRectF->left) &&
                float.IsNegativeInfinity(d2dRectF->top) &&
                float.IsPositiveInfinity(d2dRectF->right) &&
                float.IsPositiveInfinity(d2dRectF->bottom))
            {
                return RectFloat.Infinite;
            }
            else
            {
                return RectFloat.FromEdges(
                    d2dRectF->left,
                    d2dRectF->top,
                    d2dRectF->right,
                    d2dRectF->bottom);
            }
        }

        public static unsafe RectInt32 FromNative(tagRECT* win32Rect)
        {
            return RectInt32.FromEdges(win32Rect->left, win32Rect->top, win32Rect->right, win32Rect->bottom);
        }

        public static unsafe RectInt32 FromNative(D2D_RECT_U* d2dRect)
        {
            // The unsigned edges are cast to int; in an unchecked context a value such as
            // 0x80000000 becomes int.MinValue.
            return RectInt32.FromEdges((int)d2dRect->left, (int)d2dRect->top, (int)d2dRect->right, (int)d2dRect->bottom);
        }

        public static unsafe tagRECT ToWin32Rect(RectInt32* rect)
        {
            // Another name for ToNative(RectInt32*), returning its result directly.
            return ToNative(rect);
        }

        public static unsafe object? FromVARIANT(tagVARIANT* variant)
        {
            // The VARIANT pointer is read as a PROPVARIANT, relying on the two types sharing their
            // header and value layout.
            tagPROPVARIANT* pPropVariant = (tagPROPVARIANT*)variant;
            return FromPROPVARIANT(pPropVariant);
        }

        public static unsafe int ToVARIANT(object? value, tagVARIANT* pVariant)
        {
            // A null destination returns E_POINTER without converting value; otherwise the HRESULT
            // comes from ToPROPVARIANT.
            if (pVariant == null)
            {
                return unchecked((int)0x80004003); // E_POINTER
            }
            else
            {
                tagPROPVARIANT* pPropVariant = (tagPROPVARIANT*)pVariant;
                return ToPROPVARIANT(value, pPropVariant);
            }
        }

        /// <param name="prgArray">
        /// Must not be null.
        /// </param>
        public static unsafe IReadOnlyList<TriangleFloat> AsTriangleList(D2D1_TRIANGLE* prgArray, int nArrayLength)
        {
            // A null prgArray fails validation before any adapter is built.
            Diagnostics.Validate.IsNotNull((void*)prgArray, "const_cast<TNative*>(prgArray)");
            // The D2D1_TRIANGLE address is passed as an IntPtr and read as nArrayLength
            // TriangleFloat elements, so the two structs must share one layout.
            return new Collections.UnsafeListAdapter<TriangleFloat>((IntPtr)prgArray, nArrayLength, true);
        }

        public static unsafe IReadOnlyList<TriangleFloat> AsTriangleReadOnlyList(D2D1_TRIANGLE* prgArray, int nArrayLength)
        {
            // Returns the same adapter as AsTriangleList, including its null check.
            return AsTriangleList(prgArray, nArrayLength);
        }
    }
}
