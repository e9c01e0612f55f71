namespace PaintDotNet.Tools;

/// <summary>
/// The token of a drawing: besides ending (keeping the changes for the tool to commit later) or
/// cancelling it, its holder may commit it, which ends the drawing and puts the changes into the
/// history at once.
/// </summary>
internal abstract class TransactedToolDrawingToken<TChanges>
    : TransactedToolChangesToken<TChanges>
{
    public void Commit()
    {
        End();
        OnCommit();
    }

    protected abstract void OnCommit();
}
