/*
 * Adds desktop duplication of the output for a device, listing the surface formats the caller can
 * take in.
 */
using PaintDotNet.ComponentModel;
using System.ComponentModel;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiOutput5Proxy.cs.
public interface IDxgiOutput5
    : IDxgiOutput4, IDxgiOutput3, IDxgiOutput2, IDxgiOutput, IDxgiObject, IInternalImpl
{
    internal IDxgiOutputDuplication DuplicateOutput1(IObjectRef device, DxgiOutputDuplicationFlags flags, ReadOnlySpan<DxgiFormat> supportedFormats);
}
