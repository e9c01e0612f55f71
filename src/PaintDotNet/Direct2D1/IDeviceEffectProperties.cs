using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1Properties"/>: the indexed, named and typed
/// properties of an effect (or of one property's sub-properties). Values travel as raw bytes in
/// the layout of their type; object values travel as references.
/// </summary>
[NativeInterface<ID2D1Properties>]
public interface IDeviceEffectProperties
    : IObjectRef,
      IInternalImpl
{
    int PropertyCount { get; }

    void GetValue(int index, DeviceEffectPropertyType type, Span<byte> data);

    void GetValueByName(string name, DeviceEffectPropertyType type, Span<byte> data);

    IObjectRef GetValueRef(int index, DeviceEffectPropertyType type, Type interfaceType);

    unsafe HRESULT GetValueRef(int index, DeviceEffectPropertyType type, Guid* iid, void** ppValueRef);

    IObjectRef GetValueRefByName(string name, DeviceEffectPropertyType type, Type interfaceType);

    void SetValue(int index, DeviceEffectPropertyType type, ReadOnlySpan<byte> data);

    void SetValueByName(string name, DeviceEffectPropertyType type, ReadOnlySpan<byte> data);

    void SetValueRef(int index, DeviceEffectPropertyType type, IObjectRef valueRef);

    void SetValueRefByName(string name, DeviceEffectPropertyType type, IObjectRef valueRef);

    bool TryGetPropertyIndex(string name, out int index);

    bool TryGetPropertyName(int index, [NotNullWhen(true)] out string? name);

    bool TryGetPropertyType(int index, out DeviceEffectPropertyType type);

    bool TryGetSubProperties(int index, [NotNullWhen(true)] out IDeviceEffectProperties? subProperties);

    bool TryGetValueSize(int index, out int size);
}
