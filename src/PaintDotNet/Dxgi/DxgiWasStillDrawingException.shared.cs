/*
 * Exception bound to DxgiError.WasStillDrawing. Each of its four constructors supplies that fixed
 * code to DxgiException and passes along an optional message, an optional inner exception, or
 * both.
 */
using System;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiWasStillDrawingException
    : DxgiException
{
    public DxgiWasStillDrawingException()
        : base(DxgiError.WasStillDrawing)
    {
    }

    public DxgiWasStillDrawingException(string? message)
        : base(DxgiError.WasStillDrawing, message)
    {
    }

    public DxgiWasStillDrawingException(Exception? innerException)
        : base(DxgiError.WasStillDrawing, innerException)
    {
    }

    public DxgiWasStillDrawingException(string? message, Exception? innerException)
        : base(DxgiError.WasStillDrawing, message, innerException)
    {
    }
}
