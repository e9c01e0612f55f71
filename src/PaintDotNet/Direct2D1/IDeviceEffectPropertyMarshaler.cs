/*
 * Declares how a custom effect's properties are read and written by index, either as object
 * references or as raw bytes described by a DeviceEffectPropertyType.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

internal interface IDeviceEffectPropertyMarshaler
{
    IObjectRef GetValueRef(IDeviceEffectImpl self, int index, DeviceEffectPropertyType type, Type interfaceType);
    /// <summary>
    /// This pointer overload follows the COM pattern: it returns an HRESULT and writes the
    /// reference for the requested IID to ppValueRef.
    /// </summary>
    unsafe HRESULT GetValueRef(IDeviceEffectImpl self, int index, DeviceEffectPropertyType type, Guid* iid, void** ppValueRef);
    void SetValueRef(IDeviceEffectImpl self, int index, DeviceEffectPropertyType type, IObjectRef valueRef);

    /// <summary>
    /// This follows the Try pattern, so a false result means no size is given for that index.
    /// </summary>
    bool TryGetValueSize(IDeviceEffectImpl self, int index, out int size);
    void GetValue(IDeviceEffectImpl self, int index, DeviceEffectPropertyType type, Span<byte> data, out int actualSize);
    void SetValue(IDeviceEffectImpl self, int index, DeviceEffectPropertyType type, ReadOnlySpan<byte> data);
}
