namespace PaintDotNet.Tools;

/// <summary>
/// The agent of an editing of kept changes (see TransactedToolAgent).
/// </summary>
internal sealed class TransactedToolEditingAgent<TChanges>
    : TransactedToolAgent<TransactedToolEditingToken<TChanges>>
{
    public TransactedToolEditingAgent(string name)
        : base(name)
    {
    }
}
