/*
 * Implements a flood-fill paint tool that turns pointer gestures on a canvas UI into transactions,
 * and hands pixel rendering to a bitmap-layer transaction handler. A press on the canvas commits
 * any pending fill and begins a drawing transaction at the pressed point. A press on an origin or
 * move handle reopens a pending fill for editing, and dragging shifts its origin by the pointer's
 * offset from where the gesture began. Ending the gesture ends the active transaction, so the fill
 * stays pending until the next canvas press commits it. The handler calls back through explicit
 * interface members for document state and content sources, and renderer busy and finished reports
 * are posted to the synchronization context to drive a counted busy spinner.
 */
using PaintDotNet.Canvas;
using PaintDotNet.Collections;
using PaintDotNet.Controls;
using PaintDotNet.Diagnostics;
using PaintDotNet.Effects;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Input;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using PaintDotNet.Threading;
using PaintDotNet.Tools.Controls;
using PaintDotNet.Tools.FloodFill;
using PaintDotNet.UI;
using PaintDotNet.UI.Input;
using PaintDotNet.UI.Media;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Input;
using PointerEventArgs = PaintDotNet.UI.Input.PointerEventArgs;
using ModifierKeys = PaintDotNet.UI.Input.ModifierKeys;


namespace PaintDotNet.Tools.PaintBucket
{
    /// <summary>
    /// Acts both as the tool and as the host that its transaction handler queries, so the handler
    /// reads selection, settings, layers and history through the explicit interface members at the
    /// bottom of the class.
    /// </summary>
    internal sealed class PaintBucketTool
        : PresentationBasedTool<PaintBucketTool, PaintBucketToolChanges>,
        IBitmapLayerTransactionHandlerHost<PaintBucketTool, PaintBucketToolChanges>
    {
        /// <summary>
        /// Canvas overlay shown while a fill renders; it exists only between OnActivated and
        /// OnDeactivated.
        /// </summary>
        private BusySpinnerCanvasLayer busySpinnerLayer;
        /// <summary>
        /// Number of renders reported busy and not yet reported finished; the spinner is hidden
        /// when it drops to zero.
        /// </summary>
        private int busySpinnerCount;
        /// <summary>
        /// Handler that settings, change notifications, commit and activation steps are relayed to.
        /// </summary>
        private BitmapLayerTransactionHandler<PaintBucketTool, PaintBucketToolChanges> txHandler;

        /// <summary>
        /// Agent that owns drawing transactions begun from a canvas press; the gesture handlers
        /// compare against it to tell pointer-driven transactions from others.
        /// </summary>
        private TransactedToolDrawingAgent<PaintBucketToolChanges> pointerInputDrawingAgent;
        /// <summary>
        /// Agent that owns editing transactions begun from an origin or move handle.
        /// </summary>
        private TransactedToolEditingAgent<PaintBucketToolChanges> pointerInputEditingAgent;
        /// <summary>
        /// Canvas position where the current gesture started, used by OnUIDragMove as the reference
        /// for the drag offset.
        /// </summary>
        private Point2Double gestureBeginCanvasPt;

        public PaintBucketTool(DocumentWorkspace docWorkspace)
            : base(
                docWorkspace,
                "Icons.PaintBucketIcon",
                PdnResources.GetString("PaintBucketTool.Name"),
                PdnResources.GetString("PaintBucketTool.HelpText"),
                'f',
                false,
                ToolBarConfigItems.Antialiasing |
                ToolBarConfigItems.BlendMode |
                ToolBarConfigItems.BrushFill |
                ToolBarConfigItems.FloodMode |
                ToolBarConfigItems.SampleImageOrLayer |
                ToolBarConfigItems.SelectionRenderingQuality |
                ToolBarConfigItems.Tolerance,
                true)
        {
            // The tool passes itself as host, so the handler's callbacks land on the explicit
            // interface members below.
            txHandler = new BitmapLayerTransactionHandler<PaintBucketTool, PaintBucketToolChanges>(this, true);
        }

        /// <summary>
        /// Hides the base property to give a typed UI; the getter's cast throws if the base UI
        /// holds a different type.
        /// </summary>
        public new PaintBucketToolUI UI
        {
            get
            {
                return (PaintBucketToolUI)base.UI;
            }

            set
            {
                base.UI = value;
            }
        }

        protected override IEnumerable<Setting> OnGetDrawingSettings()
        {
            // The settings the handler needs come first, followed by the ones a fill reads:
            // colors, brush fill, flood mode, tolerance, sampling, antialiasing and blend mode.
            return txHandler.RelayGetDrawingSettings()
                .Concat([
                    ToolSettings.PrimaryColor,
                    ToolSettings.SecondaryColor,
                    ToolSettings.Brush.FillHatchStyle,
                    ToolSettings.Brush.FillType,
                    ToolSettings.FloodMode,
                    ToolSettings.Tolerance,
                    ToolSettings.ToleranceAlphaMode,
                    ToolSettings.SampleAllLayers,
                    ToolSettings.Antialiasing,
                    ToolSettings.BlendMode,
                ]);
        }

        protected override void OnActivated()
        {
            // The handler is activated before the spinner and agents are created, and
            // base.OnActivated runs last, after everything it may use is in place.
            txHandler.RelayActivated();

            busySpinnerLayer = new BusySpinnerCanvasLayer();
            // Topmost keeps the spinner drawn above the other canvas layers.
            busySpinnerLayer.IsTopMost = true;
            // Reset so a count left over from a previous activation does not carry into the new
            // spinner layer.
            busySpinnerCount = 0;
            DocumentCanvas.CanvasLayers.Add(busySpinnerLayer);

            // The agent name is built from the type and field names, giving
            // "PaintBucketTool.pointerInputDrawingAgent".
            pointerInputDrawingAgent = new TransactedToolDrawingAgent<PaintBucketToolChanges>($"{nameof(PaintBucketTool)}.{nameof(pointerInputDrawingAgent)}");
            // Cancel and end requests on the agent are applied to its current transaction token by
            // the handlers below.
            pointerInputDrawingAgent.CancelRequested += OnPointerInputDrawingAgentCancelRequested;
            pointerInputDrawingAgent.EndRequested += OnPointerInputDrawingAgentEndRequested;

            pointerInputEditingAgent = new TransactedToolEditingAgent<PaintBucketToolChanges>($"{nameof(PaintBucketTool)}.{nameof(pointerInputEditingAgent)}");
            pointerInputEditingAgent.CancelRequested += OnPointerInputEditingAgentCancelRequested;
            pointerInputEditingAgent.EndRequested += OnPointerInputEditingAgentEndRequested;

            base.OnActivated();
        }

        /// <summary>
        /// Cancels the drawing agent's transaction unless the request was already handled; setting
        /// Handled lets any later handler that checks it skip the request.
        /// </summary>
        private void OnPointerInputDrawingAgentCancelRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                pointerInputDrawingAgent.TransactionToken.Cancel();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same pattern as the cancel handler, but ends the transaction so the drawn fill is kept.
        /// </summary>
        private void OnPointerInputDrawingAgentEndRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                pointerInputDrawingAgent.TransactionToken.End();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Editing counterpart of the drawing cancel handler.
        /// </summary>
        private void OnPointerInputEditingAgentCancelRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                pointerInputEditingAgent.TransactionToken.Cancel();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Editing counterpart of the drawing end handler; ending keeps the edited changes.
        /// </summary>
        private void OnPointerInputEditingAgentEndRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                pointerInputEditingAgent.TransactionToken.End();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reached through the post in OnRendererBusy; when the tool is not active it returns
        /// before touching the spinner layer, which is freed on deactivation.
        /// </summary>
        private void ShowBusySpinner(PaintBucketToolChanges changes)
        {
            // VerifyAccess requires the owning thread, which is why the renderer callbacks post
            // here instead of calling directly.
            this.VerifyAccess();

            if (!this.Active)
            {
                return;
            }

            // Each busy report adds one, so overlapping renders keep the spinner up until all have
            // finished: two busy reports and one finish leave the count at 1 and the spinner
            // shown.
            ++busySpinnerCount;

            if (busySpinnerCount > 0)
            {
                busySpinnerLayer.ShowSpinner();
            }
        }

        private void HideBusySpinner(PaintBucketToolChanges changes)
        {
            this.VerifyAccess();

            if (!this.Active)
            {
                return;
            }

            // Clamped at zero, so one busy report followed by two finished reports gives 1, then
            // 0, then 0 rather than -1.
            busySpinnerCount = Math.Max(0, busySpinnerCount - 1);

            // The count is kept from going negative, so a hide for a render from an earlier
            // activation does not stop the next show from bringing it back above zero.
            if (busySpinnerCount == 0)
            {
                busySpinnerLayer.HideSpinner();
            }
        }

        protected override void OnPresentationSourceInitialized()
        {
            // The UI is created once the presentation source exists, with Tool set so the UI can
            // refer back to this tool.
            var ui = new PaintBucketToolUI()
            {
                Tool = this,
            };

            // Each gesture phase is routed to its own handler, and each handler reads the handle
            // type from the element that raised the event.
            ui.AddHandler(ToolUICanvas.GestureBeginEvent, new PointerEventHandler(OnUIGestureBegin));
            ui.AddHandler(ToolUICanvas.ClickedEvent, new PointerEventHandler(OnUIClicked));
            ui.AddHandler(ToolUICanvas.DragBeginEvent, new PointerEventHandler(OnUIDragBegin));
            ui.AddHandler(ToolUICanvas.DragMoveEvent, new PointerEventHandler(OnUIDragMove));
            ui.AddHandler(ToolUICanvas.DragEndEvent, new PointerEventHandler(OnUIDragEnd));
            ui.AddHandler(ToolUICanvas.GestureEndEvent, new RoutedEventHandler(OnUIGestureEnd));

            UI = ui;
            
            base.OnPresentationSourceInitialized();
        }

        /// <summary>
        /// Starts a pointer gesture: records where it began, picks the color and overrides from the
        /// buttons and modifiers, then brings the tool to the state the pressed handle needs.
        /// </summary>
        private void OnUIGestureBegin(object? sender, PointerEventArgs e)
        {
            // Events whose source is not a UI element carry no handle type, so they are ignored.
            if (e.Source is not UIElement handle)
            {
                return;
            }

            Validate.IsTrue(this.UI is not null);
            Point2Double canvasPt = e.GetPoint(this.UI).Position;
            // Stored before any state change so OnUIDragMove can measure the drag from this point.
            this.gestureBeginCanvasPt = canvasPt;
            FloodFillToolHandleType handleType = FloodFillToolUIBase<PaintBucketTool, PaintBucketToolChanges>.GetHandleType(handle);
            // The right button fills with the secondary color; any other press uses the primary.
            WhichUserColor whichUserColor = e.InputDevice.RightButton == PointerButtonState.Pressed ? WhichUserColor.Secondary : WhichUserColor.Primary;
            // Shift forces global flood mode and Control forces sampling all layers; null passes
            // no override for that setting.
            FloodMode? floodModeOverride = PresentationSource.PrimaryKeyboardDevice.Modifiers.HasFlag(ModifierKeys.Shift) ? FloodMode.Global : null;
            bool? sampleAllLayersOverride = PresentationSource.PrimaryKeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control) ? true : null;

            // A drawing transaction owned by another agent is cancelled so the pointer can start
            // its own; the state must then be Idle.
            if (this.State == TransactedToolState.Drawing && !this.pointerInputDrawingAgent.IsActive)
            {
                this.RequestCancelDrawing();
                this.VerifyState(TransactedToolState.Idle);
            }

            // An editing transaction owned by another agent is ended instead, which keeps its
            // result and leaves the fill pending in the Dirty state.
            if (this.State == TransactedToolState.Editing && !this.pointerInputEditingAgent.IsActive)
            {
                this.RequestEndEditing();
                this.VerifyState(TransactedToolState.Dirty);
            }

            switch (handleType)
            {
                case FloodFillToolHandleType.Canvas:
                    // Pressing the canvas while a fill is pending commits it, so each new canvas
                    // press starts a separate fill in history.
                    if (this.State == TransactedToolState.Dirty)
                    {
                        this.CommitChanges();
                        this.VerifyState(TransactedToolState.Idle);
                    }

                    // Checked again because the tool may already be Drawing or Editing through the
                    // pointer agents, in which case no new transaction begins.
                    if (State == TransactedToolState.Idle)
                    {
                        // The selection's clipping mask is taken at the press and stored in the
                        // changes, so the fill is limited by the selection as it was then.
                        var clippingMask = Selection.GetCachedClippingMask();
                        var newChanges = new PaintBucketToolChanges(this.DrawingSettingsValues, canvasPt, floodModeOverride, sampleAllLayersOverride, whichUserColor, clippingMask);
                        this.BeginDrawing(this.pointerInputDrawingAgent, newChanges);
                    }

                    break;

                // Origin and move handles only reopen a pending fill for editing; in any other
                // state the press does nothing.
                case FloodFillToolHandleType.Origin:
                case FloodFillToolHandleType.Move:
                    if (this.State == TransactedToolState.Dirty)
                    {
                        this.BeginEditing(this.pointerInputEditingAgent);
                    }

                    break;

                default:
                    // Any other handle type, including None, throws here.
                    throw ExceptionUtil.InvalidEnumArgumentException(handleType, $"sender.({nameof(PaintBucketToolUI)}.{FloodFillToolUIBase<PaintBucketTool, PaintBucketToolChanges>.HandleTypeProperty.Name})");
            }
        }

