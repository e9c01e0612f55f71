/*
 * Declares the surface that a colour management effect exposes as a device image: its input count
 * and inputs, and its properties. Properties can be read or written by index or by name, either as
 * raw bytes tagged with a DeviceEffectPropertyType or as object references. The Try methods report
 * failure through their bool result, and on success give the index, name, type, sub-properties or
 * byte size of a property.
 */
using PaintDotNet.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Effects;

// Members as forwarded by ColorManagementEffect.cs.
public interface IColorManagementEffect
    : IDeviceImage
{
    internal ColorManagementEffect.Props Properties { get; }

    int InputCount { get; set; }

    IDeviceImage GetInput(int index);

    bool IsInputSet(int index);

    /// <summary>
    /// When invalidate is omitted it is true.
    /// </summary>
    void SetInput(int index, IDeviceImage input, bool invalidate = true);

    int PropertyCount { get; }

    void GetValue(int index, DeviceEffectPropertyType type, Span<byte> data);

    void GetValueByName(string name, DeviceEffectPropertyType type, Span<byte> data);

    IObjectRef GetValueRef(int index, DeviceEffectPropertyType type, Type interfaceType);

    /// <summary>
    /// This overload returns an HRESULT and writes through raw pointers, unlike the overloads that
    /// return an IObjectRef.
    /// </summary>
    unsafe HRESULT GetValueRef(int index, DeviceEffectPropertyType type, Guid* iid, void** ppValueRef);

    IObjectRef GetValueRefByName(string name, DeviceEffectPropertyType type, Type interfaceType);

    void SetValue(int index, DeviceEffectPropertyType type, ReadOnlySpan<byte> data);

    void SetValueByName(string name, DeviceEffectPropertyType type, ReadOnlySpan<byte> data);

    void SetValueRef(int index, DeviceEffectPropertyType type, IObjectRef valueRef);

    void SetValueRefByName(string name, DeviceEffectPropertyType type, IObjectRef valueRef);

    bool TryGetPropertyIndex(string name, out int index);

    bool TryGetPropertyName(int index, [NotNullWhen(true)] out string name);

    bool TryGetPropertyType(int index, out DeviceEffectPropertyType type);

    bool TryGetSubProperties(int index, [NotNullWhen(true)] out IDeviceEffectProperties? subProperties);

    bool TryGetValueSize(int index, out int size);
}
