/*
 * Draws freehand pencil strokes from pointer drags on the tool's canvas and hands the rendering,
 * redraw and commit work to a BitmapLayerTransactionHandler. Activation creates a drawing agent
 * and subscribes to its cancel and end requests. Presentation setup builds the UI and wires up the
 * drag handlers. A drag begin starts a transaction with one point, a move appends the intermediate
 * pointer positions, and a drag end commits. The tool also acts as the handler's host, supplying
 * the layer, selection, settings, blend mode, content source and invalidation bounds.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Collections;
using PaintDotNet.Controls;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Input;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using PaintDotNet.Tools.Controls;
using PaintDotNet.UI;
using PaintDotNet.UI.Input;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using PointerEventArgs = PaintDotNet.UI.Input.PointerEventArgs;

namespace PaintDotNet.Tools.Pencil;

internal sealed class PencilTool
    : PresentationBasedTool<PencilTool, PencilToolChanges>,
      IBitmapLayerTransactionHandlerHost<PencilTool, PencilToolChanges>
{
    /// <summary>
    /// Created in the constructor; tool lifecycle and change notifications are relayed to it.
    /// </summary>
    private BitmapLayerTransactionHandler<PencilTool, PencilToolChanges> txHandler;
    /// <summary>
    /// Exists only between OnActivated and OnDeactivated, which is why the pointer and request
    /// handlers dereference it with !.
    /// </summary>
    private TransactedToolDrawingAgent<PencilToolChanges>? pointerInputDrawingAgent;

    public PencilTool(DocumentWorkspace docWorkspace)
        : base(
            docWorkspace,
            "Icons.PencilToolIcon",
            PdnResources.GetString("PencilTool.Name"),
            PdnResources.GetString("PencilTool.HelpText"),
            'p',
            true,
            ToolBarConfigItems.BlendMode,
            false)
    {
        this.txHandler = new(this);
    }

    private PencilToolUI UI
    {
        get => (PencilToolUI)base.UI;
        set => base.UI = value;
    }

    /// <summary>
    /// The handler's own settings plus the two colors and the blend mode; the resulting
    /// DrawingSettingsValues are captured into the changes when a stroke begins.
    /// </summary>
    protected override IEnumerable<Setting> OnGetDrawingSettings()
    {
        return this.txHandler.RelayGetDrawingSettings()
            .Concat(
            [
                ToolSettings.PrimaryColor,
                ToolSettings.SecondaryColor,
                ToolSettings.BlendMode,
            ]);
    }

    ContentBlendMode IBitmapLayerTransactionHandlerHost<PencilTool, PencilToolChanges>.GetContentBlendMode(PencilToolChanges changes)
    {
        return changes.BlendMode;
    }

    /// <summary>
    /// One content source sized to the whole layer renders the stroke held in these changes.
    /// </summary>
    IEnumerable<IMaskedBitmapSource> IBitmapLayerTransactionHandlerHost<PencilTool, PencilToolChanges>.CreateContentSources(BitmapLayer layer, PencilToolChanges changes)
    {
        yield return new PencilToolContentSource(layer.Size, changes);
    }

    /// <summary>
    /// Only the newly added tail of the stroke needs redrawing. The segment starts at the last old
    /// point so that the join between the old end and the first new point is covered. For example,
    /// with 5 old points and 8 new ones, postfixStart is 4 and postfixLength is 4, spanning indices
    /// 4 to 7. This relies on the new points beginning with the old ones, which OnUIDragMove keeps,
    /// and on a stroke holding at least one point from drag begin. The bounds grow by one pixel on
    /// each side.
    /// </summary>
    RectInt32 IBitmapLayerTransactionHandlerHost<PencilTool, PencilToolChanges>.GetDifferentialMaxBounds(PencilToolChanges oldChanges, PencilToolChanges newChanges)
    {
        IReadOnlyList<Point2Double> oldPoints = oldChanges.Points;
        IReadOnlyList<Point2Double> newPoints = newChanges.Points;
        int postfixStart = oldPoints.Count - 1;
        int postfixLength = newPoints.Count - oldPoints.Count + 1;
        return RectInt32.Inflate(
            new ReadOnlyListSegment<Point2Double>(newPoints, postfixStart, postfixLength)
                .Bounds()
                .Int32Bound,
            1,
            1);
    }

    /// <summary>
    /// Every pencil stroke gets the tool name as its history entry, whatever the changes hold.
    /// </summary>
    protected override string OnGetHistoryMementoNameForChanges(PencilToolChanges oldChanges, PencilToolChanges newChanges)
    {
        return this.Name;
    }

    protected override void OnActivated()
    {
        this.pointerInputDrawingAgent = new("PencilTool.pointerInputDrawingAgent");
        this.pointerInputDrawingAgent.CancelRequested += this.OnPointerInputDrawingAgentCancelRequested;
        this.pointerInputDrawingAgent.EndRequested += this.OnPointerInputDrawingAgentEndRequested;

        this.txHandler.RelayActivated();

        base.OnActivated();
    }

    /// <summary>
    /// Acts only if no other handler claimed the request, then marks it handled so the transaction
    /// is cancelled once.
    /// </summary>
    private void OnPointerInputDrawingAgentCancelRequested(object? sender, HandledEventArgs e)
    {
        if (!e.Handled)
        {
            this.pointerInputDrawingAgent!.TransactionToken.Cancel();
            e.Handled = true;
        }
    }

    private void OnPointerInputDrawingAgentEndRequested(object? sender, HandledEventArgs e)
    {
        if (!e.Handled)
        {
            this.pointerInputDrawingAgent!.TransactionToken.End();
            e.Handled = true;
        }
    }

    protected override void OnPresentationSourceInitialized()
    {
        PencilToolUI ui = new()
        {
            Tool = this,
        };

        // Drag gestures on the canvas drive the whole begin, move and commit cycle.
        ui.AddHandler(ToolUICanvas.DragBeginEvent, new PointerEventHandler(this.OnUIDragBegin));
        ui.AddHandler(ToolUICanvas.DragMoveEvent, new PointerEventHandler(this.OnUIDragMove));
        ui.AddHandler(ToolUICanvas.DragEndEvent, new PointerEventHandler(this.OnUIDragEnd));

        this.UI = ui;

        base.OnPresentationSourceInitialized();
    }

    private void OnUIDragBegin(object? sender, PointerEventArgs e)
    {
        // Events that did not come from a UIElement are ignored.
        if (e.Source is not UIElement)
        {
            return;
        }

        Validate.IsTrue(this.UI is not null);
        Point2Double point = e.GetPoint(this.UI).Position;

        // A new stroke starts only when no transaction is in progress, so a second drag during a
        // stroke does not restart it. Holding the right button picks the secondary color, and any
        // other button picks the primary color.
        if (this.State == TransactedToolState.Idle && !this.pointerInputDrawingAgent!.IsActive)
        {
            WhichUserColor which = e.InputDevice.RightButton == PointerButtonState.Pressed
                ? WhichUserColor.Secondary
                : WhichUserColor.Primary;

            PencilToolChanges changes = new(this.DrawingSettingsValues, which, [point]);
            this.BeginDrawing(this.pointerInputDrawingAgent, changes);
        }
    }

    private void OnUIDragMove(object? sender, PointerEventArgs e)
    {
        if (e.Source is not UIElement)
        {
            return;
        }

        if (this.State != TransactedToolState.Drawing || !this.pointerInputDrawingAgent!.IsActive)
        {
            return;
        }

        Validate.IsTrue(this.UI is not null);

        // Several positions may arrive in one event; taking all of them keeps fast strokes
        // continuous instead of joining only the sampled endpoints.
        IReadOnlyList<Point2Double> newPoints = e
            .GetIntermediatePoints(this.UI)
            .SelectRO(pt => pt.Position);

        PencilToolChanges oldChanges = this.pointerInputDrawingAgent.TransactionToken.Changes;
        // Settings and color stay fixed for the stroke, and only the point list grows by
        // appending.
        PencilToolChanges newChanges = new(
            oldChanges.DrawingSettingsValues,
            oldChanges.WhichUserColor,
            Enumerable.Concat(oldChanges.Points, newPoints));

        this.pointerInputDrawingAgent.TransactionToken.Changes = newChanges;
    }

    private void OnUIDragEnd(object? sender, PointerEventArgs e)
    {
        if (e.Source is not UIElement)
        {
            return;
        }

        // Commits only an in-progress stroke started by this agent; a drag end with nothing active
        // does nothing.
        if (this.State == TransactedToolState.Drawing && this.pointerInputDrawingAgent!.IsActive)
        {
            this.pointerInputDrawingAgent.TransactionToken.Commit();
        }
    }

    protected override HistoryMemento? OnCommitChanges(PencilToolChanges changes)
    {
        // The tool name labels the history memento the handler builds from the final changes.
        return txHandler.RelayCommitChanges(changes, this.Name, this.Image);
    }

    protected override void OnChangesChanged(PencilToolChanges oldChanges, PencilToolChanges newChanges)
    {
        // The handler sees the change before the base class does.
        this.txHandler.RelayChangesChanged(oldChanges, newChanges);
        base.OnChangesChanged(oldChanges, newChanges);
    }

    protected override void OnDeactivating()
    {
        this.txHandler.RelayDeactivating();
        base.OnDeactivating();
    }

    protected override void OnDeactivated()
    {
        // The agent is dropped here, so a later activation always creates a new one.
        this.pointerInputDrawingAgent = null;
        this.txHandler.RelayDeactivated();
        base.OnDeactivated();
    }

    Selection IBitmapLayerTransactionHandlerHost<PencilTool, PencilToolChanges>.Selection => this.Selection;
    AppSettings.ToolsSection IBitmapLayerTransactionHandlerHost<PencilTool, PencilToolChanges>.ToolSettings => this.ToolSettings;
    Document IBitmapLayerTransactionHandlerHost<PencilTool, PencilToolChanges>.Document => this.Document;
    /// <summary>
    /// The cast assumes the active layer is a bitmap layer.
    /// </summary>
    BitmapLayer IBitmapLayerTransactionHandlerHost<PencilTool, PencilToolChanges>.ActiveLayer => (BitmapLayer)this.ActiveLayer;
    int IBitmapLayerTransactionHandlerHost<PencilTool, PencilToolChanges>.ActiveLayerIndex => this.ActiveLayerIndex;
    IHistoryWorkspace IBitmapLayerTransactionHandlerHost<PencilTool, PencilToolChanges>.HistoryWorkspace => this.DocumentWorkspace;

    /// <summary>
    /// This host supplies no content clip, so calling this throws NotSupportedException.
    /// </summary>
    void IBitmapLayerTransactionHandlerHost<PencilTool, PencilToolChanges>.GetContentClip(
        PencilToolChanges changes,
        out RectInt32 clipRect,
        out Result<IBitmapSource<ColorAlpha8>> lazyClipMaskSource)
    {
        throw new NotSupportedException();
    }
}
