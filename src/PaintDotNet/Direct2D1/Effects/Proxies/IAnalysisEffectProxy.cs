/*
 * Wraps an IAnalysisEffect in a proxy that implements the same interface and forwards every member
 * to the wrapped object, held by ObjectRefProxy and read through InnerRef. Each forwarding member
 * first calls VerifyNotDisposed on the proxy, then passes arguments and results through unchanged,
 * so inputs, property values and HRESULTs come straight from the wrapped effect. The constructor
 * gives the wrapped object and options to the base class, then checks the wrapped object.
 * IAnalysisEffectProxyFactory is what builds these proxies.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IAnalysisEffectProxy
    : ObjectRefProxy<IAnalysisEffect>,
      IAnalysisEffect
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnalysisEffectProxy(IAnalysisEffect objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The base constructor has already run, so this checks the wrapped object passed in, not
        // the new proxy.
        objectRef.VerifyNotDisposed();
    }

    public int InputCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The proxy's own check comes before the wrapped effect is read; the count is not
            // cached here.
            this.VerifyNotDisposed();
            return this.InnerRef.InputCount;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            this.VerifyNotDisposed();
            // The proxy applies no range check of its own; the new count goes straight to the
            // wrapped effect.
            this.InnerRef.InputCount = value;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceImage GetInput(int index)
    {
        this.VerifyNotDisposed();
        return this.InnerRef.GetInput(index);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsInputSet(int index)
    {
        this.VerifyNotDisposed();
        return this.InnerRef.IsInputSet(index);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetInput(int index, IDeviceImage input, bool invalidate = true)
    {
        this.VerifyNotDisposed();
        // The invalidate flag, true when the caller omits it, is forwarded with the index and
        // image unchanged.
        this.InnerRef.SetInput(index, input, invalidate);
    }

    public IDirect2DFactory Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.Factory;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe global::TerraFX.Interop.Windows.HRESULT GetFactory(global::TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
    {
        this.VerifyNotDisposed();
        // The wrapped effect fills the out pointer, and its HRESULT is returned as is, so a
        // failure comes back as a code rather than an exception from this method.
        return this.InnerRef.GetFactory(ppFactory7);
    }

    public int PropertyCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.PropertyCount;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetValue(int index, DeviceEffectPropertyType type, Span<byte> data)
    {
        this.VerifyNotDisposed();
        // The caller's span is the destination; the proxy checks neither its size nor the type
        // before the wrapped effect writes into it.
        this.InnerRef.GetValue(index, type, data);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetValueByName(string name, DeviceEffectPropertyType type, Span<byte> data)
    {
        this.VerifyNotDisposed();
        this.InnerRef.GetValueByName(name, type, data);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetValueRef(int index, DeviceEffectPropertyType type, Type interfaceType)
    {
        this.VerifyNotDisposed();
        return this.InnerRef.GetValueRef(index, type, interfaceType);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe global::TerraFX.Interop.Windows.HRESULT GetValueRef(int index, DeviceEffectPropertyType type, Guid* iid, void** ppValueRef)
    {
        this.VerifyNotDisposed();
        // Pointer overload of the lookup: iid and ppValueRef pass through untouched and the
        // HRESULT is returned without conversion.
        return this.InnerRef.GetValueRef(index, type, iid, ppValueRef);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetValueRefByName(string name, DeviceEffectPropertyType type, Type interfaceType)
    {
        this.VerifyNotDisposed();
        return this.InnerRef.GetValueRefByName(name, type, interfaceType);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetValue(int index, DeviceEffectPropertyType type, ReadOnlySpan<byte> data)
    {
        this.VerifyNotDisposed();
        // The span holds the value's bytes, which the wrapped effect reads according to type.
        this.InnerRef.SetValue(index, type, data);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetValueByName(string name, DeviceEffectPropertyType type, ReadOnlySpan<byte> data)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetValueByName(name, type, data);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetValueRef(int index, DeviceEffectPropertyType type, IObjectRef valueRef)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetValueRef(index, type, valueRef);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetValueRefByName(string name, DeviceEffectPropertyType type, IObjectRef valueRef)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetValueRefByName(name, type, valueRef);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetPropertyIndex(string name, out int index)
    {
        this.VerifyNotDisposed();
        // The bool result and the out index both come from the wrapped effect.
        return this.InnerRef.TryGetPropertyIndex(name, out index);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetPropertyName(int index, [NotNullWhen(true)] out string? name)
    {
        this.VerifyNotDisposed();
        return this.InnerRef.TryGetPropertyName(index, out name);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetPropertyType(int index, out DeviceEffectPropertyType type)
    {
        this.VerifyNotDisposed();
        return this.InnerRef.TryGetPropertyType(index, out type);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetSubProperties(int index, [NotNullWhen(true)] out IDeviceEffectProperties? subProperties)
    {
        this.VerifyNotDisposed();
        // NotNullWhen(true) lets callers treat subProperties as non-null whenever this returns
        // true.
        return this.InnerRef.TryGetSubProperties(index, out subProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetValueSize(int index, out int size)
    {
        this.VerifyNotDisposed();
        return this.InnerRef.TryGetValueSize(index, out size);
    }

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // After the check, the wrapped object is cast to IInternalImpl, which throws
        // InvalidCastException if it does not implement it, and the call is forwarded.
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}
