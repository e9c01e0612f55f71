using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// A set of effect properties (Direct2D's ID2D1Properties): each property has an index, a name, a
/// type and a value, read and written as raw bytes or, for interface-valued properties, as object
/// references. A property may carry a nested set of sub-properties (display name, min, max...).
/// </summary>
[NativeInterface<ID2D1Properties>]
public unsafe interface IDeviceEffectProperties
    : IObjectRef,
      IInternalImpl
{
    int PropertyCount { get; }

    bool TryGetPropertyName(int index, [NotNullWhen(true)] out string? name);

    bool TryGetPropertyIndex(string name, out int index);

    bool TryGetPropertyType(int index, out DeviceEffectPropertyType type);

    bool TryGetValueSize(int index, out int size);

    bool TryGetSubProperties(int index, [NotNullWhen(true)] out IDeviceEffectProperties? subProperties);

    void GetValue(int index, DeviceEffectPropertyType type, Span<byte> data);

    void GetValueByName(string name, DeviceEffectPropertyType type, Span<byte> data);

    IObjectRef GetValueRef(int index, DeviceEffectPropertyType type, Type interfaceType);

    /// <summary>
    /// Returns the failure as an HRESULT instead of throwing; on success *ppValueRef holds an
    /// added reference to the value's interface iid.
    /// </summary>
    HRESULT GetValueRef(int index, DeviceEffectPropertyType type, Guid* iid, void** ppValueRef);

    IObjectRef GetValueRefByName(string name, DeviceEffectPropertyType type, Type interfaceType);

    void SetValue(int index, DeviceEffectPropertyType type, ReadOnlySpan<byte> data);

    void SetValueByName(string name, DeviceEffectPropertyType type, ReadOnlySpan<byte> data);

    void SetValueRef(int index, DeviceEffectPropertyType type, IObjectRef valueRef);

    void SetValueRefByName(string name, DeviceEffectPropertyType type, IObjectRef valueRef);
}
