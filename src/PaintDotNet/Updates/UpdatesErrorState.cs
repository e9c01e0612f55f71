using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Updates;

/// <summary>
/// The manifest could not be read or parsed; the exception says why.
/// </summary>
internal sealed class UpdatesErrorState
    : State
{
    public UpdatesErrorState(Exception exception)
        : base(true)
    {
        this.Exception = exception;
    }

    public Exception Exception { get; }

    protected internal override State? ProcessInput(object input)
    {
        return null;
    }
}
