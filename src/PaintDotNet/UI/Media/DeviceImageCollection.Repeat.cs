/*
 * A typed dependency collection of device images whose constructors pass straight through to the
 * base collection.
 */
using PaintDotNet.ObjectModel;
using System;
using System.Collections.Generic;

namespace PaintDotNet.UI.Media;

internal sealed class DeviceImageCollection
    : DependencyCollection<DeviceImage>
{
    public DeviceImageCollection()
    {
    }

    public DeviceImageCollection(IEnumerable<DeviceImage> collection)
        : base(collection)
    {
    }

    public DeviceImageCollection(params ReadOnlySpan<DeviceImage> collection)
        : base(collection)
    {
    }

    public DeviceImageCollection(int capacity)
        : base(capacity)
    {
    }

    /// <summary>
    /// Supplies a fresh empty instance of this exact type rather than of the base collection type.
    /// </summary>
    protected override Freezable CreateInstanceCore()
    {
        return new DeviceImageCollection();
    }
}
