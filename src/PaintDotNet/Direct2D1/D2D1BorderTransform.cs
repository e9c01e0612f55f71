/*
 * Wraps a native Direct2D border transform and exposes its horizontal and vertical extend modes as
 * read-write properties. Each accessor takes a SelfHandle, which checks for disposal and keeps the
 * wrapper reachable. It then makes its native get or set call inside the factory lock. Values
 * cross between the managed ExtendMode and D2D1_EXTEND_MODE through plain enum casts, so both
 * enums must use the same numeric values. No value is validated before it reaches the native
 * setter.
 */
#nullable enable

using System;
using System.Collections.Concurrent;
using System.Collections.Immutable;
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
    [PaintDotNet.Interop.ComObjectRefImpl<ID2D1BorderTransform>]
    internal unsafe class D2D1BorderTransform
        : D2D1ConcreteTransform,
          IBorderTransform
    {

        /// <summary>
        /// Hands the pointer to the concrete-transform base through the PID2D1BorderTransform
        /// conversion; no separate pointer field is kept here.
        /// </summary>
        public D2D1BorderTransform(
            ID2D1BorderTransform* pObject)
            : base((PID2D1BorderTransform)pObject)
        {
        }

        public ExtendMode ExtendModeX
        {
            get
            {
                using SelfHandle selfHandle = this.AcquireSelfHandle();

                // The return sits inside the using block, so the lock is released only after the
                // native getter has produced its value.
                using (this.EnterFactoryLock())
                {
                    return (ExtendMode)selfHandle.pD2D1BorderTransform->GetExtendModeX();
                }
            }

            set
            {
                using SelfHandle selfHandle = this.AcquireSelfHandle();

                using (this.EnterFactoryLock())
                {
                    // The cast keeps the numeric value as it is, so an ExtendMode value with no
                    // native counterpart reaches SetExtendModeX unchanged.
                    selfHandle.pD2D1BorderTransform->SetExtendModeX((D2D1_EXTEND_MODE)value);
                }
            }
        }

        /// <summary>
        /// Same lock-and-cast pattern as ExtendModeX, applied to the vertical axis.
        /// </summary>
        public ExtendMode ExtendModeY
        {
            get
            {
                using SelfHandle selfHandle = this.AcquireSelfHandle();

                using (this.EnterFactoryLock())
                {
                    return (ExtendMode)selfHandle.pD2D1BorderTransform->GetExtendModeY();
                }
            }
            set
            {
                using SelfHandle selfHandle = this.AcquireSelfHandle();

                using (this.EnterFactoryLock())
                {
                    selfHandle.pD2D1BorderTransform->SetExtendModeY((D2D1_EXTEND_MODE)value);
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static new D2D1BorderTransform Create(ID2D1BorderTransform* pObject)
        {
            return new D2D1BorderTransform(pObject);
        }

        /// <summary>
        /// Returns null rather than throwing when the object does not expose ID2D1BorderTransform;
        /// the query's reference in spObject is released on return.
        /// </summary>
        internal static new D2D1BorderTransform? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<ID2D1BorderTransform> spObject = default;

            return pUnknown->QueryInterface(Windows.__uuidof<ID2D1BorderTransform>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? Create(spObject.Get())
                : null;
        }

        internal static new IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1BorderTransform* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.D2D1BorderTransformProxy(innerRef, pObject, proxyOptions);
        }

        /// <summary>
        /// Same query as TryCreate, but on success it returns a proxy around innerRef, passing
        /// proxyOptions through unchanged.
        /// </summary>
        internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<ID2D1BorderTransform> spObject = default;

            return pUnknown->QueryInterface(Windows.__uuidof<ID2D1BorderTransform>(), (void**)spObject.GetAddressOf()).SUCCEEDED
                ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
                : null;
        }

        /// <summary>
        /// Stack-only guard for one call. Construction runs VerifyNotDisposed, and Dispose calls
        /// GC.KeepAlive so the wrapper stays reachable while its pointer is in use.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1BorderTransform self;

            /// <summary>
            /// Cast of DangerousGetNativeObjectNoAddRef with no AddRef, so the pointer must not be
            /// kept after the handle is disposed.
            /// </summary>
            public ID2D1BorderTransform* pD2D1BorderTransform
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1BorderTransform*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1BorderTransform self)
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
