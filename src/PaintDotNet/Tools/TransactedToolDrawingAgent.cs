namespace PaintDotNet.Tools;

/// <summary>
/// The agent of a drawing (see TransactedToolAgent); its token may also commit the drawing.
/// </summary>
internal sealed class TransactedToolDrawingAgent<TChanges>
    : TransactedToolAgent<TransactedToolDrawingToken<TChanges>>
{
    public TransactedToolDrawingAgent(string name)
        : base(name)
    {
    }
}
