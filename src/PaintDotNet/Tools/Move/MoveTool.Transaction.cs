using PaintDotNet.Canvas;
using PaintDotNet.Controls;
using PaintDotNet.Functional;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Tools.Common;
using PaintDotNet.Tools.Controls;
using PaintDotNet.UI.Media;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Tools.Move;

/// <summary>
/// The move tools' transaction: an edit begun on the UI (a drag) starts drawing with new changes
/// made from the selection, or, while a move is kept, edits it further; the selection follows the
/// changes (its interim transform is their final transform), and with the pixels included the
/// transaction handler shows them moved through the tool's layer overlay and lays them onto the
/// layer when committed. A commit keeps the selection where it was moved to; the history step
/// restores both the layer and the selection. A change of the selection by another hand while a
/// move is kept commits the move first.
/// </summary>
partial class MoveTool
{
    private int allowSelectionChangesCount;
    private bool isSelectionChangingHandlerAttached;

    internal bool AreSelectionChangesAllowed => this.allowSelectionChangesCount > 0;

    internal void BeginAllowSelectionChanges()
    {
        ++this.allowSelectionChangesCount;
    }

    internal void EndAllowSelectionChanges()
    {
        if (this.allowSelectionChangesCount <= 0)
        {
            throw new InvalidOperationException("EndAllowSelectionChanges without BeginAllowSelectionChanges");
        }

        --this.allowSelectionChangesCount;
    }

    private void OnUIEditingBegin(object? sender, TransformEditingBeginEventArgs e)
    {
        if (this.Selection.IsEmpty)
        {
            e.Cancel = true;
            return;
        }

        if (this.State == TransactedToolState.Idle && !this.uiDrawingAgent!.IsActive)
        {
            // A new move starts from the selection as it is: the UI's transforms are those of the
            // move before (or of none) until they are set here.
            Matrix3x2Double baseTransform = this.Selection.GetInterimTransform();
            this.UI!.BaseBounds = this.Selection.GetBoundsF();
            this.UI.BaseTransform = new MatrixTransform(baseTransform).EnsureFrozen();
            this.UI.DeltaTransform = Transform.Identity;
            MoveToolChanges changes = new(
                this.DrawingSettingsValues,
                MoveToolPixelSource.Layer,
                null,
                null,
                false,
                GetSelectionBaseBounds(baseTransform),
                baseTransform,
                Matrix3x2Double.Identity,
                e.EditingMode,
                Matrix3x2Double.Identity,
                this.UI!.RotationAnchorOffset,
                0);

            BeginDrawing(this.uiDrawingAgent, changes);
        }
        else if (this.State == TransactedToolState.Dirty && !this.uiEditingAgent!.IsActive)
        {
            // The edit goes on from the kept move's delta (which the UI may not hold: a paste, or
            // a move given back by an undo).
            MoveToolChanges oldChanges = this.Changes.NotNull();
            this.UI!.DeltaTransform = new MatrixTransform(oldChanges.DeltaTransform).EnsureFrozen();
            BeginEditing(this.uiEditingAgent);
            this.uiEditingAgent.TransactionToken!.Changes = new MoveToolChanges(
                oldChanges.DrawingSettingsValues,
                oldChanges.PixelSource,
                oldChanges.BitmapSourcePersistenceKey,
                oldChanges.ColorProfileBytesPersistenceKey,
                oldChanges.LeaveCopyBehind,
                oldChanges.BaseBounds,
                oldChanges.BaseTransform,
                oldChanges.DeltaTransform,
                e.EditingMode,
                Matrix3x2Double.Identity,
                oldChanges.RotationAnchorOffset,
                oldChanges.RendererContextID);
        }
        else
        {
            e.Cancel = true;
        }
    }

    /// <summary>
    /// The bounds of the selection before its interim transform (its bounds when that is the
    /// identity, as it is whenever the tool is idle).
    /// </summary>
    private RectDouble GetSelectionBaseBounds(Matrix3x2Double interimTransform)
    {
        RectDouble bounds = this.Selection.GetBoundsF();

        if (interimTransform.IsIdentity || !interimTransform.HasInverse)
        {
            return bounds;
        }

        return interimTransform.Inverse.Transform(bounds);
    }

