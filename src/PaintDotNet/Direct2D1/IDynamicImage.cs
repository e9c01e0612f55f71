/*
 * Describes an image whose inputs and named properties are set at run time. Inputs are set by
 * index, with counts bounded by MinInputCount and MaxInputCount. Properties are set by name, as
 * raw bytes or boxed objects. Each input and property has metadata.
 */
using PaintDotNet.ComponentModel;
using System.Collections.Generic;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

// Members as forwarded by IDynamicImageProxy.cs.
public interface IDynamicImage
    : IDeviceImage
{
    int InputCount { get; set; }

    int MaxInputCount { get; }

    int MinInputCount { get; }

    BufferPrecision Precision { get; set; }

    IDeviceImage GetInput(int index);

    IDynamicImageInputInfo GetInputInfo(int index);

    IDynamicImagePropertyInfo GetPropertyInfo(string propertyName);

    IReadOnlyList<IDynamicImagePropertyInfo> GetPropertyInfos();

    /// <summary>
    /// Size value from GetValueSize for the same property name.
    /// </summary>
    void GetValue(string propertyName, Span<byte> value);

    object GetValueObject(string propertyName);

    int GetValueSize(string propertyName);

    void SetInput(int index, IDeviceImage image);

    void SetValue(string propertyName, ReadOnlySpan<byte> value);

    void SetValueObject(string propertyName, object value);
}
