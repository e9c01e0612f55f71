/*
 * Exception for DxgiError.MoreData. Each constructor forwards that code to DxgiException, plus an
 * optional message and an optional inner exception.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiMoreDataException
    : DxgiException
{
    public DxgiMoreDataException()
        : base(DxgiError.MoreData)
    {
    }

    public DxgiMoreDataException(string? message)
        : base(DxgiError.MoreData, message)
    {
    }

    public DxgiMoreDataException(Exception? innerException)
        : base(DxgiError.MoreData, innerException)
    {
    }

    public DxgiMoreDataException(string? message, Exception? innerException)
        : base(DxgiError.MoreData, message, innerException)
    {
    }
}
