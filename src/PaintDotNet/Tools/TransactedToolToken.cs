namespace PaintDotNet.Tools;

/// <summary>
/// What a transacted tool hands to whatever drives one of its transactions (an agent following the
/// pointer, or the tool's UI): the holder answers it once, with <see cref="End"/> to keep what the
/// transaction did or <see cref="Cancel"/> to throw it away, and the tool learns the answer through
/// <see cref="OnEnd"/> or <see cref="OnCancel"/>. A token disposed without an answer cancels.
/// </summary>
internal abstract class TransactedToolToken
    : Disposable
{
    private bool hasResponded;
    private bool isResponding;

    protected TransactedToolToken()
    {
    }

    /// <summary>
    /// Whether the token has been answered (ended, cancelled, or disposed without an answer).
    /// </summary>
    public bool HasResponded => this.hasResponded;

    /// <summary>
    /// Whether the answer is being given: the tool is ending or cancelling the transaction (its
    /// handlers, which may set the changes one last time, must not answer again).
    /// </summary>
    public bool IsResponding => this.isResponding;

    public void End()
    {
        Respond();

        try
        {
            this.isResponding = true;
            OnEnd();
        }
        finally
        {
            this.isResponding = false;
        }
    }

    public void Cancel()
    {
        Respond();

        try
        {
            this.isResponding = true;
            OnCancel();
        }
        finally
        {
            this.isResponding = false;
        }
    }

    protected abstract void OnEnd();

    protected abstract void OnCancel();

    private void Respond()
    {
        VerifyNotDisposed();

        if (this.hasResponded)
        {
            throw new InvalidOperationException("This token has already been answered");
        }

        this.hasResponded = true;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && !this.hasResponded)
        {
            this.hasResponded = true;
            OnCancel();
        }

        base.Dispose(disposing);
    }
}
