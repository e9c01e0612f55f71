/*
 * Callback contract that receives RawChangeNotification values; managed code may implement it and
 * register it through IDevelopRaw.SetNotificationCallback.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

[NativeInterface<IWICDevelopRawNotificationCallback>]
[CustomImplementationAllowed]
public interface IDevelopRawNotificationCallback
    : IObjectRef,
      IDisposable,
      IIsDisposed
{
    void Notify(RawChangeNotification notification);
}