        private void OnUIClicked(object? sender, PointerEventArgs e)
        {
            if (e.Source is not UIElement handle)
            {
                return;
            }

            FloodFillToolHandleType handleType = FloodFillToolUIBase<PaintBucketTool, PaintBucketToolChanges>.GetHandleType(handle);
        }

        private void OnUIDragBegin(object? sender, PointerEventArgs e)
        {
            if (e.Source is not UIElement handle)
            {
                return;
            }

            FloodFillToolHandleType handleType = FloodFillToolUIBase<PaintBucketTool, PaintBucketToolChanges>.GetHandleType(handle);
        }

        /// <summary>
        /// Moves the fill origin while a pointer-owned transaction is running, by the pointer's
        /// offset from the gesture start.
        /// </summary>
        private void OnUIDragMove(object? sender, PointerEventArgs e)
        {
            if (e.Source is not UIElement handle)
            {
                return;
            }

            Validate.IsTrue(this.UI is not null);
            Point2Double canvasPt = e.GetPoint(this.UI).Position;
            FloodFillToolHandleType handleType = FloodFillToolUIBase<PaintBucketTool, PaintBucketToolChanges>.GetHandleType(handle);
            // Stays null when no matching pointer transaction is active, and then the drag changes
            // nothing.
            Point2Double? unmovedPt = null;

            switch (handleType)
            {
                case FloodFillToolHandleType.Canvas:
                    if (this.State == TransactedToolState.Drawing && this.pointerInputDrawingAgent.IsActive)
                    {
                        // For a canvas drag the start point is the gesture start itself, so the
                        // moved point equals the current pointer position.
                        unmovedPt = this.gestureBeginCanvasPt;
                    }

                    break;

                case FloodFillToolHandleType.Origin:
                case FloodFillToolHandleType.Move:
                    if (this.State == TransactedToolState.Editing && this.pointerInputEditingAgent.IsActive)
                    {
                        // For a handle drag the origin from before editing is moved: an origin of
                        // (100, 50), a gesture begun at (10, 20) and the pointer now at (15, 18)
                        // give an offset of (5, -2) and a new origin of (105, 48).
                        unmovedPt = this.ChangesBeforeEditing!.OriginPoint;
                    }

                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(handleType, $"sender.({nameof(PaintBucketToolUI)}.{FloodFillToolUIBase<PaintBucketTool, PaintBucketToolChanges>.HandleTypeProperty.Name})");
            }

            if (unmovedPt is not null)
            {
                Vector2Double offset = canvasPt - this.gestureBeginCanvasPt;
                Point2Double movedPt = unmovedPt.Value + offset;
                // The state checks above mean a transaction is running, so its changes are
                // expected to be present.
                PaintBucketToolChanges c = this.Changes.NotNull();

                // Every value except the origin is carried over from the current changes, so a
                // drag keeps the colors, overrides and clipping mask chosen at the press.
                var newChanges = new PaintBucketToolChanges(
                    c.DrawingSettingsValues,
                    movedPt,
                    c.FloodModeOverride,
                    c.SampleAllLayersOverride,
                    c.WhichUserColor,
                    c.ClippingMaskPersistenceKey,
                    null);

                // Changes that compare equal are not sent, so pointer moves that leave the changes
                // unchanged start no new render.
                if (!c.Equals(newChanges))
                {
                    // The new changes go to the agent that owns the transaction for this handle
                    // type.
                    switch (handleType)
                    {
                        case FloodFillToolHandleType.Canvas:
                            this.pointerInputDrawingAgent.TransactionToken.Changes = newChanges;
                            break;

                        case FloodFillToolHandleType.Origin:
                        case FloodFillToolHandleType.Move:
                            this.pointerInputEditingAgent.TransactionToken.Changes = newChanges;
                            break;
                    }
                }
            }
        }

