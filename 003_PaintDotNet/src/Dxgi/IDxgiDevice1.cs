using System;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Wraps IDxgiDevice1. The members it inherits are reached by casting InnerRef to IDxgiDevice or
/// IDxgiObject.
/// </summary>
internal interface IDxgiDevice1
    : IDxgiDevice, IDxgiObject, IInternalImpl
{
}
