/*
 * Adds a query of overlay support for a surface format as presented by the given device.
 */
using PaintDotNet.ComponentModel;
using System.ComponentModel;
using System;

namespace PaintDotNet.Dxgi;

public interface IDxgiOutput3
    : IDxgiOutput2, IDxgiOutput, IDxgiObject, IInternalImpl
{
    internal DxgiOverlaySupportFlags CheckOverlaySupport(DxgiFormat format, IObjectRef concernedDevice);
}