        private void OnUIDragEnd(object? sender, PointerEventArgs e)
        {
            if (e.Source is not UIElement handle)
            {
                return;
            }

            FloodFillToolHandleType handleType = FloodFillToolUIBase<PaintBucketTool, PaintBucketToolChanges>.GetHandleType(handle);
        }

        /// <summary>
        /// Ends whichever pointer-owned transaction is running and leaves the fill Dirty, so its
        /// handles can still edit it until the next canvas press commits it.
        /// </summary>
        private void OnUIGestureEnd(object? sender, RoutedEventArgs e)
        {
            if (e.Source is not UIElement handle)
            {
                return;
            }

            FloodFillToolHandleType handleType = FloodFillToolUIBase<PaintBucketTool, PaintBucketToolChanges>.GetHandleType(handle);

            switch (handleType)
            {
                // A gesture on no handle ends nothing.
                case FloodFillToolHandleType.None:
                    break;

                case FloodFillToolHandleType.Canvas:
                case FloodFillToolHandleType.Origin:
                case FloodFillToolHandleType.Move:
                    if (this.State == TransactedToolState.Drawing && this.pointerInputDrawingAgent.IsActive)
                    {
                        this.pointerInputDrawingAgent.TransactionToken.End();
                        this.VerifyState(TransactedToolState.Dirty);
                    }
                    else if (this.State == TransactedToolState.Editing && this.pointerInputEditingAgent.IsActive)
                    {
                        this.pointerInputEditingAgent.TransactionToken.End();
                        this.VerifyState(TransactedToolState.Dirty);
                    }

                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(handleType, $"sender.({nameof(PaintBucketToolUI)}.{FloodFillToolUIBase<PaintBucketTool, PaintBucketToolChanges>.HandleTypeProperty.Name})");
            }
        }

