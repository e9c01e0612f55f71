/*
 * Provides the shared base for tools that move the selection and, when constructed with
 * includePixels, also move the selected layer pixels. A MoveToolUI handle layer raises edit
 * events, and each event rebuilds a MoveToolChanges from the current Changes and hands it to the
 * token of whichever agent, drawing or editing, matches the current State. The UI is built when
 * the presentation source is initialized and torn down on UI unload. The agents exist only between
 * OnActivated and OnDeactivated. With pixels included, a BitmapLayerTransactionHandler drives
 * layer rendering and calls back through the explicit host interface members, each of which first
 * checks that pixels are included. The static BeginPaste switches the workspace to MovePixelsTool
 * and runs a paste through a shared agent.
 */
using PaintDotNet.Controls;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using PaintDotNet.Gpu;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using PaintDotNet.Threading;
using PaintDotNet.Tools.Common;
using PaintDotNet.Tools.Controls;
using PaintDotNet.UI.Media;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace PaintDotNet.Tools.Move
{
    internal abstract partial class MoveTool
        : PresentationBasedTool<MoveTool, MoveToolChanges>,
        IBitmapLayerTransactionHandlerHost<MoveTool, MoveToolChanges>
    {
        /// <summary>
        /// Shared by every instance and used only by BeginPaste; its IsActive flag is checked there
        /// so that a second paste cannot start while one still holds this agent.
        /// </summary>
        private static readonly TransactedToolDrawingAgent<MoveToolChanges> pasteDrawingAgent = new("pasteDrawingAgent");

        /// <summary>
        /// Wraps the body of BeginPaste and raises an error on re-entry from the same thread, from
        /// another thread, or on concurrent access.
        /// </summary>
        private static readonly ProtectedRegion beginPasteRegion = new(
            "MoveTool::BeginPaste",
            ProtectedRegionOptions.ErrorOnPerThreadReentrancy | ProtectedRegionOptions.ErrorOnCrossThreadReentrancy | ProtectedRegionOptions.ErrorOnMultithreadedAccess);

        /// <summary>
        /// Fixed at construction. It decides whether a pixel handler exists, which drawing settings
        /// are offered, how the selection outline follows state, whether selection tinting starts
        /// on, and whether the host interface members may be called.
        /// </summary>
        private bool includePixels;

        /// <summary>
        /// Non-null exactly when includePixels is true; VerifyPixelsAreIncluded enforces this
        /// before any host member uses it.
        /// </summary>
        private BitmapLayerTransactionHandler<MoveTool, MoveToolChanges>? bitmapLayerTxHandler;

        /// <summary>
        /// Created in OnActivated and set to null in OnDeactivated. The UI handlers below route
        /// cancel, change and finish events to this agent while State is Drawing.
        /// </summary>
        private TransactedToolDrawingAgent<MoveToolChanges>? uiDrawingAgent;
        /// <summary>
        /// Counterpart of uiDrawingAgent, used while State is Editing.
        /// </summary>
        private TransactedToolEditingAgent<MoveToolChanges>? uiEditingAgent;

        protected MoveTool(
            DocumentWorkspace docWorkspace,
            string toolBarImageResName,
            string name,
            string helpText,
            char hotKey,
            bool skipIfActiveOnHotKey,
            ToolBarConfigItems toolBarConfigItems,
            bool includePixels)
            : base(
                docWorkspace, 
                toolBarImageResName, 
                name, 
                helpText, 
                hotKey, 
                skipIfActiveOnHotKey, 
                toolBarConfigItems,
                hasUI: true)
        {
            this.includePixels = includePixels;

            // Only the pixel-moving variant gets a transaction handler; the selection-only variant
            // leaves it null.
            if (includePixels)
            {
                this.bitmapLayerTxHandler = new(this, false);
            }
        }

        /// <summary>
        /// Narrows the base UI to MoveToolUI. The cast relies on CreateUI being the only code in
        /// this class that assigns a UI.
        /// </summary>
        private new MoveToolUI? UI
        {
            get => (MoveToolUI?)base.UI;
            set => base.UI = value;
        }

        internal bool HostShouldShowAngle
        {
            get;
            set;
        }

        internal double HostAngle
        {
            get;
            set;
        }

        /// <summary>
        /// With a non-empty selection, the workspace's latest selection info is used only when it
        /// yields both text and an image. If either is null, or the selection is empty, the base
        /// status is used instead.
        /// </summary>
        protected override void OnGetStatus(out ScaledResource<System.Drawing.Image>? image, out string? text)
        {
            if (!DocumentWorkspace.Selection.IsEmpty)
            {
                DocumentWorkspace.GetLatestSelectionInfo(out text, out image);

                if (text is not null && image is not null)
                {
                    return;
                }
            }

            // fallback to default
            base.OnGetStatus(out image, out text);
        }

        /// <summary>
        /// Preconditions: bitmap must be exactly the size of the clip's integer bounds, the caller
        /// must own the workspace thread, and no paste may be in progress. Example: clip bounds
        /// (30, 40, 100, 50) and offset (5, -2). The selection is shifted by (-30, -40) to sit at
        /// (0, 0, 100, 50), and the content transform translates by (35, 38). The pasted bitmap
        /// therefore renders at the clip position moved by the offset.
        /// </summary>
        public static void BeginPaste(
            DocumentWorkspace docWorkspace,
            string? historyMementoName,
            ImageResource historyMementoImage,
            IBitmap<ColorBgra32> bitmap,
            IColorProfile? colorProfile,
            GeometryList clip,
            Point2Int32 offset)
        {
            Validate.Begin()
                .IsNotNull(docWorkspace, "docWorkspace")
                .IsNotNull(bitmap, "bitmap")
                .IsNotNull(clip, "clip")
                .Check();

            docWorkspace.VerifyThreadAccess();

            // The bitmap is drawn into the origin-relative clip bounds, so any size mismatch is
            // rejected before the workspace state is touched.
            if (bitmap.Size != clip.Bounds.Int32Bound.Size)
            {
                throw new ArgumentException($"bitmap.Size() ({bitmap.Size}) != clip.Bounds.Int32Bound.Size ({clip.Bounds.Int32Bound.Size}) (clip.Bounds = {clip.Bounds})");
            }

            // The agent is static, so an active agent means another paste transaction still owns
            // it.
            if (pasteDrawingAgent.IsActive)
            {
                throw new InternalErrorException("pasteDrawingAgent is already active");
            }

            using (beginPasteRegion.UseEnterScope())
            {
                // When stuff to be pasted is undo'd or re-done, we need to restore this state information
                RectDouble clipBounds = clip.Bounds;
                RectInt32 clipBoundsInt32 = clipBounds.Int32Bound;
                Matrix3x2Double boundsMoveTransform = Matrix3x2Double.Translation(-clipBoundsInt32.X, -clipBoundsInt32.Y);
                Matrix3x2Double contentTransform = Matrix3x2Double.Translation(clipBoundsInt32.X + offset.X, clipBoundsInt32.Y + offset.Y);
                RectDouble clipBoundsAdjusted = boundsMoveTransform.Transform(clipBounds);

                // The current tool is cleared before MovePixelsTool is set. The Idle check ensures
                // BeginDrawing below starts from a tool with no transaction in progress.
                docWorkspace.ClearTool();
                docWorkspace.SetTool(typeof(MovePixelsTool));
                MovePixelsTool movePixels = (MovePixelsTool)docWorkspace.Tool.NotNull("docWorkspace.Tool");
                movePixels.VerifyState(TransactedToolState.Idle);

                // Created before the selection is replaced below, and passed to BeginDrawing
                // together with the paste's name and image.
                SelectionHistoryMemento shm = new(
                    historyMementoName,
                    historyMementoImage,
                    docWorkspace);

                // One change scope groups the reset, the replacement by the clip and the commit of
                // the origin-shifting interim transform, so they take effect together.
                using (docWorkspace.Selection.UseChangeScope())
                {
                    docWorkspace.Selection.Reset();
                    docWorkspace.Selection.SetContinuation(clip, SelectionCombineMode.Replace);
                    docWorkspace.Selection.CommitContinuation();
                    docWorkspace.Selection.SetInterimTransform(boundsMoveTransform);
                    docWorkspace.Selection.CommitInterimTransform();
                }

                // The pixel source is the pasted bitmap. BaseBounds is the origin-relative clip
                // and the base transform is identity. contentTransform goes in as the delta, so
                // the final placement is the clip position plus offset, with no edit transform and
                // no editing mode.
                MoveToolChanges changes = new(
                    movePixels.DrawingSettingsValues,
                    MoveToolPixelSource.Bitmap,
                    bitmap,
                    colorProfile,
                    false,
                    clipBoundsAdjusted,
                    Matrix3x2Double.Identity,
                    contentTransform,
                    TransformEditingMode.None,
                    Matrix3x2Double.Identity,
                    default,
                    default);
                
                // The token is ended straight after BeginDrawing, so the paste completes as a
                // single drawing transaction instead of staying open for pointer input.
                movePixels.BeginDrawing(pasteDrawingAgent, changes, shm);
                pasteDrawingAgent.TransactionToken.End();
            }
        }

        /// <summary>
        /// The selection-only variant yields no settings. The pixel variant yields the handler's
        /// settings followed by interpolation mode and gamma mode.
        /// </summary>
        protected override IEnumerable<Setting> OnGetDrawingSettings()
        {
            if (includePixels)
            {
                foreach (Setting iSetting in bitmapLayerTxHandler!.RelayGetDrawingSettings())
                {
                    yield return iSetting;
                }

                yield return ToolSettings.MoveToolInterpolationMode;
                yield return ToolSettings.GammaMode;
            }
        }

        protected override void OnStateChanged(TransactedToolState oldValue, TransactedToolState newValue)
        {
            bool enableSelectionOutline;
            // In pixel mode the outline is hidden only while Drawing or Editing. An unknown state
            // throws rather than leaving the outline in an undefined setting.
            if (includePixels)
            {
                // The second we change state to Dirty, we draw outside our own scope.
                // This requires that the selection outlines be redrawn. It won't be a
                // "fast path" drawing for this tool, it'll be a full redraw. This is good.
                switch (newValue)
                {
                    case TransactedToolState.Inactive:
                    case TransactedToolState.Idle:
                    case TransactedToolState.Dirty:
                        enableSelectionOutline = true;
                        break;

                    case TransactedToolState.Drawing:
                    case TransactedToolState.Editing:
                        enableSelectionOutline = false;
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(newValue, nameof(newValue));
                }
            }
            else
            {
                // Moving only the selection never draws layer pixels, so the outline stays on in
                // every state.
                enableSelectionOutline = true;
            }

            DocumentWorkspace.EnableSelectionOutline = enableSelectionOutline;

            base.OnStateChanged(oldValue, newValue);
        }

        /// <summary>
        /// The UI is resynced from the selection only when Idle. In the other states its transforms
        /// are driven by the running transaction and must not be overwritten. The delta is reset
        /// because the interim transform already carries the committed position.
        /// </summary>
        protected override void OnSelectionChanged()
        {
            if (State == TransactedToolState.Idle)
            {
                UI!.BaseBounds = Selection.GetBoundsF();
                UI.BaseTransform = new MatrixTransform(Selection.GetInterimTransform()).EnsureFrozen();
                UI.DeltaTransform = Transform.Identity;
            }

            base.OnSelectionChanged();
        }

        /// <summary>
        /// Tinting starts enabled only for the selection-only variant.
        /// </summary>
        public override bool EnableSelectionTintingValueAtActivate => !includePixels;

        /// <summary>
        /// The handler is notified before the agents are created. Each agent's cancel and end
        /// requests are routed to that agent's own token.
        /// </summary>
        protected override void OnActivated()
        {
            if (bitmapLayerTxHandler is not null)
            {
                bitmapLayerTxHandler.RelayActivated();
            }

            this.uiDrawingAgent = new("MoveTool.uiDrawingAgent");
            this.uiDrawingAgent.CancelRequested += this.OnUIDrawingAgentCancelRequested;
            this.uiDrawingAgent.EndRequested += this.OnUIDrawingAgentEndRequested;

            this.uiEditingAgent = new("MoveTool.uiEditingAgent");
            this.uiEditingAgent.CancelRequested += this.OnUIEditingAgentCancelRequested;
            this.uiEditingAgent.EndRequested += this.OnUIEditingAgentEndRequested;

            base.OnActivated();
        }

        /// <summary>
        /// The Handled flag ensures only the first responder cancels or ends a token. Each of the
        /// four agent handlers then marks the request handled.
        /// </summary>
        private void OnUIDrawingAgentCancelRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                uiDrawingAgent!.TransactionToken!.Cancel();
                e.Handled = true;
            }
        }

        private void OnUIDrawingAgentEndRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                uiDrawingAgent!.TransactionToken!.End();
                e.Handled = true;
            }
        }

        private void OnUIEditingAgentCancelRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                uiEditingAgent!.TransactionToken!.Cancel();
                e.Handled = true;
            }
        }

        private void OnUIEditingAgentEndRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                uiEditingAgent!.TransactionToken!.End();
                e.Handled = true;
            }
        }

        /// <summary>
        /// The UI is built only once a presentation source exists to host it.
        /// </summary>
        protected override void OnPresentationSourceInitialized()
        {
            CreateUI();
            base.OnPresentationSourceInitialized();
        }

        /// <summary>
        /// Rebuilds the UI from scratch, tearing down any previous one so that handlers are never
        /// attached twice. With an empty selection, BaseBounds and BaseTransform keep the UI's own
        /// defaults.
        /// </summary>
        private void CreateUI()
        {
            if (UI is not null)
            {
                DestroyUI();
            }

            MoveToolUI moveToolUI = new()
            {
                Tool = this
            };

            if (!Selection.IsEmpty)
            {
                moveToolUI.BaseBounds = Selection.GetBoundsF();
                moveToolUI.BaseTransform = new MatrixTransform(Selection.GetInterimTransform()).EnsureFrozen();
            }

            // These registrations must mirror the removals in DestroyUI.
            moveToolUI.AddHandler(MoveToolUI.PreviewKeyDownEvent, new PaintDotNet.UI.Input.KeyEventHandler(OnUIPreviewKeyDown));
            moveToolUI.EditingBegin += this.OnUIEditingBegin;
            moveToolUI.EditingCancelled += this.OnUIEditingCancelled;
            moveToolUI.EditChanged += this.OnUIEditChanged;
            moveToolUI.EditingFinished += this.OnUIEditingFinished;

            UI = moveToolUI;
        }

        /// <summary>
        /// Enter and Escape both commit, not cancel, and then deselect. With an empty selection the
        /// key is still marked handled but nothing else happens. Each state check re-reads State,
        /// so a transaction that reaches Dirty through the earlier calls is committed in the same
        /// key press.
        /// </summary>
        private void OnUIPreviewKeyDown(object? sender, PaintDotNet.UI.Input.KeyEventArgs e)
        {
            if (!e.Handled)
            {
                if (e.Key == PaintDotNet.UI.Input.Key.Enter || e.Key == PaintDotNet.UI.Input.Key.Escape)
                {
                    e.Handled = true;

                    if (!this.Selection.IsEmpty)
                    {
                        // This should act like committing.
                        if (State.IsOneOf(TransactedToolState.Drawing))
                        {
                            RequestEndDrawing();
                        }
                        if (State.IsOneOf(TransactedToolState.Editing))
                        {
                            RequestEndEditing();
                        }
                        if (State.IsOneOf(TransactedToolState.Dirty))
                        {
                            CommitChanges();
                        }

                        // MoveTool is not deselecting, so this should be a null-op. MoveSelectedTool will handle
                        // deselecting. But still, just in case it normally ends ends in some other transacted state...
                        VerifyState(TransactedToolState.Idle);
                        // Deselecting from inside the tool needs this scope to permit the
                        // selection change.
                        using (AllowSelectionChangesScope selChanging = new(this))
                        {
                            DocumentWorkspace.ApplyFunction(new DeselectFunction());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cancels only the agent that matches the current state and is active. Otherwise the event
        /// is ignored.
        /// </summary>
        private void OnUIEditingCancelled(object? sender, PaintDotNet.UI.RoutedEventArgs e)
        {
            if (State.IsOneOf(TransactedToolState.Drawing) && this.uiDrawingAgent!.IsActive)
            {
                this.uiDrawingAgent!.TransactionToken!.Cancel();
            }
            else if (State.IsOneOf(TransactedToolState.Editing) && this.uiEditingAgent!.IsActive)
            {
                this.uiEditingAgent!.TransactionToken!.Cancel();
            }
        }

        /// <summary>
        /// Live preview while the user drags: every field is copied from the current Changes except
        /// EditTransform and RotationAnchorOffset, which come from the UI. An event arriving when
        /// neither agent is active is treated as an internal error.
        /// </summary>
        private void OnUIEditChanged(object? sender, PaintDotNet.UI.RoutedEventArgs e)
        {
            MoveToolChanges oldChanges = Changes.NotNull();

            MoveToolChanges changes = new(
                oldChanges.DrawingSettingsValues,
                oldChanges.PixelSource,
                oldChanges.BitmapSourcePersistenceKey,
                oldChanges.ColorProfileBytesPersistenceKey,
                oldChanges.LeaveCopyBehind,
                oldChanges.BaseBounds,
                oldChanges.BaseTransform,
                oldChanges.DeltaTransform,
                oldChanges.EditingMode, 
                this.UI!.EditTransform.Value,
                this.UI.RotationAnchorOffset,
                oldChanges.RendererContextID);

            if (State.IsOneOf(TransactedToolState.Drawing) && this.uiDrawingAgent!.IsActive)
            {
                this.uiDrawingAgent!.TransactionToken!.Changes = changes;
            }
            else if (State.IsOneOf(TransactedToolState.Editing) && this.uiEditingAgent!.IsActive)
            {
                this.uiEditingAgent!.TransactionToken!.Changes = changes;
            }
            else
            {
                throw new InternalErrorException();
            }
        }

        /// <summary>
        /// When an edit finishes, the UI's DeltaTransform replaces the delta and the edit transform
        /// is reset to identity. The rotation anchor is kept from the current changes. If the token
        /// is not already responding, it is ended here and the tool must then be Dirty.
        /// </summary>
        private void OnUIEditingFinished(object? sender, PaintDotNet.UI.RoutedEventArgs e)
        {
            MoveToolChanges oldChanges = Changes.NotNull();

            MoveToolChanges newChanges = new(
                oldChanges.DrawingSettingsValues,
                oldChanges.PixelSource,
                oldChanges.BitmapSourcePersistenceKey,
                oldChanges.ColorProfileBytesPersistenceKey,
                oldChanges.LeaveCopyBehind,
                oldChanges.BaseBounds,
                oldChanges.BaseTransform,
                this.UI!.DeltaTransform.Value,
                oldChanges.EditingMode,
                Matrix3x2Double.Identity, // should have been collapsed into the delta
                oldChanges.RotationAnchorOffset,
                oldChanges.RendererContextID);

            if (State.IsOneOf(TransactedToolState.Drawing) && this.uiDrawingAgent!.IsActive)
            {
                this.uiDrawingAgent!.TransactionToken!.Changes = newChanges;

                if (!this.uiDrawingAgent!.TransactionToken!.IsResponding)
                {
                    this.uiDrawingAgent!.TransactionToken!.End();
                    VerifyState(TransactedToolState.Dirty);
                }
            }
            else if (State.IsOneOf(TransactedToolState.Editing) && this.uiEditingAgent!.IsActive)
            {
                this.uiEditingAgent!.TransactionToken!.Changes = newChanges;

                if (!this.uiEditingAgent!.TransactionToken!.IsResponding)
                {
                    this.uiEditingAgent!.TransactionToken!.End();
                    VerifyState(TransactedToolState.Dirty);
                }
            }
            else
            {
                throw new InternalErrorException();
            }
        }

        /// <summary>
        /// Commits any UI edit still in progress, so its final transform reaches the changes before
        /// the base class ends or cancels the transaction. Cancelling also commits the UI edit
        /// first. UI must exist when this runs.
        /// </summary>
        private void FinishUIEditing()
        {
            if (UI!.IsEditing)
            {
                UI.ActiveEditToken!.Commit();
            }
        }

        protected override void OnEndingDrawing()
        {
            FinishUIEditing();
            base.OnEndingDrawing();
        }

        protected override void OnCancelingDrawing()
        {
            FinishUIEditing();
            base.OnCancelingDrawing();
        }

        protected override void OnEndingEditing()
        {
            FinishUIEditing();
            base.OnEndingEditing();
        }

        protected override void OnCancelingEditing()
        {
            FinishUIEditing();
            base.OnCancelingEditing();
        }

        /// <summary>
        /// The UI is torn down before the base class unloads its own UI state.
        /// </summary>
        protected override void OnUnloadingUI()
        {
            DestroyUI();
            base.OnUnloadingUI();
        }

        /// <summary>
        /// The handler is notified before base deactivation, and again after it in OnDeactivated.
        /// </summary>
        protected override void OnDeactivating()
        {
            if (includePixels)
            {
                bitmapLayerTxHandler!.RelayDeactivating();
            }

            base.OnDeactivating();
        }

        protected override void OnDeactivated()
        {
            if (includePixels)
            {
                bitmapLayerTxHandler!.RelayDeactivated();
            }

            // The agents are dropped here and recreated on the next activation, so the UI handlers
            // must not run while the tool is inactive.
            this.uiDrawingAgent = null;
            this.uiEditingAgent = null;

            base.OnDeactivated();
        }

        /// <summary>
        /// Safe to call with no UI. Removal works with a new KeyEventHandler because delegates with
        /// the same target and method compare equal. The event unsubscriptions mirror CreateUI.
        /// </summary>
        private void DestroyUI()
        {
            if (UI is null)
            {
                return;
            }

            UI.RemoveHandler(MoveToolUI.PreviewKeyDownEvent, new PaintDotNet.UI.Input.KeyEventHandler(OnUIPreviewKeyDown));
            UI.EditingBegin -= this.OnUIEditingBegin;
            UI.EditingCancelled -= this.OnUIEditingCancelled;
            UI.EditChanged -= this.OnUIEditChanged;
            UI.EditingFinished -= this.OnUIEditingFinished;
            UI = null;
        }

        /// <summary>
        /// Guards every host member below. MemberNotNull lets the compiler treat
        /// bitmapLayerTxHandler as non-null once this returns.
        /// </summary>
        [MemberNotNull(nameof(bitmapLayerTxHandler))]
        private void VerifyPixelsAreIncluded()
        {
            if (!includePixels || bitmapLayerTxHandler is null)
            {
                throw new InternalErrorException();
            }
        }

        Selection IBitmapLayerTransactionHandlerHost<MoveTool, MoveToolChanges>.Selection
        {
            get
            {
                VerifyPixelsAreIncluded();
                return base.Selection;
            }
        }

        AppSettings.ToolsSection IBitmapLayerTransactionHandlerHost<MoveTool, MoveToolChanges>.ToolSettings
        {
            get
            {
                VerifyPixelsAreIncluded();
                return base.ToolSettings;
            }
        }

        Document IBitmapLayerTransactionHandlerHost<MoveTool, MoveToolChanges>.Document
        {
            get
            {
                VerifyPixelsAreIncluded();
                return base.Document;
            }
        }

        /// <summary>
        /// The cast throws if the active layer is not a BitmapLayer.
        /// </summary>
        BitmapLayer IBitmapLayerTransactionHandlerHost<MoveTool, MoveToolChanges>.ActiveLayer
        {
            get
            {
                VerifyPixelsAreIncluded();
                return (BitmapLayer)base.ActiveLayer;
            }
        }

        int IBitmapLayerTransactionHandlerHost<MoveTool, MoveToolChanges>.ActiveLayerIndex
        {
            get
            {
                VerifyPixelsAreIncluded();
                return base.ActiveLayerIndex;
            }
        }

        IHistoryWorkspace IBitmapLayerTransactionHandlerHost<MoveTool, MoveToolChanges>.HistoryWorkspace
        {
            get
            {
                VerifyPixelsAreIncluded();
                return base.DocumentWorkspace;
            }
        }

        /// <summary>
        /// Settings are compared as key/value sequences ordered by key, so dictionary order does
        /// not matter. Example: BaseBounds (0, 0, 100, 50), identity base transform, old final
        /// translation (10, 0) and new final translation (20, 0). The final bounds union is (10, 0,
        /// 110, 50). If the settings differ, the base placement (0, 0, 100, 50) is added, giving
        /// (0, 0, 120, 50). The result is then rounded to integer bounds.
        /// </summary>
        RectInt32 IBitmapLayerTransactionHandlerHost<MoveTool, MoveToolChanges>.GetDifferentialMaxBounds(MoveToolChanges oldChanges, MoveToolChanges newChanges)
        {
            VerifyPixelsAreIncluded();

            bool settingsAreSame =
                oldChanges.DrawingSettingsValues.OrderBy(kv => kv.Key)
                    .SequenceEqual(newChanges.DrawingSettingsValues.OrderBy(kv => kv.Key));

            RectDouble oldBounds = oldChanges.BaseTransform.Transform(oldChanges.BaseBounds);
            RectDouble newBounds = newChanges.BaseTransform.Transform(newChanges.BaseBounds);
            RectDouble unionBounds = RectDouble.Union(oldBounds, newBounds);

            Matrix3x2Double oldFinalTransform = oldChanges.FinalTransform;
            Matrix3x2Double newFinalTransform = newChanges.FinalTransform;
            RectDouble oldFinalBounds = oldFinalTransform.Transform(oldChanges.BaseBounds);
            RectDouble newFinalBounds = newFinalTransform.Transform(newChanges.BaseBounds);

            RectDouble unionFinalBounds = RectDouble.Union(oldFinalBounds, newFinalBounds);
            RectDouble finalBounds;

            if (settingsAreSame)
            {
                finalBounds = unionFinalBounds;
            }
            else
            {
                finalBounds = RectDouble.Union(unionBounds, unionFinalBounds);
            }
            
            return finalBounds.Int32Bound;
        }

        /// <summary>
        /// Always true, so the handler obtains its layer overlay from CreateCustomLayerOverlay.
        /// </summary>
        bool IBitmapLayerTransactionHandlerHost<MoveTool, MoveToolChanges>.HasCustomLayerOverlay => true;

        /// <summary>
        /// Builds two selection masks: one under BaseTransform for the view and one under
        /// FinalTransform for the operation. The content region is the view-derived clip
        /// intersected with the changes' maximum render bounds and the layer bounds. Both colour
        /// profiles are disposed when this method returns.
        /// </summary>
        IBitmapLayerToolLayerOverlay<MoveTool, MoveToolChanges>
            IBitmapLayerTransactionHandlerHost<MoveTool, MoveToolChanges>.CreateCustomLayerOverlay(
                BitmapLayer layer,
                MoveToolChanges changes)
        {
            VerifyPixelsAreIncluded();

            using var displayProfile = Document.GetColorProfile();
            using var displayProfileLinear = Document.GetColorProfileLinear();
            var viewSelectionMaskBitmap = Selection.GetCachedLazyClippingMaskBitmapSource(
                changes.SelectionRenderingQuality,
                changes.BaseTransform);

            var opSelectionMaskBitmap = Selection.GetCachedLazyClippingMaskBitmapSource(
                changes.SelectionRenderingQuality,
                changes.FinalTransform);

            MoveToolLayerOverlay moveToolLayerOverlay;

            // The tile size depends on the interpolation mode in effect for the final transform
            // and on whether the GPU choice is anything other than software.
            int contentCacheTileEdgeLog2 = GetContentCacheTileEdgeLog2(changes);

            // The area that's "worth" rendering, based on the desired view/render position
            RectInt32 contentClip = GetContentClip(changes);

            // Incorporate selection clip mask into contentClip
            RectInt32 selectionClipBoundsRI32 = changes.GetMaxRenderBounds();

            // Intersect with the layer bounds for extra speed.
            // We need to do this, but segregated to another variable, 
            // so that the overlay caching system can properly 
            // detect content vs. movement changes.
            RectInt32 mtContentClip = RectInt32.Intersect(
                layer.Bounds,
                RectInt32.Intersect(contentClip, selectionClipBoundsRI32));

            moveToolLayerOverlay = new MoveToolLayerOverlay(
                layer,
                displayProfile,
                displayProfileLinear,
                changes,
                mtContentClip,
                viewSelectionMaskBitmap,
                opSelectionMaskBitmap,
                contentCacheTileEdgeLog2);

            return moveToolLayerOverlay;
        }

        private int GetContentCacheTileEdgeLog2(MoveToolChanges changes)
        {
            return MoveToolLayerOverlay.GetRecommendedTileEdgeLog2(
                 interpolationMode: MoveToolLayerOverlay.GetEffectiveInterpolationMode(
                     changes.InterpolationMode,
                     changes.FinalTransform),
                 allowHardwareDevice: AppSettings.Instance.Graphics.RenderingGpuChoice.Value.Type != GpuChoiceType.Software
            );
        }

        /// <summary>
        /// The mask output is always default; only the rectangle is supplied.
        /// </summary>
        void IBitmapLayerTransactionHandlerHost<MoveTool, MoveToolChanges>.GetContentClip(MoveToolChanges changes, out RectInt32 clipRect, out Result<IBitmapSource<ColorAlpha8>> lazyClipMaskSource)
        {
            clipRect = GetContentClip(changes);
            lazyClipMaskSource = default;
        }
    }
}
