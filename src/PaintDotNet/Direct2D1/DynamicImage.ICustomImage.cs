/*
 * Declares a disposable image object that can hand out a reference to an inner device image.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    internal interface ICustomImage
        : IObjectRef,
          IDisposable
    {
        IDeviceImage CreateInnerImageRef();
    }
}
