/*
 * Exception tied to DxgiError.RestrictToOutputStale by each constructor; the overloads only choose
 * whether a message, an inner exception or both go to DxgiException, and null is accepted for
 * either.
 */
using System;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiRestrictToOutputStaleException
    : DxgiException
{
    public DxgiRestrictToOutputStaleException()
        : base(DxgiError.RestrictToOutputStale)
    {
    }

    public DxgiRestrictToOutputStaleException(string? message)
        : base(DxgiError.RestrictToOutputStale, message)
    {
    }

    public DxgiRestrictToOutputStaleException(Exception? innerException)
        : base(DxgiError.RestrictToOutputStale, innerException)
    {
    }

    public DxgiRestrictToOutputStaleException(string? message, Exception? innerException)
        : base(DxgiError.RestrictToOutputStale, message, innerException)
    {
    }
}
