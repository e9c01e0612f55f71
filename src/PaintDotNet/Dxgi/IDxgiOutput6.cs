/*
 * Adds the extended colour description and the hardware composition support flags.
 */
using System.ComponentModel;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiOutput6Proxy.cs.
public interface IDxgiOutput6
    : IDxgiOutput5, IDxgiOutput4, IDxgiOutput3, IDxgiOutput2, IDxgiOutput, IDxgiObject, IInternalImpl
{
    /// <summary>
    /// Same name as the base Description, but of the extended type.
    /// </summary>
    internal DxgiOutputDescription1 Description { get; }

    internal DxgiHardwareCompositionSupportFlags HardwareCompositionSupport { get; }
}
