using PaintDotNet.ComponentModel;

namespace PaintDotNet.Updates;

/// <summary>
/// The first state of the <see cref="UpdatesStateMachine"/>: it waits for the go-ahead, Continue
/// to check for a newer release, Cancel to stop.
/// </summary>
internal sealed class StartupState
    : State
{
    public StartupState()
        : base(false)
    {
    }

    protected internal override State? ProcessInput(object input)
    {
        return (UpdatesAction)input switch
        {
            UpdatesAction.Continue => new CheckingState(),
            _ => new DoneState()
        };
    }
}
