using PaintDotNet.ComponentModel;

namespace PaintDotNet.Updates;

/// <summary>
/// The check was cancelled.
/// </summary>
internal sealed class DoneState
    : State
{
    public DoneState()
        : base(true)
    {
    }

    protected internal override State? ProcessInput(object input)
    {
        return null;
    }
}
