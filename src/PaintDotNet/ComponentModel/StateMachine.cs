using System;
using System.Collections.Generic;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// Runs states one after another: <see cref="Start"/> enters the initial state, each input given to
/// <see cref="ProcessInput"/> goes to the current state, and the state it names is entered next.
/// Only the inputs named at construction are accepted.
/// </summary>
internal abstract class StateMachine
{
    private readonly State initialState;
    private readonly HashSet<object> inputAlphabet;
    private State? currentState;

    protected StateMachine(State initialState, params object[] inputAlphabet)
    {
        ArgumentNullException.ThrowIfNull(initialState);
        ArgumentNullException.ThrowIfNull(inputAlphabet);
        this.initialState = initialState;
        this.inputAlphabet = new HashSet<object>(inputAlphabet);
    }

    /// <summary>
    /// Null until <see cref="Start"/>.
    /// </summary>
    public State? CurrentState => this.currentState;

    public bool IsStarted => this.currentState is not null;

    public bool IsFinished => this.currentState?.IsFinalState ?? false;

    /// <summary>
    /// Raised each time a state is entered, after it is current and before its own work runs.
    /// </summary>
    public event EventHandler? StateChanged;

    public void Start()
    {
        if (this.IsStarted)
        {
            throw new InvalidOperationException("The state machine has already started");
        }

        EnterState(this.initialState);
    }

    public void ProcessInput(object input)
    {
        ArgumentNullException.ThrowIfNull(input);

        if (!this.inputAlphabet.Contains(input))
        {
            throw new ArgumentException($"'{input}' is not an input of this state machine", nameof(input));
        }

        if (this.currentState is null)
        {
            throw new InvalidOperationException("The state machine has not started");
        }

        if (this.currentState.IsFinalState)
        {
            throw new InvalidOperationException("The state machine has finished");
        }

        State? nextState = this.currentState.ProcessInput(input);

        if (nextState is not null)
        {
            EnterState(nextState);
        }
    }

    private void EnterState(State state)
    {
        State? nextState = state;

        while (nextState is not null)
        {
            this.currentState = nextState;
            nextState.StateMachine = this;
            this.StateChanged?.Invoke(this, EventArgs.Empty);
            nextState = nextState.IsFinalState ? null : nextState.OnEnteredState();
        }
    }
}