        /// <summary>
        /// Relays the change to the handler first, then moves the spinner to the new origin.
        /// </summary>
        protected override void OnChangesChanged(PaintBucketToolChanges? oldChanges, PaintBucketToolChanges? newChanges)
        {
            txHandler.RelayChangesChanged(oldChanges, newChanges);

            if (newChanges is not null)
            {
                // Centers the spinner on the middle of the pixel at the origin: an
                // OriginPointFloor of (12, 3) gives (12.5, 3.5).
                var center = newChanges.OriginPointFloor + new Vector2Double(0.5, 0.5);
                busySpinnerLayer.CanvasCenterPoint = center;
            }

            base.OnChangesChanged(oldChanges, newChanges);
        }

        /// <summary>
        /// Names a history step: a change from no changes to some gets the end-drawing name, and
        /// later changes name the properties that differ.
        /// </summary>
        protected override string OnGetHistoryMementoNameForChanges(PaintBucketToolChanges? oldChanges, PaintBucketToolChanges? newChanges)
        {
            if (oldChanges is null && newChanges is not null)
            {
                return PdnResources.GetString("PaintBucketTool.EndDrawing.HistoryMementoName");
            }

            // The generic name is returned when none of the compared properties differ; otherwise
            // each differing property is folded into the name in the order checked below.
            string baseName = PdnResources.GetString("PaintBucketTool.Changed.Generic.HistoryMementoName");
            string? name = null;

            if (oldChanges.OriginPoint != newChanges.OriginPoint)
            {
                name = FoldHistoryMementoName(name, baseName, PdnResources.GetString("FloodFillToolBase.Changed.OriginPoint.HistoryMementoName"));
            }

            // Primary and secondary colors share one label, as do brush fill type and hatch style.
            if (oldChanges.PrimaryColor != newChanges.PrimaryColor ||
                oldChanges.SecondaryColor != newChanges.SecondaryColor)
            {
                name = FoldHistoryMementoName(name, baseName, PdnResources.GetString("TransactedTool.Changed.PrimaryColorOrSecondaryColor.HistoryMementoName"));
            }

            if (oldChanges.FloodMode != newChanges.FloodMode)
            {
                name = FoldHistoryMementoName(name, baseName, PdnResources.GetString("TransactedTool.Changed.FloodMode.HistoryMementoName"));
            }

            if (oldChanges.BrushFillType != newChanges.BrushFillType ||
                oldChanges.HatchStyle != newChanges.HatchStyle)
            {
                name = FoldHistoryMementoName(name, baseName, PdnResources.GetString("TransactedTool.Changed.BrushFillTypeHatchStyle.HistoryMementoName"));
            }

            if (oldChanges.Tolerance != newChanges.Tolerance)
            {
                name = FoldHistoryMementoName(name, baseName, PdnResources.GetString("TransactedTool.Changed.Tolerance.HistoryMementoName"));
            }

            if (oldChanges.ToleranceAlphaMode != newChanges.ToleranceAlphaMode)
            {
                name = FoldHistoryMementoName(name, baseName, PdnResources.GetString("TransactedTool.Changed.ToleranceAlphaMode.HistoryMementoName"));
            }

            if (oldChanges.SampleAllLayers != newChanges.SampleAllLayers)
            {
                name = FoldHistoryMementoName(name, baseName, PdnResources.GetString("TransactedTool.Changed.SampleAllLayers.HistoryMementoName"));
            }

            if (oldChanges.Antialiasing != newChanges.Antialiasing)
            {
                name = FoldHistoryMementoName(name, baseName, PdnResources.GetString("TransactedTool.Changed.Antialiasing.HistoryMementoName"));
            }

            if (oldChanges.BlendMode != newChanges.BlendMode)
            {
                name = FoldHistoryMementoName(name, baseName, PdnResources.GetString("TransactedTool.Changed.BlendMode.HistoryMementoName"));
            }

            if (oldChanges.SelectionRenderingQuality != newChanges.SelectionRenderingQuality)
            {
                name = FoldHistoryMementoName(name, baseName, PdnResources.GetString("TransactedTool.Changed.SelectionRenderingQuality.HistoryMementoName"));
            }

            return name ?? baseName;
        }

