using System;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Wraps IDxgiDevice2. Each inherited member is forwarded through a cast to the interface that
/// declares it.
/// </summary>
internal interface IDxgiDevice2
    : IDxgiDevice, IDxgiObject, IInternalImpl, IDxgiDevice1
{
}
