using System;
using System.ComponentModel;

namespace PaintDotNet.Tools;

/// <summary>
/// What drives a transaction of a transacted tool (a drawing or an editing, from the pointer, say):
/// the tool hands it the transaction's token when the transaction begins, and it holds it until
/// the token is answered. A request to end or cancel goes first to the EndRequested/CancelRequested
/// listeners; when none handles it, the agent answers the token itself.
/// </summary>
internal abstract class TransactedToolAgent<TToken>
    where TToken : TransactedToolToken
{
    private TToken? transactionToken;

    protected TransactedToolAgent(string name)
    {
        ArgumentNullException.ThrowIfNull(name);
        this.Name = name;
    }

    public string Name { get; }

    /// <summary>
    /// Whether the agent holds a token that is not answered yet.
    /// </summary>
    public bool IsActive => this.transactionToken.IsActive();

    public TToken TransactionToken =>
        this.transactionToken ?? throw new InvalidOperationException($"{this.Name} has no transaction");

    public event EventHandler<HandledEventArgs>? CancelRequested;

    public event EventHandler<HandledEventArgs>? EndRequested;

    internal void Begin(TToken token)
    {
        ArgumentNullException.ThrowIfNull(token);

        if (this.IsActive)
        {
            throw new InvalidOperationException($"{this.Name} already has a transaction");
        }

        this.transactionToken = token;
    }

    public void RequestCancel()
    {
        if (!this.IsActive)
        {
            return;
        }

        HandledEventArgs e = new HandledEventArgs(false);
        this.CancelRequested?.Invoke(this, e);

        if (!e.Handled && this.IsActive)
        {
            this.transactionToken!.Cancel();
        }
    }

    public void RequestEnd()
    {
        if (!this.IsActive)
        {
            return;
        }

        HandledEventArgs e = new HandledEventArgs(false);
        this.EndRequested?.Invoke(this, e);

        if (!e.Handled && this.IsActive)
        {
            this.transactionToken!.End();
        }
    }
}
