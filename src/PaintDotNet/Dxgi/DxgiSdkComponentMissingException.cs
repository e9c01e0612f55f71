/*
 * Every constructor fixes the error to DxgiError.SdkComponentMissing; the overloads differ only in
 * the optional message and inner exception handed to DxgiException, either of which may be null.
 */
using System;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiSdkComponentMissingException
    : DxgiException
{
    public DxgiSdkComponentMissingException()
        : base(DxgiError.SdkComponentMissing)
    {
    }

    public DxgiSdkComponentMissingException(string? message)
        : base(DxgiError.SdkComponentMissing, message)
    {
    }

    public DxgiSdkComponentMissingException(Exception? innerException)
        : base(DxgiError.SdkComponentMissing, innerException)
    {
    }

    public DxgiSdkComponentMissingException(string? message, Exception? innerException)
        : base(DxgiError.SdkComponentMissing, message, innerException)
    {
    }
}
