/*
 * Objects that belong to a device; GetDevice returns a reference to that device.
 */
using PaintDotNet.ComponentModel;
using System.ComponentModel;
using System.Threading;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiDeviceSubObjectProxy.cs.
public interface IDxgiDeviceSubObject
    : IDxgiObject, IInternalImpl
{
    IObjectRef GetDevice();
}
