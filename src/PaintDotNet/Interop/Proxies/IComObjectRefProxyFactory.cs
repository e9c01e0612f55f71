/*
 * Pairs each of four interfaces, IComObjectRef, IComObjectRef<T>, IPersist and IPersistStream,
 * with a factory and a proxy class. A factory's CreateProxy casts the incoming reference to its
 * interface and wraps it together with the caller's options. The proxy implements that same
 * interface: each member first checks the proxy's own disposal state, then forwards the call or
 * property read to the wrapped reference, which the ObjectRefProxy base exposes as InnerRef. Every
 * member is therefore gated on the proxy being alive, as well as on whatever checks the wrapped
 * reference makes itself.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop.Proxies
{
    internal sealed class IComObjectRefProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException if the reference does not implement
            // IComObjectRef, so this factory must only be handed references of that interface.
            return new IComObjectRefProxy((IComObjectRef)objectRef, proxyOptions);
        }
    }

    internal sealed class IComObjectRefProxy
        : ObjectRefProxy<IComObjectRef>,
          IComObjectRef
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IComObjectRefProxy(IComObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped reference itself, not this proxy, so wrapping an already disposed
            // reference fails at construction rather than at the first call.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRefProxy TryCreateProxyForComObject(
            IObjectRef newInnerRef,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // After this proxy's own check, the new inner reference, target interface and options
            // go unchanged to the wrapped reference, and its result is returned as is.
            VerifyNotDisposed();

            return InnerRef.TryCreateProxyForComObject(newInnerRef, interfaceType, proxyOptions);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe int QueryInterface(in Guid iid, void** ppvObject)
        {
            VerifyNotDisposed();

            return InnerRef.QueryInterface(iid, ppvObject);
        }

        /// <summary>
        /// The explicit IComObject implementation routes through the public method, so calls made
        /// through the base interface get the same disposal check.
        /// </summary>
        unsafe int IComObject.QueryInterface(in Guid iid, void** ppvObject)
        {
            return QueryInterface(iid, ppvObject);
        }
    }

    internal sealed class IComObjectRefProxyFactory<T>
        : ObjectRefProxyFactory
        where T : unmanaged, IUnknown.Interface
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Same cast rule as the non-generic factory, but the reference must implement
            // IComObjectRef<T> for this factory's exact T.
            return new IComObjectRefProxy<T>((IComObjectRef<T>)objectRef, proxyOptions);
        }
    }

    internal sealed class IComObjectRefProxy<T>
        : ObjectRefProxy<IComObjectRef<T>>,
          IComObjectRef<T>
        where T : unmanaged, IUnknown.Interface
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IComObjectRefProxy(IComObjectRef<T> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRefProxy TryCreateProxyForComObject(
            IObjectRef newInnerRef,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            VerifyNotDisposed();

            return InnerRef.TryCreateProxyForComObject(newInnerRef, interfaceType, proxyOptions);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe int AddRef(T** ppObject)
        {
            VerifyNotDisposed();

            return InnerRef.AddRef(ppObject);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe int QueryInterface(in Guid iid, void** ppvObject)
        {
            VerifyNotDisposed();

            return InnerRef.QueryInterface(iid, ppvObject);
        }

        unsafe int IComObject.QueryInterface(in Guid iid, void** ppvObject)
        {
            return QueryInterface(iid, ppvObject);
        }
    }

    internal sealed class IPersistProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when the reference does not implement IPersist.
            return new IPersistProxy((IPersist)objectRef, proxyOptions);
        }
    }

    internal sealed class IPersistProxy
        : ObjectRefProxy<IPersist>,
          IPersist
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPersistProxy(IPersist objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public Guid ClassID
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();

                // Read through on each access rather than cached, so it reflects the wrapped
                // object's current answer.
                return InnerRef.ClassID;
            }
        }
    }

    internal sealed class IPersistStreamProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when the reference does not implement
            // IPersistStream.
            return new IPersistStreamProxy((IPersistStream)objectRef, proxyOptions);
        }
    }

    internal sealed class IPersistStreamProxy
        : ObjectRefProxy<IPersistStream>,
          IPersistStream
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPersistStreamProxy(IPersistStream objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public bool IsDirty
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();

                return InnerRef.IsDirty;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long GetSizeMax()
        {
            VerifyNotDisposed();

            return InnerRef.GetSizeMax();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Load(System.IO.Stream stream)
        {
            // The managed stream passes straight through; the proxy does no position or length
            // handling of its own.
            VerifyNotDisposed();

            InnerRef.Load(stream);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Save(System.IO.Stream stream, bool clearDirty)
        {
            VerifyNotDisposed();

            // clearDirty is forwarded unchanged, so whether IsDirty resets after saving is left to
            // the wrapped object.
            InnerRef.Save(stream, clearDirty);
        }

        public Guid ClassID
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();

                return InnerRef.ClassID;
            }
        }
    }
}
