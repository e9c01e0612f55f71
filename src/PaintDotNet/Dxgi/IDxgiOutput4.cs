/*
 * Adds an overlay support query that also checks a colour space, for the given format and device.
 */
using PaintDotNet.ComponentModel;
using System.ComponentModel;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiOutput4Proxy.cs.
public interface IDxgiOutput4
    : IDxgiOutput3, IDxgiOutput2, IDxgiOutput, IDxgiObject, IInternalImpl
{
    internal DxgiOverlayColorSpaceSupportFlags CheckOverlayColorSpaceSupport(DxgiFormat format, DxgiColorSpace colorSpace, IObjectRef concernedDevice);
}
