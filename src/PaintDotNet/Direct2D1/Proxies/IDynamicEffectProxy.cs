/*
 * Pairs a factory that turns an untyped object reference into an IDynamicEffectProxy with the
 * proxy itself, which implements IDynamicEffect by forwarding every member to the wrapped object.
 * Each member checks that the proxy is not disposed before it reaches InnerRef, so a disposed
 * proxy stops calls instead of passing them on. The wrapped object is also checked once, when the
 * proxy is built. Values, spans, indices and HRESULTs pass through unchanged, so any validation
 * and error reporting belongs to the wrapped object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Lets the proxy machinery build this proxy type from an IObjectRef without naming
    /// IDynamicEffect at the call site.
    /// </summary>
    internal sealed class IDynamicEffectProxyFactory
        : ObjectRefProxyFactory
    {
        /// <summary>
        /// The cast is a direct one, so an object that does not implement IDynamicEffect throws
        /// InvalidCastException here instead of yielding a broken proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new IDynamicEffectProxy((IDynamicEffect)objectRef, proxyOptions);
    }

    internal sealed class IDynamicEffectProxy
        : ObjectRefProxy<IDynamicEffect>
        , IDynamicEffect // Forward everything
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDynamicEffectProxy(IDynamicEffect objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs after the base constructor has taken the reference, and checks the wrapped
            // object rather than the proxy, so no proxy is left holding an object that was already
            // disposed.
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// Each getter reads from the inner object on every call; the proxy caches nothing.
        /// </summary>
        public string Author
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Author;
            }
        }

        public string Category
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Category;
            }
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Description;
            }
        }

        public string DisplayName
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.DisplayName;
            }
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
                // The new count is forwarded as given; the proxy does not compare it with
                // MinInputCount or MaxInputCount.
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
            // The caller's buffer goes straight through; its length is not compared with
            // GetValueSize(propertyName) here.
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
            // As with GetValue, the raw bytes and their length are passed on untouched, so any
            // check that they fit the property happens in the inner object.
            InnerRef.SetValue(propertyName, value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetValueObject(string propertyName, object value)
        {
            VerifyNotDisposed();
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
            // A failure code from the inner object is returned, not thrown, so callers must test
            // the HRESULT; the proxy does not touch ppFactory7 itself.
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