    protected override void OnChangesChanged(MoveToolChanges oldChanges, MoveToolChanges newChanges)
    {
        if (this.includePixels)
        {
            this.bitmapLayerTxHandler!.RelayChangesChanged(oldChanges, newChanges);
        }

        // The selection follows the changes: moved along while they last, kept where they put it
        // when committed, put back when they are cancelled.
        using (new AllowSelectionChangesScope(this))
        {
            if (newChanges is not null)
            {
                this.Selection.SetInterimTransform(newChanges.FinalTransform);
            }
            else if (oldChanges is not null)
            {
                if (this.IsCommitting)
                {
                    this.Selection.CommitInterimTransform();
                }
                else
                {
                    this.Selection.SetInterimTransform(oldChanges.BaseTransform);
                }
            }
        }

        if (newChanges is not null && !this.isSelectionChangingHandlerAttached)
        {
            this.Selection.Changing += OnSelectionChangingWhileKept;
            this.isSelectionChangingHandlerAttached = true;
        }
        else if (newChanges is null && this.isSelectionChangingHandlerAttached)
        {
            this.Selection.Changing -= OnSelectionChangingWhileKept;
            this.isSelectionChangingHandlerAttached = false;
        }

        base.OnChangesChanged(oldChanges!, newChanges!);
    }

    private void OnSelectionChangingWhileKept(object? sender, EventArgs e)
    {
        if (!this.AreSelectionChangesAllowed && !this.IsCommitting && this.State == TransactedToolState.Dirty)
        {
            CommitChanges();
        }
    }

    /// <summary>
    /// The step of a commit: the selection as it was before the move, then, with the pixels
    /// included, the layer's pixels before them.
    /// </summary>
    protected override HistoryMemento? OnCommitChanges(MoveToolChanges changes)
    {
        string name = OnGetHistoryMementoNameForChanges(null, changes) ?? this.Name;
        SelectionData selectionBefore = this.Selection.Save();
        SelectionData selectionBeforeMove = new(
            selectionBefore.BasePolygons,
            selectionBefore.ContinuationPolygons,
            selectionBefore.ContinuationCombineMode,
            changes.BaseTransform);
        SelectionHistoryMemento selectionHmi = new(name, this.Image, this.DocumentWorkspace, selectionBeforeMove);

        if (!this.includePixels)
        {
            return selectionHmi;
        }

        HistoryMemento? bitmapHmi = this.bitmapLayerTxHandler!.RelayCommitChanges(changes, name, this.Image);
        return new CompoundHistoryMemento(name, this.Image, [selectionHmi, bitmapHmi]);
    }

    /// <summary>
    /// The part of the layer worth rendering for the changes: where the moved content lands and
    /// where it was taken from (which is emptied unless a copy stays behind), within the layer.
    /// </summary>
    private RectInt32 GetContentClip(MoveToolChanges changes)
    {
        return MoveToolLayerOverlay.GetAffectedBounds(this.ActiveLayer.Bounds, changes);
    }

    ContentBlendMode IBitmapLayerTransactionHandlerHost<MoveTool, MoveToolChanges>.GetContentBlendMode(MoveToolChanges changes)
    {
        return ContentBlendMode.Normal;
    }

    /// <summary>
    /// Never asked: the transaction handler shows the moved pixels through the tool's layer
    /// overlay (HasCustomLayerOverlay) and lays the overlay's pixels onto the layer.
    /// </summary>
    IEnumerable<IMaskedBitmapSource> IBitmapLayerTransactionHandlerHost<MoveTool, MoveToolChanges>.CreateContentSources(BitmapLayer layer, MoveToolChanges changes)
    {
        throw new NotSupportedException("the move tool's pixels are shown through its layer overlay");
    }

    /// <summary>
    /// The overlay that shows the moved pixels goes on the layer in the canvas's document
    /// renderer (off it with none).
    /// </summary>
    void IBitmapLayerTransactionHandlerHost<MoveTool, MoveToolChanges>.SetLayerOverlay(BitmapLayer layer, IDocumentLayerOverlay? overlay)
    {
        DocumentRenderer? renderer = this.DocumentCanvas.DocumentCanvasLayer.DocumentRenderer;

        if (renderer is null)
        {
            return;
        }

        if (overlay is null)
        {
            renderer.RemoveLayerOverlay(layer);
        }
        else
        {
            renderer.SetLayerOverlay(layer, overlay);
        }
    }
}
