namespace PaintDotNet.ComponentModel;

/// <summary>
/// One state of a <see cref="StateMachine"/>. On entering it may move on at once (its work done);
/// otherwise it waits for an input, which leads it to the next state or leaves it where it is. A
/// final state takes no more inputs.
/// </summary>
internal abstract class State
{
    protected State(bool isFinalState)
    {
        this.IsFinalState = isFinalState;
    }

    public bool IsFinalState { get; }

    /// <summary>
    /// The machine that entered this state; set just before <see cref="OnEnteredState"/>.
    /// </summary>
    public StateMachine? StateMachine { get; internal set; }

    /// <summary>
    /// Runs when the machine enters this state; the state it returns is entered next at once, null
    /// waits here for an input.
    /// </summary>
    protected internal virtual State? OnEnteredState()
    {
        return null;
    }

    /// <summary>
    /// The state the input leads to, or null to stay in this one.
    /// </summary>
    protected internal abstract State? ProcessInput(object input);
}
