using PaintDotNet.ComponentModel;
using System.ComponentModel;
using System;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Adds a colour-space overlay query on top of the version-3 members. Each inherited member is
/// forwarded through the interface version that declares it.
/// </summary>
public interface IDxgiOutput4
    : IDxgiOutput3, IDxgiOutput2, IDxgiOutput, IDxgiObject, IInternalImpl
{
    internal DxgiOverlayColorSpaceSupportFlags CheckOverlayColorSpaceSupport(DxgiFormat format, DxgiColorSpace colorSpace, IObjectRef concernedDevice);
}