        /// <summary>
        /// Commits through the handler, which builds the history memento for the fill under the
        /// given name.
        /// </summary>
        protected override HistoryMemento OnCommitChanges(PaintBucketToolChanges changes)
        {
            return txHandler.RelayCommitChanges(changes, PdnResources.GetString("PaintBucketTool.CommitChanges.HistoryMementoName"), Image);
        }

        protected override void OnDeactivating()
        {
            // The handler is relayed before the base deactivates.
            txHandler.RelayDeactivating();
            base.OnDeactivating();
        }

        protected override void OnDeactivated()
        {
            // Removed from the canvas before it is freed, so the canvas never holds a disposed
            // layer.
            DocumentCanvas.CanvasLayers.Remove(busySpinnerLayer);
            DisposableUtil.Free(ref busySpinnerLayer);

            txHandler.RelayDeactivated();

            // Both agents are dropped here, and a new pair is created on the next activation.
            pointerInputDrawingAgent = null!;
            pointerInputEditingAgent = null!;

            // New delegates over the same methods compare equal to the ones added in
            // OnPresentationSourceInitialized, so they name the same handlers to remove.
            UI.RemoveHandler(ToolUICanvas.GestureBeginEvent, new PointerEventHandler(OnUIGestureBegin));
            UI.RemoveHandler(ToolUICanvas.ClickedEvent, new PointerEventHandler(OnUIClicked));
            UI.RemoveHandler(ToolUICanvas.DragBeginEvent, new PointerEventHandler(OnUIDragBegin));
            UI.RemoveHandler(ToolUICanvas.DragMoveEvent, new PointerEventHandler(OnUIDragMove));
            UI.RemoveHandler(ToolUICanvas.DragEndEvent, new PointerEventHandler(OnUIDragEnd));
            UI.RemoveHandler(ToolUICanvas.GestureEndEvent, new RoutedEventHandler(OnUIGestureEnd));

            base.OnDeactivated();
        }

