/*
 * Exposes a color management effect through a proxy that stands in for the real effect object. The
 * factory's CreateProxy casts the incoming reference to IColorManagementEffect and wraps it with
 * the proxy options. Every member of the proxy first runs the proxy's own disposal check and then
 * forwards the call, its arguments and its result unchanged to InnerRef. A call made after the
 * proxy is disposed therefore stops at the check instead of reaching the wrapped effect. Images,
 * factories and property objects come straight from the wrapped effect and are not wrapped again
 * here.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

#region Proxies
namespace PaintDotNet.Direct2D1.Effects.Proxies
{
    internal sealed class IColorManagementEffectProxyFactory
        : ObjectRefProxyFactory
    {
        /// <summary>
        /// The cast throws InvalidCastException when objectRef does not implement
        /// IColorManagementEffect, and no proxy is created in that case.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions) =>
            new IColorManagementEffectProxy((IColorManagementEffect)objectRef, proxyOptions);
    }

    /// <summary>
    /// Reaches the wrapped effect through the base class as InnerRef and keeps no state of its own,
    /// so its behaviour is that of the wrapped effect plus the disposal check.
    /// </summary>
    internal sealed class IColorManagementEffectProxy
        : ObjectRefProxy<IColorManagementEffect>,
        IColorManagementEffect
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorManagementEffectProxy(IColorManagementEffect objectRef, ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
        {
            // Checks the wrapped reference rather than the proxy, so a proxy can't be built around
            // an effect that is already disposed.
            objectRef.VerifyNotDisposed();
        }

        public ColorManagementEffect.Props Properties
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The Props object comes directly from the wrapped effect and is not itself
                // guarded by this proxy's disposal check.
                this.VerifyNotDisposed();
                return InnerRef.Properties;
            }
        }

        public int InputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return InnerRef.InputCount;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // The check runs before the count is changed, so a disposed proxy leaves the
                // wrapped effect untouched.
                this.VerifyNotDisposed();
                InnerRef.InputCount = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage GetInput(int index)
        {
            this.VerifyNotDisposed();
            // The returned image belongs to the wrapped effect and is not a proxy.
            return InnerRef.GetInput(index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsInputSet(int index)
        {
            this.VerifyNotDisposed();
            return InnerRef.IsInputSet(index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetInput(int index, IDeviceImage input, bool invalidate = true)
        {
            this.VerifyNotDisposed();
            // invalidate defaults to true in this signature and is forwarded as given, so callers
            // that omit it get that default through the proxy.
            InnerRef.SetInput(index, input, invalidate);
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
        {
            this.VerifyNotDisposed();
            // Passes the raw out-pointer through and returns the wrapped effect's HRESULT without
            // turning a failure into an exception.
            return InnerRef.GetFactory(ppFactory7);
        }

        public int PropertyCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return InnerRef.PropertyCount;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetValue(int index, DeviceEffectPropertyType type, Span<byte> data)
        {
            this.VerifyNotDisposed();
            InnerRef.GetValue(index, type, data);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetValueByName(string name, DeviceEffectPropertyType type, Span<byte> data)
        {
            this.VerifyNotDisposed();
            InnerRef.GetValueByName(name, type, data);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetValueRef(int index, DeviceEffectPropertyType type, Type interfaceType)
        {
            this.VerifyNotDisposed();
            return InnerRef.GetValueRef(index, type, interfaceType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT GetValueRef(int index, DeviceEffectPropertyType type, Guid* iid, void** ppValueRef)
        {
            this.VerifyNotDisposed();
            // Pointer-based overload: iid and ppValueRef go through unchanged, and the HRESULT is
            // returned, not thrown.
            return InnerRef.GetValueRef(index, type, iid, ppValueRef);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetValueRefByName(string name, DeviceEffectPropertyType type, Type interfaceType)
        {
            this.VerifyNotDisposed();
            return InnerRef.GetValueRefByName(name, type, interfaceType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetValue(int index, DeviceEffectPropertyType type, ReadOnlySpan<byte> data)
        {
            this.VerifyNotDisposed();
            InnerRef.SetValue(index, type, data);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetValueByName(string name, DeviceEffectPropertyType type, ReadOnlySpan<byte> data)
        {
            this.VerifyNotDisposed();
            InnerRef.SetValueByName(name, type, data);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetValueRef(int index, DeviceEffectPropertyType type, IObjectRef valueRef)
        {
            this.VerifyNotDisposed();
            InnerRef.SetValueRef(index, type, valueRef);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetValueRefByName(string name, DeviceEffectPropertyType type, IObjectRef valueRef)
        {
            this.VerifyNotDisposed();
            InnerRef.SetValueRefByName(name, type, valueRef);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetPropertyIndex(string name, out int index)
        {
            this.VerifyNotDisposed();
            return InnerRef.TryGetPropertyIndex(name, out index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetPropertyName(int index, [NotNullWhen(true)] out string name)
        {
            this.VerifyNotDisposed();
            return InnerRef.TryGetPropertyName(index, out name);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetPropertyType(int index, out DeviceEffectPropertyType type)
        {
            this.VerifyNotDisposed();
            return InnerRef.TryGetPropertyType(index, out type);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetSubProperties(int index, [NotNullWhen(true)] out IDeviceEffectProperties? subProperties)
        {
            this.VerifyNotDisposed();
            return InnerRef.TryGetSubProperties(index, out subProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetValueSize(int index, out int size)
        {
            this.VerifyNotDisposed();
            return InnerRef.TryGetValueSize(index, out size);
        }

        /// <summary>
        /// Explicit implementation, so it is reachable only through an IInternalImpl cast. Like
        /// every other member, it checks disposal first and then forwards through a cast of
        /// InnerRef.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            this.VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
#endregion
