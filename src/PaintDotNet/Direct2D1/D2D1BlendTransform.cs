/*
 * Wraps a native Direct2D blend transform and exposes its blend description as a read-write
 * property. Each access first takes a SelfHandle, which checks for disposal and keeps the wrapper
 * reachable. It then makes the native call while holding the lock from EnterFactoryLock. The
 * native and managed description structs are converted by reinterpreting their bytes, so the two
 * types must keep the same layout.
 */
#nullable enable

using System;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Diagnostics;
using PointerToolkit.TerraFX.Interop.Windows;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    using Windows = TerraFX.Interop.Windows.Windows;
    [PaintDotNet.Interop.ComObjectRefImpl<ID2D1BlendTransform>]
    internal unsafe class D2D1BlendTransform
        : D2D1ConcreteTransform,
          IBlendTransform
    {

        /// <summary>
        /// Hands the pointer to the concrete-transform base through the PID2D1BlendTransform
        /// conversion; this class keeps no pointer field of its own.
        /// </summary>
        public D2D1BlendTransform(
            ID2D1BlendTransform* pObject)
            : base((PID2D1BlendTransform)pObject)
        {
        }

        public BlendDescription Description
        {
            get
            {
                using SelfHandle selfHandle = this.AcquireSelfHandle();

                D2D1_BLEND_DESCRIPTION value;

                // Both the getter and the setter make their native call only while this lock is
                // held.
                using (this.EnterFactoryLock())
                {
                    selfHandle.pD2D1BlendTransform->GetDescription(&value);
                }

                // Unsafe.BitCast copies the bits unchanged and requires both structs to have the
                // same size, so a field added to only one of them breaks this getter.
                return Unsafe.BitCast<D2D1_BLEND_DESCRIPTION, BlendDescription>(value);
            }

            set
            {
                using SelfHandle selfHandle = this.AcquireSelfHandle();

                using (this.EnterFactoryLock())
                {
                    // Passes the address of the setter's value, reinterpreted as the native
                    // struct. Like the getter's BitCast, this relies on BlendDescription matching
                    // the native field layout.
                    selfHandle.pD2D1BlendTransform->SetDescription((D2D1_BLEND_DESCRIPTION*)&value);
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static new D2D1BlendTransform Create(ID2D1BlendTransform* pObject)
        {
            return new D2D1BlendTransform(pObject);
        }

        /// <summary>
        /// Returns null rather than throwing when the object does not expose ID2D1BlendTransform;
        /// spObject's reference is released when the method returns.
        /// </summary>
        internal static new D2D1BlendTransform? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<ID2D1BlendTransform> spObject = default;

            return pUnknown->QueryInterface(Windows.__uuidof<ID2D1BlendTransform>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? Create(spObject.Get())
                : null;
        }

        internal static new IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1BlendTransform* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.D2D1BlendTransformProxy(innerRef, pObject, proxyOptions);
        }

        internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<ID2D1BlendTransform> spObject = default;

            return pUnknown->QueryInterface(Windows.__uuidof<ID2D1BlendTransform>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
                : null;
        }

        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1BlendTransform self;

            /// <summary>
            /// Cast of DangerousGetNativeObjectNoAddRef with no AddRef, so it is usable only while
            /// the handle keeps the wrapper alive.
            /// </summary>
            public ID2D1BlendTransform* pD2D1BlendTransform
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1BlendTransform*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1BlendTransform self)
            {
                self.VerifyNotDisposed();

                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(this.self);
            }
        }
    }

}
