/*
 * Holds the data for a routed event that begins transform editing: the editing agent, the editing
 * mode and an optional trigger handle. The constructor sets each value once, and they are
 * read-only afterward.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.UI;

namespace PaintDotNet.Tools.Controls;

/// <summary>
/// Event data for <see cref="TransformControl.EditingBeginEvent"/> and <see cref="TransformControl.EditingBeganEvent"/>.
/// </summary>
internal sealed class TransformEditingBeginEventArgs : CancelRoutedEventArgs
{
    public TransformEditingAgent EditingAgent => this.editingAgent;
    private readonly TransformEditingAgent editingAgent;

    public TransformEditingMode EditingMode => this.editingMode;
    private readonly TransformEditingMode editingMode;

    /// <summary>
    /// Nullable, and the constructor stores whatever it is given, including null, without checking
    /// it.
    /// </summary>
    public TransformHandleType? TriggerHandle => this.triggerHandle;
    private readonly TransformHandleType? triggerHandle;

    public TransformEditingBeginEventArgs(
        RoutedEvent routedEvent,
        System.Windows.DependencyObject source,
        TransformEditingAgent editingAgent,
        TransformEditingMode editingMode,
        TransformHandleType? triggerHandle)
        : base(routedEvent, source)
    {
        // Only the agent is validated as non-null; the mode and handle are stored as given.
        this.editingAgent = Validate.IsNotNull(editingAgent, nameof(editingAgent));
        this.editingMode = editingMode;
        this.triggerHandle = triggerHandle;
    }
}
