/*
 * Converts between native COM, Direct2D and UIAnimation values and their managed PaintDotNet
 * counterparts. Object references go from a raw IUnknown pointer through one static RcwCache. The
 * cache's overrides cast the IntPtr back to IUnknown* and call either TryUnwrapAndCreateRef or
 * ComObjectRef.TryCreateWrapper2. The remaining methods are value conversions: boolean to
 * VARIANT_BOOL and back, bit-for-bit reinterpretation of same-size structs, VARIANT handling
 * routed through the PROPVARIANT code, and wrapping a D2D triangle array as a read-only list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable IDE0060 // Remove unused parameter

namespace PaintDotNet.SystemLayer.Native.arm64
{
    internal static partial class NativeConversions
    {
        /// <summary>
        /// The COM HRESULT for an invalid pointer, returned by ToVARIANT when the destination is
        /// null.
        /// </summary>
        private const int E_POINTER = unchecked((int)0x80004003);

        // RCW cache
        private static object s_rcwCacheSync;
        private static PaintDotNet.Interop.WeakComObjectMap s_rcwCache;
        static NativeConversions()
        {
            // Created once in the static constructor, so every conversion in the process shares
            // this one cache.
            s_rcwCache = new RcwCache();
        }

        private sealed class RcwCache
            : PaintDotNet.Interop.WeakComObjectMap
        {
            public RcwCache()
                : base("NativeConversions::RcwCache")
            {
            }

            private unsafe bool? TryCreateObjectUncached(
                global::TerraFX.Interop.Windows.IUnknown* pUnknown,
                System.Type interfaceType,
                ref PaintDotNet.ComponentModel.IObjectRef newObjectRef)
            {
                var result = NativeConversions.TryUnwrapAndCreateRef(pUnknown, interfaceType, ref newObjectRef);
                GC.KeepAlive(this);
                return result;
            }

            /// <summary>
            /// The base class works with IntPtr; this override only converts it to a typed IUnknown
            /// pointer and delegates to the private overload above.
            /// </summary>
            protected sealed override unsafe bool? TryCreateObjectUncached(
                IntPtr pUnknown,
                System.Type interfaceType,
                ref PaintDotNet.ComponentModel.IObjectRef newObjectRef)
            {
                var result = TryCreateObjectUncached((global::TerraFX.Interop.Windows.IUnknown*)pUnknown.ToPointer(), interfaceType, ref newObjectRef);
                GC.KeepAlive(this);
                return result;
            }

            private unsafe PaintDotNet.ComponentModel.IObjectRef TryCreateObject(global::TerraFX.Interop.Windows.IUnknown* pUnknown, Type interfaceType)
            {
                var result = ComponentModel.ComObjectRef.TryCreateWrapper2(pUnknown, interfaceType);
                GC.KeepAlive(this);
                return result;
            }

            /// <summary>
            /// Same pattern as the uncached override: an IntPtr-to-IUnknown* cast, then delegation
            /// to the typed overload that calls TryCreateWrapper2.
            /// </summary>
            protected sealed override unsafe PaintDotNet.ComponentModel.IObjectRef TryCreateObject(IntPtr pUnknown, Type interfaceType)
            {
                var result = TryCreateObject((global::TerraFX.Interop.Windows.IUnknown*)pUnknown.ToPointer(), interfaceType);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Casts through object so TInterface needs no constraint; unlike CreateObjectRef, the
        /// pointer goes to the cache without a null check.
        /// </summary>
        public static unsafe TInterface TryCreateObjectRef<TInterface>(global::TerraFX.Interop.Windows.IUnknown* pObject) => (TInterface)(object)TryCreateObjectRef(pObject, typeof(TInterface));

        public static unsafe PaintDotNet.ComponentModel.IObjectRef TryCreateObjectRef(
            global::TerraFX.Interop.Windows.IUnknown* pObject,
            Type interfaceType)
        {
            return s_rcwCache.TryCreateObjectRef((IntPtr)pObject, interfaceType);
        }

        public static unsafe TIFx CreateObjectRef<TIFx>(global::TerraFX.Interop.Windows.IUnknown* pObject) where TIFx: class, PaintDotNet.ComponentModel.IObjectRef => (TIFx)(object)CreateObjectRef(pObject, typeof(TIFx));

        public static unsafe PaintDotNet.ComponentModel.IObjectRef CreateObjectRef(
            global::TerraFX.Interop.Windows.IUnknown* pObject,
            Type interfaceType)
        {
            // A null pointer maps to a null reference rather than an exception.
            if (pObject == null)
            {
                return null;
            }

            PaintDotNet.ComponentModel.IObjectRef result = s_rcwCache.TryCreateObjectRef((IntPtr)pObject, interfaceType);

            // A non-null pointer that the cache cannot turn into the requested interface is
            // reported as unsupported.
            if (result == null)
            {
                throw new PaintDotNet.ComponentModel.InterfaceNotSupportedException(interfaceType);
            }

            return result;
        }

        public static short ConvertBooleanToVARIANT_BOOL(
            [MarshalAs(UnmanagedType.U1)] bool value)
        {
            // VARIANT_BOOL uses -1 (all bits set) for true and 0 for false.
            return (short)(value ? -1 : 0);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool ConvertVARIANT_BOOLToBoolean(short value)
        {
            // Only 0 maps to false; every other value, for example 1 as well as -1, maps to true.
            return ((int)value != -1) && ((int)value == 0)
                ? false
                : true;
        }

        public static unsafe global::__MIDL___MIDL_itf_UIAnimation_0000_0002_0003* ToNative(PaintDotNet.Animation.AnimationKeyFrame* keyFrame)
        {
            // Reinterprets the key frame's storage: its first pointer-sized bytes are read as the
            // native key frame pointer, without validation.
            return *(global::__MIDL___MIDL_itf_UIAnimation_0000_0002_0003**)keyFrame;
        }

        public static unsafe UInt64 ToNative(PaintDotNet.Direct2D1.Tag* tag)
        {
            // Reads the tag's 8 bytes as a signed 64-bit value and reinterprets them as unsigned,
            // so negative values keep their bit pattern.
            return (UInt64)(*(System.Int64*)tag);
        }

        public static unsafe System.Int64 FromNative(global::_LUID* luid)
        {
            // A LUID is a 32-bit LowPart followed by HighPart; read as one Int64 on little-endian
            // arm64 this gives HighPart * 2^32 + LowPart, e.g. HighPart 1 and LowPart 5 give
            // 4294967301.
            return (*(System.Int64*)luid);
        }

        public static unsafe PaintDotNet.Animation.AnimationKeyFrame FromNative(global::__MIDL___MIDL_itf_UIAnimation_0000_0002_0003** keyFrame)
        {
            // Inverse of the key frame ToNative above: the native pointer's bits become the
            // managed key frame value.
            return *(PaintDotNet.Animation.AnimationKeyFrame*)keyFrame;
       }

        public static unsafe PaintDotNet.Animation.AnimationSeconds FromNative(double* seconds)
        {
            // The native double is wrapped in AnimationSeconds unchanged.
            var managed = new PaintDotNet.Animation.AnimationSeconds((*(double*)seconds));
            return managed;
        }

        public static unsafe PaintDotNet.Direct2D1.Tag FromNative(UInt64* d2dTag)
        {
            // Inverse of the tag ToNative: the 8 bytes are reinterpreted as a Tag.
            return *(PaintDotNet.Direct2D1.Tag*)d2dTag;
        }

        public static unsafe tagRECT ToWin32Rect(PaintDotNet.Rendering.RectInt32* rect)
        {
            // Delegates to the ToNative overload for RectInt32 in this class.
            return ToNative(rect);
        }

        public static unsafe object FromVARIANT(global::tagVARIANT* variant)
        {
            // The VARIANT is read through the PROPVARIANT converter; the cast relies on the two
            // structures sharing the same leading layout.
            return FromPROPVARIANT((global::tagPROPVARIANT*)variant);
        }

        public static unsafe int ToVARIANT(object value, global::tagVARIANT* pVariant)
        {
            // A null destination is reported as E_POINTER rather than thrown, so callers get an
            // HRESULT on both this path and the PROPVARIANT path.
            if (pVariant == null)
            {
                return E_POINTER;
            }

            return ToPROPVARIANT(value, (global::tagPROPVARIANT*)pVariant);
        }

        public static unsafe IReadOnlyList<PaintDotNet.Rendering.TriangleFloat> WrapTriangleBuffer(global::TerraFX.Interop.DirectX.D2D1_TRIANGLE* prgArray, int nArrayLength)
        {
            // A null array throws through Validate.IsNotNull before any list is built;
            // nArrayLength is passed on without a range check here.
            PaintDotNet.Diagnostics.Validate.IsNotNull((void*)prgArray, "const_cast<TNative*>(prgArray)");
            // The adapter receives the buffer address as a long together with the element count,
            // and exposes the native triangles as TriangleFloat items.
            return new PaintDotNet.Collections.UnsafeListAdapter<PaintDotNet.Rendering.TriangleFloat>((long)prgArray, nArrayLength, true);
        }
        public static unsafe IReadOnlyList<PaintDotNet.Rendering.TriangleFloat> WrapTriangleBufferChecked(global::TerraFX.Interop.DirectX.D2D1_TRIANGLE* prgArray, int nArrayLength)
        {
            // Behaves the same as WrapTriangleBuffer and adds no further checks.
            return WrapTriangleBuffer(prgArray, nArrayLength);
        }
    }
}
