/*
 * Gives IDynamicImage the same guarded forwarding as the dynamic-effect proxy, without the Author,
 * Category, Description and DisplayName members. A factory casts an IObjectRef to IDynamicImage
 * and wraps it, and the proxy checks its own disposed state before every property access or method
 * call reaches InnerRef. Setters, index arguments, byte spans and HRESULTs are passed on
 * unchanged, so range checks and failures come from the wrapped image.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class IDynamicImageProxyFactory
        : ObjectRefProxyFactory
    {
        /// <summary>
        /// A wrong object type fails at the cast with InvalidCastException instead of producing a
        /// proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new IDynamicImageProxy((IDynamicImage)objectRef, proxyOptions);
    }

    internal sealed class IDynamicImageProxy
        : ObjectRefProxy<IDynamicImage>
        , IDynamicImage // Forward everything
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDynamicImageProxy(IDynamicImage objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the object being wrapped, not the proxy, once base construction has stored
            // it; a reference disposed before wrapping fails here instead of on first use.
            objectRef.VerifyNotDisposed();
        }

        public int InputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.InputCount;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // The proxy does no check against MinInputCount or MaxInputCount; for example, a
                // value of 5 with MaxInputCount 3 reaches the inner image as 5.
                VerifyNotDisposed();
                InnerRef.InputCount = value;
            }
        }

        public int MaxInputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MaxInputCount;
            }
        }

        public int MinInputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MinInputCount;
            }
        }

        public BufferPrecision Precision
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Precision;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.Precision = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage GetInput(int index)
        {
            VerifyNotDisposed();
            // The index is not bounds-checked here; an index at or past InputCount goes on to the
            // inner image as it is.
            return InnerRef.GetInput(index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDynamicImageInputInfo GetInputInfo(int index)
        {
            VerifyNotDisposed();
            return InnerRef.GetInputInfo(index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDynamicImagePropertyInfo GetPropertyInfo(string propertyName)
        {
            VerifyNotDisposed();
            return InnerRef.GetPropertyInfo(propertyName);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyList<IDynamicImagePropertyInfo> GetPropertyInfos()
        {
            VerifyNotDisposed();
            return InnerRef.GetPropertyInfos();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetValue(string propertyName, Span<byte> value)
        {
            VerifyNotDisposed();
            // The span is forwarded whatever its length; the proxy does not compare it with
            // GetValueSize(propertyName).
            InnerRef.GetValue(propertyName, value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public object GetValueObject(string propertyName)
        {
            VerifyNotDisposed();
            return InnerRef.GetValueObject(propertyName);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int GetValueSize(string propertyName)
        {
            VerifyNotDisposed();
            return InnerRef.GetValueSize(propertyName);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetInput(int index, IDeviceImage image)
        {
            VerifyNotDisposed();
            InnerRef.SetInput(index, image);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetValue(string propertyName, ReadOnlySpan<byte> value)
        {
            VerifyNotDisposed();
            InnerRef.SetValue(propertyName, value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetValueObject(string propertyName, object value)
        {
            VerifyNotDisposed();
            // The boxed value is forwarded as is, so any type check on it happens in the inner
            // image, not here.
            InnerRef.SetValueObject(propertyName, value);
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            // Failure is reported by the returned HRESULT, not by an exception, and the proxy
            // neither reads nor writes ppFactory7.
            return InnerRef.GetFactory(ppFactory7);
        }

#pragma warning disable CS0809
        /// <inheritdoc cref="IInternalImpl.InternalImplementationOnly"/>
        [Obsolete("", error: true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
#pragma warning restore CS0809
    }
}
