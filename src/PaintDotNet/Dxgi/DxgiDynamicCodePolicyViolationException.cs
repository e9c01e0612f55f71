/*
 * Exception carrying the DxgiError.DynamicCodePolicyViolation code: every constructor hands that
 * code to DxgiException to become the HResult, together with whatever message and inner exception
 * the caller supplies.
 */
using System;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiDynamicCodePolicyViolationException
    : DxgiException
{
    public DxgiDynamicCodePolicyViolationException()
        : base(DxgiError.DynamicCodePolicyViolation)
    {
    }

    public DxgiDynamicCodePolicyViolationException(string? message)
        : base(DxgiError.DynamicCodePolicyViolation, message)
    {
    }

    public DxgiDynamicCodePolicyViolationException(Exception innerException)
        : base(DxgiError.DynamicCodePolicyViolation, innerException)
    {
    }

    public DxgiDynamicCodePolicyViolationException(string? message, Exception innerException)
        : base(DxgiError.DynamicCodePolicyViolation, message, innerException)
    {
    }
}
