using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Tools.Controls;
using PaintDotNet.UI;
using PaintDotNet.UI.Input;
using PaintDotNet.UI.Media;
using System;
using PointerEventArgs = PaintDotNet.UI.Input.PointerEventArgs;

namespace PaintDotNet.Tools.Move;

/// <summary>
/// The move tools' UI: it holds the transform of what is moved, as the base bounds under the base
/// transform, the transform the finished edits add (DeltaTransform) and that of the edit in
/// progress (EditTransform). A drag on the canvas is an edit that translates by the pointer's
/// offset from where it was pressed: EditingBegin is raised first (a handler may cancel the edit),
/// EditChanged at each move, and at the release the edit is folded into the delta and
/// EditingFinished raised; a cancelled edit (ActiveEditToken.Cancel) drops the edit and raises
/// EditingCancelled.
/// </summary>
internal sealed class MoveToolUI
    : ToolUICanvas<MoveTool, MoveToolChanges>
{
    public static readonly RoutedEvent EditingBeginEvent =
        RoutedEvent.Register("EditingBegin", RoutingStrategy.Direct, typeof(EventHandler<TransformEditingBeginEventArgs>), typeof(MoveToolUI));

    public static readonly RoutedEvent EditingCancelledEvent =
        RoutedEvent.Register("EditingCancelled", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(MoveToolUI));

    public static readonly RoutedEvent EditChangedEvent =
        RoutedEvent.Register("EditChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(MoveToolUI));

    public static readonly RoutedEvent EditingFinishedEvent =
        RoutedEvent.Register("EditingFinished", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(MoveToolUI));

    private Point2Double editStartPoint;

    public MoveToolUI()
    {
        AddHandler(DragBeginEvent, new PointerEventHandler(OnDragBegin));
        AddHandler(DragMoveEvent, new PointerEventHandler(OnDragMove));
        AddHandler(DragEndEvent, new PointerEventHandler(OnDragEnd));
    }

    public event EventHandler<TransformEditingBeginEventArgs> EditingBegin
    {
        add => AddHandler(EditingBeginEvent, value);
        remove => RemoveHandler(EditingBeginEvent, value);
    }

    public event RoutedEventHandler EditingCancelled
    {
        add => AddHandler(EditingCancelledEvent, value);
        remove => RemoveHandler(EditingCancelledEvent, value);
    }

    public event RoutedEventHandler EditChanged
    {
        add => AddHandler(EditChangedEvent, value);
        remove => RemoveHandler(EditChangedEvent, value);
    }

    public event RoutedEventHandler EditingFinished
    {
        add => AddHandler(EditingFinishedEvent, value);
        remove => RemoveHandler(EditingFinishedEvent, value);
    }

    public RectDouble BaseBounds { get; set; }

    public Transform BaseTransform { get; set; } = Transform.Identity;

    public Transform DeltaTransform { get; set; } = Transform.Identity;

    public Transform EditTransform { get; private set; } = Transform.Identity;

    public Vector2Double RotationAnchorOffset { get; set; }

    public bool IsEditing => this.ActiveEditToken is not null;

    public EditToken? ActiveEditToken { get; private set; }

    /// <summary>
    /// The edit in progress: committing folds its transform into the delta, cancelling drops it.
    /// Either ends it; a second call does nothing.
    /// </summary>
    internal sealed class EditToken(MoveToolUI owner)
    {
        public void Commit()
        {
            if (owner.ActiveEditToken != this)
            {
                return;
            }

            owner.ActiveEditToken = null;
            owner.DeltaTransform = new MatrixTransform(owner.DeltaTransform.Value * owner.EditTransform.Value).EnsureFrozen();
            owner.EditTransform = Transform.Identity;
            owner.RaiseEvent(new RoutedEventArgs(EditingFinishedEvent, owner));
        }

        public void Cancel()
        {
            if (owner.ActiveEditToken != this)
            {
                return;
            }

            owner.ActiveEditToken = null;
            owner.EditTransform = Transform.Identity;
            owner.RaiseEvent(new RoutedEventArgs(EditingCancelledEvent, owner));
        }
    }

    private void OnDragBegin(object? sender, PointerEventArgs e)
    {
        if (this.IsEditing)
        {
            return;
        }

        TransformEditingAgent agent = new(typeof(MoveTool).AssemblyQualifiedName!, TransformEditingDevice.Mouse);
        TransformEditingBeginEventArgs beginArgs = new(EditingBeginEvent, this, agent, TransformEditingMode.Translate, null);
        RaiseEvent(beginArgs);

        if (beginArgs.Cancel)
        {
            return;
        }

        this.editStartPoint = e.GetPoint(this).Position;
        this.EditTransform = Transform.Identity;
        this.ActiveEditToken = new EditToken(this);
    }

    private void OnDragMove(object? sender, PointerEventArgs e)
    {
        if (!this.IsEditing)
        {
            return;
        }

        Point2Double point = e.GetPoint(this).Position;
        this.EditTransform = new MatrixTransform(Matrix3x2Double.Translation(point.X - this.editStartPoint.X, point.Y - this.editStartPoint.Y)).EnsureFrozen();
        RaiseEvent(new RoutedEventArgs(EditChangedEvent, this));
    }

    private void OnDragEnd(object? sender, PointerEventArgs e)
    {
        this.ActiveEditToken?.Commit();
    }
}
