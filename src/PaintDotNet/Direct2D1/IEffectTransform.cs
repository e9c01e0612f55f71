/*
 * Disposable pairing of a device effect with its transform node.
 */
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.ComponentModel;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1
{
    internal interface IEffectTransform
        : IObjectRef,
          IDisposable
    {
        IDeviceEffect Effect { get; }
        ITransformNode Transform { get; }
    }
}
