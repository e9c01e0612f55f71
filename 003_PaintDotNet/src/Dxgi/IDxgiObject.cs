using PaintDotNet.ComponentModel;
using PointerToolkit.TerraFX.Interop.Windows;
using System.ComponentModel;
using System.Threading;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiObjectProxy.cs.
public interface IDxgiObject
    : IInternalImpl
{
    IObjectRef GetParent();
}
