/*
 * Wraps a Direct2D effect so that its inputs, its factory and its property bag are all reached
 * through one proxy that calls VerifyNotDisposed before each forward to InnerRef. The factory
 * casts the object reference to IDeviceEffect and builds the proxy, and the constructor checks the
 * wrapped object once. The class also lists IDeviceEffectProperties, and its property members
 * forward through the IDeviceEffect reference. An effect proxy can therefore stand wherever a
 * property bag is expected, with the same members as IDeviceEffectPropertiesProxy.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;
internal sealed class IDeviceEffectProxyFactory
    : PaintDotNet.ComponentModel.ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ComponentModel.ObjectRefProxy CreateProxy(ComponentModel.IObjectRef objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        // Any object that is not an IDeviceEffect makes this cast throw InvalidCastException.
        return new IDeviceEffectProxy((IDeviceEffect)objectRef, proxyOptions);
    }
}

internal sealed class IDeviceEffectProxy
    : PaintDotNet.ComponentModel.ObjectRefProxy<IDeviceEffect>
    , IDeviceEffect
    , IDeviceEffectProperties
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceEffectProxy(IDeviceEffect objectRef, ComponentModel.ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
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
            VerifyNotDisposed();
            // value goes to InnerRef as is; the proxy does not range-check the new count.
            InnerRef.InputCount = value;
        }

    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceImage GetInput(int index)
    {
        VerifyNotDisposed();
        // The input image is returned as InnerRef gives it, not wrapped in a proxy.
        return InnerRef.GetInput(index);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsInputSet(int index)
    {
        VerifyNotDisposed();
        return InnerRef.IsInputSet(index);
    }

    /// <summary>
    /// invalidate defaults to true only for calls made through the proxy's own type. A call through
    /// IDeviceEffect uses whatever default that interface declares, because C# binds optional
    /// values to the static type at the call site.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetInput(int index, IDeviceImage input, bool invalidate = true)
    {
        VerifyNotDisposed();
        InnerRef.SetInput(index, input, invalidate);
    }

    public IDirect2DFactory Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Read again from InnerRef on each get and returned unwrapped.
            return InnerRef.Factory;
        }
    }

    /// <summary>
    /// Pointer-based form of Factory: ppFactory7 goes to InnerRef and its HRESULT comes back
    /// unchanged; the proxy neither reads the pointer nor checks the result.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
    {
        VerifyNotDisposed();
        return InnerRef.GetFactory(ppFactory7);
    }

    /// <summary>
    /// The property members from here down match IDeviceEffectPropertiesProxy one for one. They
    /// call through the IDeviceEffect-typed InnerRef, so IDeviceEffect itself has to expose them
    /// for this to compile.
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
        // As in the property proxy, the length of data is not checked here against the property's
        // size.
        InnerRef.GetValue(index, type, data);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetValueByName(string name, DeviceEffectPropertyType type, Span<byte> data)
    {
        VerifyNotDisposed();
        InnerRef.GetValueByName(name, type, data);
    }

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
        // The HRESULT from InnerRef is returned unchanged and is never turned into an exception
        // here.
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
        // Writes reach the wrapped effect at once; nothing is buffered on the proxy.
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
        return InnerRef.TryGetPropertyIndex(name, out index);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetPropertyName(int index, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out string? name)
    {
        VerifyNotDisposed();
        // NotNullWhen(true) lets nullable analysis treat name as non-null when this method returns
        // true.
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
        // subProperties comes back as InnerRef gives it, not wrapped, so calls on it do not pass
        // through this proxy's check.
        return InnerRef.TryGetSubProperties(index, out subProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryGetValueSize(int index, out int size)
    {
        VerifyNotDisposed();
        return InnerRef.TryGetValueSize(index, out size);
    }

    /// <summary>
    /// Obsolete with error set: source references fail to compile, though the member still checks
    /// and forwards.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
