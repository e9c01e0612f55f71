/*
 * Sealed exception for DxgiError.ModeChangeInProgress. All constructors pass this one code to
 * DxgiException, with any combination of message and inner exception the caller supplies.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiModeChangeInProgressException
    : DxgiException
{
    public DxgiModeChangeInProgressException()
        : base(DxgiError.ModeChangeInProgress)
    {
    }

    public DxgiModeChangeInProgressException(string? message)
        : base(DxgiError.ModeChangeInProgress, message)
    {
    }

    public DxgiModeChangeInProgressException(Exception? innerException)
        : base(DxgiError.ModeChangeInProgress, innerException)
    {
    }

    public DxgiModeChangeInProgressException(string? message, Exception? innerException)
        : base(DxgiError.ModeChangeInProgress, message, innerException)
    {
    }
}
