using PaintDotNet.ComponentModel;

namespace PaintDotNet.Updates;

/// <summary>
/// The check found no newer release of the chosen milestone.
/// </summary>
internal sealed class UpToDateState
    : State
{
    public UpToDateState()
        : base(true)
    {
    }

    protected internal override State? ProcessInput(object input)
    {
        return null;
    }
}
