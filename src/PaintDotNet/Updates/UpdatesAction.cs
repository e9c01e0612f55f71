namespace PaintDotNet.Updates;

/// <summary>
/// The inputs of the <see cref="UpdatesStateMachine"/>: go on with the check, or stop it.
/// </summary>
internal enum UpdatesAction
{
    Continue,
    Cancel
}