        /// <summary>
        /// Explicit interface members expose the tool's own state to the transaction handler
        /// without adding public members.
        /// </summary>
        Selection IBitmapLayerTransactionHandlerHost<PaintBucketTool, PaintBucketToolChanges>.Selection => Selection;
        AppSettings.ToolsSection IBitmapLayerTransactionHandlerHost<PaintBucketTool, PaintBucketToolChanges>.ToolSettings => ToolSettings;
        Document IBitmapLayerTransactionHandlerHost<PaintBucketTool, PaintBucketToolChanges>.Document => Document;
        /// <summary>
        /// The cast throws if the active layer is not a BitmapLayer.
        /// </summary>
        BitmapLayer IBitmapLayerTransactionHandlerHost<PaintBucketTool, PaintBucketToolChanges>.ActiveLayer => (BitmapLayer)ActiveLayer;
        int IBitmapLayerTransactionHandlerHost<PaintBucketTool, PaintBucketToolChanges>.ActiveLayerIndex => ActiveLayerIndex;
        /// <summary>
        /// The document workspace serves as the history workspace.
        /// </summary>
        IHistoryWorkspace IBitmapLayerTransactionHandlerHost<PaintBucketTool, PaintBucketToolChanges>.HistoryWorkspace => DocumentWorkspace;

