using PaintDotNet.Brushes;
using PaintDotNet.Controls;
using PaintDotNet.Collections;
using PaintDotNet.Functional;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Input;
using PaintDotNet.Rendering;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using PaintDotNet.Tools.Controls;
using PaintDotNet.UI;
using PaintDotNet.UI.Input;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PointerEventArgs = PaintDotNet.UI.Input.PointerEventArgs;

namespace PaintDotNet.Tools.BrushBase;

/// <summary>
/// A tool that paints brush strokes on the active layer: a drag is one stroke (the right button
/// takes the secondary colour), its points carry the pen's pressure and the width of a screen pixel
/// at the zoom it was drawn at, each move extends the stroke's changes, and the release commits it
/// as one history step through the bitmap-layer transaction handler. Each tool says what the
/// stroke's coverage lays down (its content sources and blend mode) and which brush setting it uses.
/// </summary>
internal abstract class BrushToolBase<TTool, TChanges, TUI>
    : PresentationBasedTool<TTool, TChanges>,
      IBitmapLayerTransactionHandlerHost<TTool, TChanges>
    where TTool : BrushToolBase<TTool, TChanges, TUI>
    where TChanges : BrushToolChangesBase<TChanges, TTool>
    where TUI : BrushToolUIBase<TUI, TTool, TChanges>, new()
{
    private readonly BitmapLayerTransactionHandler<TTool, TChanges> txHandler;
    private TransactedToolDrawingAgent<TChanges>? pointerInputDrawingAgent;

    protected BrushToolBase(
        DocumentWorkspace docWorkspace,
        string toolBarImageResName,
        string name,
        string helpText,
        char hotKey,
        bool skipIfActiveOnHotKey,
        ToolBarConfigItems toolBarConfigItems)
        : base(docWorkspace, toolBarImageResName, name, helpText, hotKey, skipIfActiveOnHotKey, toolBarConfigItems, true)
    {
        this.txHandler = new BitmapLayerTransactionHandler<TTool, TChanges>(this);
    }

    /// <summary>
    /// The brush setting the tool's strokes take their brush from.
    /// </summary>
    protected BrushInfoSetting BrushInfoSetting => this.ToolSettings.Brush.Type;

    /// <summary>
    /// The width of one screen pixel in canvas pixels, at the workspace's zoom.
    /// </summary>
    protected double CurrentHairWidth => 1.0 / this.DocumentWorkspace.ScaleFactor;

    protected abstract TChanges CreateChanges(
        IEnumerable<KeyValuePair<string, object?>> drawingSettingsValues,
        WhichUserColor whichUserColor,
        IEnumerable<BrushInputPoint> inputPoints,
        double currentHairWidth);

    protected abstract TChanges CreateChanges(TChanges oldChanges, IEnumerable<BrushInputPoint> newInputPoints, double currentHairWidth);

    protected abstract IEnumerable<IMaskedBitmapSource> OnCreateContentSources(BitmapLayer layer, TChanges changes);

    protected abstract ContentBlendMode OnGetContentBlendMode(TChanges changes);

    /// <summary>
    /// The handler's settings, then the brush's (which brush, its size, hardness, spacing, fill and
    /// antialiasing) and the colours; a tool adds its own after these.
    /// </summary>
    protected override IEnumerable<Setting> OnGetDrawingSettings()
    {
        return this.txHandler.RelayGetDrawingSettings()
            .Concat(
            [
                this.BrushInfoSetting,
                ToolSettings.Brush.Size,
                ToolSettings.Brush.Hardness,
                ToolSettings.Brush.Spacing,
                ToolSettings.Brush.FillType,
                ToolSettings.Brush.FillHatchStyle,
                ToolSettings.Antialiasing,
                ToolSettings.PrimaryColor,
                ToolSettings.SecondaryColor,
            ]);
    }

    ContentBlendMode IBitmapLayerTransactionHandlerHost<TTool, TChanges>.GetContentBlendMode(TChanges changes)
    {
        return OnGetContentBlendMode(changes);
    }

    IEnumerable<IMaskedBitmapSource> IBitmapLayerTransactionHandlerHost<TTool, TChanges>.CreateContentSources(BitmapLayer layer, TChanges changes)
    {
        return OnCreateContentSources(layer, changes);
    }

    RectInt32 IBitmapLayerTransactionHandlerHost<TTool, TChanges>.GetDifferentialMaxBounds(TChanges? oldChanges, TChanges newChanges)
    {
        return newChanges.GetDifferentialRenderBounds(oldChanges);
    }

    protected override string OnGetHistoryMementoNameForChanges(TChanges oldChanges, TChanges newChanges)
    {
        return this.Name;
    }

    protected override void OnActivated()
    {
        this.pointerInputDrawingAgent = new($"{GetType().Name}.pointerInputDrawingAgent");
        this.pointerInputDrawingAgent.CancelRequested += OnPointerInputDrawingAgentCancelRequested;
        this.pointerInputDrawingAgent.EndRequested += OnPointerInputDrawingAgentEndRequested;

        this.txHandler.RelayActivated();

        base.OnActivated();
    }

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
        ToolUICanvas ui = new TUI().Element;
        ui.Tool = this;

        ui.AddHandler(ToolUICanvas.DragBeginEvent, new PointerEventHandler(OnUIDragBegin));
        ui.AddHandler(ToolUICanvas.DragMoveEvent, new PointerEventHandler(OnUIDragMove));
        ui.AddHandler(ToolUICanvas.DragEndEvent, new PointerEventHandler(OnUIDragEnd));

        this.UI = ui;

        base.OnPresentationSourceInitialized();
    }

    /// <summary>
    /// Called when a drag begins, before a stroke would start; a tool that takes the press for
    /// something else (the clone stamp's Ctrl+click) returns false and no stroke starts.
    /// </summary>
    protected virtual bool OnStrokeBeginning(PointerEventArgs e, BrushInputPoint point)
    {
        return true;
    }

    private static BrushInputPoint ToBrushInputPoint(PointerPoint pointerPoint)
    {
        // Without a pen's pressure the stroke has full pressure.
        return new BrushInputPoint(pointerPoint.Position, pointerPoint.HasPressure ? pointerPoint.Pressure : 1.0);
    }

    private void OnUIDragBegin(object? sender, PointerEventArgs e)
    {
        if (e.Source is not UIElement)
        {
            return;
        }

        Validate.IsTrue(this.UI is not null);
        BrushInputPoint point = ToBrushInputPoint(e.GetPoint(this.UI));

        if (this.State == TransactedToolState.Idle
            && !this.pointerInputDrawingAgent!.IsActive
            && OnStrokeBeginning(e, point))
        {
            WhichUserColor which = e.InputDevice.RightButton == PointerButtonState.Pressed
                ? WhichUserColor.Secondary
                : WhichUserColor.Primary;

            TChanges changes = CreateChanges(this.DrawingSettingsValues!, which, [point], this.CurrentHairWidth);
            BeginDrawing(this.pointerInputDrawingAgent, changes);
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

        // The coalesced samples between move events, so a fast stroke follows the pointer's path.
        BrushInputPoint[] newPoints = [.. e.GetIntermediatePoints(this.UI).Select(ToBrushInputPoint)];

        TChanges oldChanges = this.pointerInputDrawingAgent.TransactionToken.Changes;
        this.pointerInputDrawingAgent.TransactionToken.Changes = CreateChanges(oldChanges, newPoints, this.CurrentHairWidth);
    }

    private void OnUIDragEnd(object? sender, PointerEventArgs e)
    {
        if (e.Source is not UIElement)
        {
            return;
        }

        if (this.State == TransactedToolState.Drawing && this.pointerInputDrawingAgent!.IsActive)
        {
            this.pointerInputDrawingAgent.TransactionToken.Commit();
        }
    }

    protected override HistoryMemento? OnCommitChanges(TChanges changes)
    {
        return this.txHandler.RelayCommitChanges(changes, this.Name, this.Image);
    }

    protected override void OnChangesChanged(TChanges oldChanges, TChanges newChanges)
    {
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
        this.pointerInputDrawingAgent = null;
        this.txHandler.RelayDeactivated();
        base.OnDeactivated();
    }

    Selection IBitmapLayerTransactionHandlerHost<TTool, TChanges>.Selection => this.Selection;
    AppSettings.ToolsSection IBitmapLayerTransactionHandlerHost<TTool, TChanges>.ToolSettings => this.ToolSettings;
    Document IBitmapLayerTransactionHandlerHost<TTool, TChanges>.Document => this.Document;
    BitmapLayer IBitmapLayerTransactionHandlerHost<TTool, TChanges>.ActiveLayer => (BitmapLayer)this.ActiveLayer;
    int IBitmapLayerTransactionHandlerHost<TTool, TChanges>.ActiveLayerIndex => this.ActiveLayerIndex;
    IHistoryWorkspace IBitmapLayerTransactionHandlerHost<TTool, TChanges>.HistoryWorkspace => this.DocumentWorkspace;

    void IBitmapLayerTransactionHandlerHost<TTool, TChanges>.GetContentClip(
        TChanges changes,
        out RectInt32 clipRect,
        out Result<IBitmapSource<ColorAlpha8>> lazyClipMaskSource)
    {
        throw new NotSupportedException();
    }
}
