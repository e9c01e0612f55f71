/*
 * Extends IDeviceImage with read-only access to an image's alpha mode and color context.
 */
using PaintDotNet.ComponentModel;
using System;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

// Members as forwarded by Direct2D1ObjectRefProxyFactories.cs.
public interface IBitmapImage
    : IDeviceImage
{
    AlphaMode AlphaMode { get; }

    IDeviceColorContext ColorContext { get; }
}