        /// <summary>
        /// The blend mode comes from the changes, so each transaction blends with the mode stored
        /// in its changes.
        /// </summary>
        ContentBlendMode IBitmapLayerTransactionHandlerHost<PaintBucketTool, PaintBucketToolChanges>.GetContentBlendMode(PaintBucketToolChanges changes)
        {
            return changes.BlendMode;
        }

        /// <summary>
        /// Yields a single content source. As an iterator, its body runs only when the handler
        /// enumerates it, and the sample source's using scope ends only when enumeration finishes
        /// or the enumerator is disposed.
        /// </summary>
        IEnumerable<IMaskedBitmapSource> IBitmapLayerTransactionHandlerHost<PaintBucketTool, PaintBucketToolChanges>.CreateContentSources(BitmapLayer layer, PaintBucketToolChanges changes)
        {
            // The sample source is built from the layer and the SampleAllLayers value held in the
            // changes.
            using var sampleSource = this.GetSampleSource(layer, changes.SampleAllLayers);
            
            var source = new PaintBucketToolContentSource(sampleSource, changes);
            // The source's busy and finished-or-cancelled reports drive the spinner count.
            source.SetListener(this.OnRendererBusy, this.OnRendererFinishedOrCancelled);

            yield return source;
        }

        /// <summary>
        /// Posts to the synchronization context so ShowBusySpinner runs where VerifyAccess allows,
        /// whichever thread makes the report.
        /// </summary>
        private void OnRendererBusy(PaintBucketToolChanges changes)
        {
            PdnSynchronizationContext.Instance.Post(() =>
            {
                this.ShowBusySpinner(changes);
            });
        }

        private void OnRendererFinishedOrCancelled(PaintBucketToolChanges changes)
        {
            // Posts the matching hide through the same context.
            PdnSynchronizationContext.Instance.Post(() =>
            {
                this.HideBusySpinner(changes);
            });
        }

        /// <summary>
        /// The clip rectangle and lazy clip mask come from the handler's default behavior.
        /// </summary>
        void IBitmapLayerTransactionHandlerHost<PaintBucketTool, PaintBucketToolChanges>.GetContentClip(PaintBucketToolChanges changes, out RectInt32 clipRect, out Functional.Result<IBitmapSource<ColorAlpha8>> lazyClipMaskSource)
        {
            txHandler.GetDefaultContentClip(changes, out clipRect, out lazyClipMaskSource);
        }

        /// <summary>
        /// The bounds of the area affected between two changes use the handler's default.
        /// </summary>
        RectInt32 IBitmapLayerTransactionHandlerHost<PaintBucketTool, PaintBucketToolChanges>.GetDifferentialMaxBounds(PaintBucketToolChanges? oldChanges, PaintBucketToolChanges newChanges)
        {
            return txHandler.GetDefaultDifferentialMaxBounds(oldChanges, newChanges);
        }
    }
}
