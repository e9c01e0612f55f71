/*
 * Derived classes give the constructor a factory and an already created native effect. After that,
 * every public member goes through NativeEffect, which checks for disposal first and then forwards
 * the call unchanged. Both fields are cleared on disposal, so later use stops at that check
 * instead of reaching a released native object. As a proxy, the object unwraps to the native
 * effect.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// A managed effect object: it owns one reference to a native Direct2D effect and forwards the
/// effect, image and property members to it. It stands in the graph wherever an IDeviceEffect or
/// IDeviceImage is taken, and as a proxy its innermost reference is the native effect. The factory
/// that made it is kept, so that helper effects and transforms can be made from the same factory.
/// </summary>
public abstract class DeviceEffect
    : RefTrackedObject,
      IDeviceEffect,
      IObjectRefProxy
{
    /// <summary>
    /// Null only after disposal; the constructor refuses null for both.
    /// </summary>
    private IDeviceEffectFactory? effectFactory;
    private IDeviceEffect? effect;

    /// <summary>
    /// Private protected, so only derived types in this assembly can create one. It takes over the
    /// reference to effect, which Dispose releases.
    /// </summary>
    private protected DeviceEffect(IDeviceEffectFactory effectFactory, IDeviceEffect effect)
    {
        ArgumentNullException.ThrowIfNull(effectFactory);
        ArgumentNullException.ThrowIfNull(effect);
        this.effectFactory = effectFactory;
        this.effect = effect;
    }

    protected override void Dispose(bool disposing)
    {
        // Managed state is released only on the disposing path. The native effect is freed, but
        // the factory is only dropped, not disposed.
        if (disposing)
        {
            DisposableUtil.Free(ref this.effect);
            this.effectFactory = null;
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// The factory this effect was made with.
    /// </summary>
    public IDeviceEffectFactory EffectFactory
    {
        get
        {
            VerifyNotDisposed();
            // Relies on VerifyNotDisposed to stop calls after Dispose, the only place where the
            // field becomes null.
            return this.effectFactory!;
        }
    }

    /// <summary>
    /// The native effect this object forwards to.
    /// </summary>
    protected IDeviceEffect NativeEffect
    {
        get
        {
            VerifyNotDisposed();
            return this.effect!;
        }
    }

    /// <summary>
    /// Unwrapping the proxy yields the native effect, through the same disposal check.
    /// </summary>
    IObjectRef IObjectRefProxy.InnerRef => this.NativeEffect;

    ObjectRefProxyOptions IObjectRefProxy.ProxyOptions => ObjectRefProxyOptions.Default;

    public int InputCount
    {
        get => this.NativeEffect.InputCount;
        // Setting the count changes the native effect's input count directly.
        set => this.NativeEffect.InputCount = value;
    }

    public bool IsInputSet(int index) => this.NativeEffect.IsInputSet(index);

    public IDeviceImage GetInput(int index) => this.NativeEffect.GetInput(index);

    /// <summary>
    /// invalidate defaults to true and is passed on unchanged.
    /// </summary>
    public void SetInput(int index, IDeviceImage input, bool invalidate = true)
    {
        this.NativeEffect.SetInput(index, input, invalidate);
    }

    public IDirect2DFactory Factory => this.NativeEffect.Factory;

    public int PropertyCount => this.NativeEffect.PropertyCount;

    public void GetValue(int index, DeviceEffectPropertyType type, Span<byte> data)
    {
        this.NativeEffect.GetValue(index, type, data);
    }

    public void GetValueByName(string name, DeviceEffectPropertyType type, Span<byte> data)
    {
        this.NativeEffect.GetValueByName(name, type, data);
    }

    public IObjectRef GetValueRef(int index, DeviceEffectPropertyType type, Type interfaceType)
    {
        return this.NativeEffect.GetValueRef(index, type, interfaceType);
    }

    /// <summary>
    /// Pointer form for interop callers; the native effect's HRESULT is returned as is.
    /// </summary>
    public unsafe HRESULT GetValueRef(int index, DeviceEffectPropertyType type, Guid* iid, void** ppValueRef)
    {
        return this.NativeEffect.GetValueRef(index, type, iid, ppValueRef);
    }

    public IObjectRef GetValueRefByName(string name, DeviceEffectPropertyType type, Type interfaceType)
    {
        return this.NativeEffect.GetValueRefByName(name, type, interfaceType);
    }

    /// <summary>
    /// The raw bytes are forwarded as given; the caller chooses the type and the size.
    /// </summary>
    public void SetValue(int index, DeviceEffectPropertyType type, ReadOnlySpan<byte> data)
    {
        this.NativeEffect.SetValue(index, type, data);
    }

    public void SetValueByName(string name, DeviceEffectPropertyType type, ReadOnlySpan<byte> data)
    {
        this.NativeEffect.SetValueByName(name, type, data);
    }

    public void SetValueRef(int index, DeviceEffectPropertyType type, IObjectRef valueRef)
    {
        this.NativeEffect.SetValueRef(index, type, valueRef);
    }

    public void SetValueRefByName(string name, DeviceEffectPropertyType type, IObjectRef valueRef)
    {
        this.NativeEffect.SetValueRefByName(name, type, valueRef);
    }

    public bool TryGetPropertyIndex(string name, out int index)
    {
        return this.NativeEffect.TryGetPropertyIndex(name, out index);
    }

    public bool TryGetPropertyName(int index, [NotNullWhen(true)] out string? name)
    {
        return this.NativeEffect.TryGetPropertyName(index, out name);
    }

    public bool TryGetPropertyType(int index, out DeviceEffectPropertyType type)
    {
        return this.NativeEffect.TryGetPropertyType(index, out type);
    }

    public bool TryGetSubProperties(int index, [NotNullWhen(true)] out IDeviceEffectProperties? subProperties)
    {
        return this.NativeEffect.TryGetSubProperties(index, out subProperties);
    }

    public bool TryGetValueSize(int index, out int size)
    {
        return this.NativeEffect.TryGetValueSize(index, out size);
    }
}
