using PaintDotNet.ComponentModel;
using System.ComponentModel;
using System.Threading;
using System;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Wraps a device sub-object and forwards GetDevice and GetParent once the disposal check passes.
/// </summary>
public interface IDxgiDeviceSubObject
    : IDxgiObject, IInternalImpl
{
    IObjectRef GetDevice();
}
