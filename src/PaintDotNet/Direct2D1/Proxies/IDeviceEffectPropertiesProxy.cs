/*
 * Wraps an effect property bag so that each read or write first calls VerifyNotDisposed on the
 * proxy and then forwards to InnerRef. A property is reached by index or by name, either as raw
 * bytes tagged with a DeviceEffectPropertyType or as an object reference. The Try methods map
 * between names, indexes, types, sizes and nested property bags. The factory casts the object
 * reference to IDeviceEffectProperties, and the proxy keeps no property data of its own.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;
internal sealed class IDeviceEffectPropertiesProxyFactory
    : PaintDotNet.ComponentModel.ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ComponentModel.ObjectRefProxy CreateProxy(ComponentModel.IObjectRef objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        return new IDeviceEffectPropertiesProxy((IDeviceEffectProperties)objectRef, proxyOptions);
    }
}

internal sealed class IDeviceEffectPropertiesProxy
    : PaintDotNet.ComponentModel.ObjectRefProxy<IDeviceEffectProperties>
    , IDeviceEffectProperties
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceEffectPropertiesProxy(IDeviceEffectProperties objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// Read from InnerRef on every access, so the count always reflects the wrapped object.
    /// </summary>
    public int PropertyCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.PropertyCount;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetValue(int index, DeviceEffectPropertyType type, Span<byte> data)
    {
        VerifyNotDisposed();
        // The proxy does not compare the length of data with the size TryGetValueSize reports; any
        // such check is left to InnerRef.
        InnerRef.GetValue(index, type, data);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetValueByName(string name, DeviceEffectPropertyType type, Span<byte> data)
    {
        VerifyNotDisposed();
        InnerRef.GetValueByName(name, type, data);
    }

    /// <summary>
    /// There are two GetValueRef overloads. This one takes a managed Type and returns an
    /// IObjectRef; the next takes raw COM pointers and returns InnerRef's HRESULT without checking
    /// it or throwing.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ComponentModel.IObjectRef GetValueRef(int index, DeviceEffectPropertyType type, Type interfaceType)
    {
        VerifyNotDisposed();
        return InnerRef.GetValueRef(index, type, interfaceType);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe TerraFX.Interop.Windows.HRESULT GetValueRef(int index, DeviceEffectPropertyType type, Guid* iid, void** ppValueRef)
    {
        VerifyNotDisposed();
        // iid and ppValueRef pass through as raw pointers, and the proxy reads neither.
        return InnerRef.GetValueRef(index, type, iid, ppValueRef);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ComponentModel.IObjectRef GetValueRefByName(string name, DeviceEffectPropertyType type, Type interfaceType)
    {
        VerifyNotDisposed();
        return InnerRef.GetValueRefByName(name, type, interfaceType);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetValue(int index, DeviceEffectPropertyType type, ReadOnlySpan<byte> data)
    {
        VerifyNotDisposed();
        // Writes go straight to InnerRef, so the proxy holds no copy that could go stale.
        InnerRef.SetValue(index, type, data);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetValueByName(string name, DeviceEffectPropertyType type, ReadOnlySpan<byte> data)
    {
        VerifyNotDisposed();
        InnerRef.SetValueByName(name, type, data);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetValueRef(int index, DeviceEffectPropertyType type, ComponentModel.IObjectRef valueRef)
    {
        VerifyNotDisposed();
        // valueRef is passed on exactly as received; the proxy does not wrap it.
        InnerRef.SetValueRef(index, type, valueRef);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetValueRefByName(string name, DeviceEffectPropertyType type, ComponentModel.IObjectRef valueRef)
    {
        VerifyNotDisposed();
        InnerRef.SetValueRefByName(name, type, valueRef);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetPropertyIndex(string name, out int index)
    {
        VerifyNotDisposed();
        // InnerRef assigns the out index, and its bool result is returned unchanged.
        return InnerRef.TryGetPropertyIndex(name, out index);
    }

    /// <summary>
    /// NotNullWhen(true) tells nullable analysis that name is non-null whenever this method returns
    /// true.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetPropertyName(int index, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out string? name)
    {
        VerifyNotDisposed();
        return InnerRef.TryGetPropertyName(index, out name);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetPropertyType(int index, out DeviceEffectPropertyType type)
    {
        VerifyNotDisposed();
        return InnerRef.TryGetPropertyType(index, out type);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetSubProperties(int index, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out IDeviceEffectProperties? subProperties)
    {
        VerifyNotDisposed();
        // subProperties is returned exactly as InnerRef gives it, not wrapped in a proxy of its
        // own, so calls on it skip this proxy's check.
        return InnerRef.TryGetSubProperties(index, out subProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetValueSize(int index, out int size)
    {
        VerifyNotDisposed();
        return InnerRef.TryGetValueSize(index, out size);
    }

    /// <summary>
    /// Obsolete with error set, so referencing this member in source fails to compile.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
