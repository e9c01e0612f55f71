using System;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Wraps IDxgiDevice4. No member calls InnerRef without a cast; every one is cast to the base
/// interface that declares it.
/// </summary>
internal interface IDxgiDevice4
    : IDxgiDevice3, IDxgiDevice, IDxgiObject, IInternalImpl
{
}
