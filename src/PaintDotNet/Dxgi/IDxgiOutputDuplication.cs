using System.ComponentModel;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiOutputDuplicationProxy.cs.
public interface IDxgiOutputDuplication
    : IDxgiObject, IInternalImpl
{
    internal DxgiOutputDuplicationDescription Description { get; }
}
