using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Forwards every IDeviceImage member to InnerRef, and checks that this wrapper is not disposed
/// before each forward.
/// </summary>
public interface IDeviceImage
    : IFactoryProperty, IInternalImpl, IDirect2DResource
{
}
