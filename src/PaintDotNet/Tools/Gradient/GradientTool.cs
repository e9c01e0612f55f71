/*
 * Runs the gradient tool's interaction: pointer gestures on the tool's UI canvas drive a
 * transaction whose GradientToolChanges describe the gradient, and a BitmapLayerTransactionHandler
 * renders and commits those changes to the active bitmap layer. A gesture that starts on the
 * canvas begins drawing, with the start point pinned and the end point following the pointer. A
 * gesture that starts on a handle of an uncommitted (Dirty) gradient begins editing, which moves
 * the start point, the end point or both. Each pointer update builds a new GradientToolChanges and
 * assigns it to the active agent's TransactionToken.Changes. Holding Shift toggles angle
 * constraint and re-issues the current changes at once, and each departure from Idle draws a new
 * dither seed for the content source.
 */
using PaintDotNet;
using PaintDotNet.Collections;
using PaintDotNet.Controls;
using PaintDotNet.Functional;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.ColorAlgorithms;
using PaintDotNet.Input;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using PaintDotNet.Threading;
using PaintDotNet.Tools.Controls;
using PaintDotNet.UI;
using PaintDotNet.UI.Input;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using PointerEventArgs = PaintDotNet.UI.Input.PointerEventArgs;

namespace PaintDotNet.Tools.Gradient
{
    /// <summary>
    /// Gradient tool that also acts as its own transaction host. The explicit interface members at
    /// the end hand the document, selection, layer and history to txHandler, which does the
    /// rendering and committing.
    /// </summary>
    internal sealed class GradientTool
        : PresentationBasedTool<GradientTool, GradientToolChanges>
        , IBitmapLayerTransactionHandlerHost<GradientTool, GradientToolChanges>
    {
        /// <summary>
        /// Created once in the constructor and kept for the tool's lifetime. Activation,
        /// deactivation, change notifications and commits are all relayed to it.
        /// </summary>
        private BitmapLayerTransactionHandler<GradientTool, GradientToolChanges> txHandler;
        /// <summary>
        /// Agent for a drawing gesture that starts on empty canvas. It is created in OnActivated
        /// and set to null in OnDeactivated, so the pointer handlers rely on the tool being active.
        /// </summary>
        private TransactedToolDrawingAgent<GradientToolChanges> pointerInputDrawingAgent;
        /// <summary>
        /// Agent for an editing gesture that starts on a handle while the tool is Dirty. It has the
        /// same lifetime as pointerInputDrawingAgent.
        /// </summary>
        private TransactedToolEditingAgent<GradientToolChanges> pointerInputEditingAgent;

        /// <summary>
        /// Canvas point where the current gesture began. OnUIDragBegin measures the first editing
        /// offset from this point.
        /// </summary>
        private Point2Double gestureBeginCanvasPt;
        /// <summary>
        /// Last canvas point seen during a drag, so OnUIDragMove can apply only the movement since
        /// the previous event. OnUIDragEnd resets it to positive infinity.
        /// </summary>
        private Point2Double lastDragCanvasPt;

        /// <summary>
        /// History name used when txHandler commits the finished gradient in OnCommitChanges.
        /// </summary>
        public string CommitHistoryMementoName => PdnResources.GetString("GradientTool.CommitChanges.HistoryMementoName");

        /// <summary>
        /// Backing field for ShouldConstrainAngle. The Shift key handlers flip it, and each new
        /// GradientToolChanges copies it.
        /// </summary>
        private bool shouldConstrainAngle;
        /// <summary>
        /// Seed handed to every GradientToolContentSource. It is replaced only when the state
        /// leaves Idle, so all re-renders within one session dither the same way.
        /// </summary>
        private uint ditherSeed;

        /// <summary>
        /// Passes the gradient tool's icon, name and help text to the base tool, and requests the
        /// antialiasing, blend mode and gradient toolbar items.
        /// </summary>
        public GradientTool(DocumentWorkspace docWorkspace)
            : base(
                docWorkspace,
                "Icons.GradientToolIcon", 
			    PdnResources.GetString("GradientTool.Name"), 
                PdnResources.GetString("GradientTool.HelpText"), 
                'g', 
                false,
                ToolBarConfigItems.Antialiasing | ToolBarConfigItems.BlendMode | ToolBarConfigItems.Gradient,
                true)
        {
            // Passing this makes the tool the handler's host; the handler calls back through the
            // explicit interface members below.
            txHandler = new BitmapLayerTransactionHandler<GradientTool, GradientToolChanges>(this);
        }

        /// <summary>
        /// Typed view of the base UI. The getter's cast assumes the value set in
        /// OnPresentationSourceInitialized is a GradientToolUI.
        /// </summary>
        private GradientToolUI UI
        {
            get => (GradientToolUI)base.UI;
            set => base.UI = value;
        }

        /// <summary>
        /// Lets txHandler choose how rendered content is blended into the layer.
        /// </summary>
        ContentBlendMode IBitmapLayerTransactionHandlerHost<GradientTool, GradientToolChanges>.GetContentBlendMode(GradientToolChanges changes)
        {
            // Alpha-only gradients skip the user's blend mode and use the fixed value built as 1
            // << 24.
            if (changes.IsAlphaOnly) 
            {
                return (ContentBlendMode)(1 << 24);
            }
            else
            {
                return changes.BlendMode;
            }
        }

        /// <summary>
        /// Yields one content source that wraps the layer's current pixels together with the
        /// changes and the dither seed.
        /// </summary>
        IEnumerable<IMaskedBitmapSource> IBitmapLayerTransactionHandlerHost<GradientTool, GradientToolChanges>.CreateContentSources(BitmapLayer layer, GradientToolChanges changes)
        {
            // This method is an iterator, so contentSrc is disposed only when enumeration finishes
            // or the enumerator is disposed, not when the method is first called.
            using var contentSrc = layer.CreateSource();
            yield return new GradientToolContentSource(contentSrc, changes, this.ditherSeed);
        }

        /// <summary>
        /// Picks the history name for a change made after drawing. The first changes after null get
        /// the "end drawing" name; otherwise each differing property is folded into a headline.
        /// </summary>
        protected override string OnGetHistoryMementoNameForChanges(GradientToolChanges oldChanges, GradientToolChanges newChanges)
        {
            // Covers the first transition, from no changes to the first completed gradient.
            if (oldChanges is null && newChanges is not null)
            {
                return PdnResources.GetString("GradientTool.EndDrawing.HistoryMementoName");
            }
            else
            {
                // Generic name, passed to every fold and used as the result when no compared
                // property differs.
                string flatHistoryMementoName = PdnResources.GetString("GradientTool.Changed.Generic.HistoryMementoName");

                string? headline = null;

                // A move is detected from the resolved gradient points, not the pointer points, so
                // a change that leaves the drawn gradient in place does not count as a move.
                if (oldChanges.GradientStartPoint != newChanges.GradientStartPoint ||
                    oldChanges.GradientEndPoint != newChanges.GradientEndPoint)
                {
                    headline = FoldHistoryMementoName(headline, flatHistoryMementoName, PdnResources.GetString("GradientTool.Changed.Moved.HistoryMementoName"));
                }

                if (oldChanges.PrimaryColor != newChanges.PrimaryColor || 
                    oldChanges.SecondaryColor != newChanges.SecondaryColor)
                {
                    headline = FoldHistoryMementoName(headline, flatHistoryMementoName, PdnResources.GetString("TransactedTool.Changed.PrimaryColorOrSecondaryColor.HistoryMementoName"));
                }

                if (oldChanges.GradientType != newChanges.GradientType)
                {
                    headline = FoldHistoryMementoName(headline, flatHistoryMementoName, PdnResources.GetString("GradientTool.Changed.GradientType.HistoryMementoName"));
                }

                if (oldChanges.ReverseColors != newChanges.ReverseColors)
                {
                    headline = FoldHistoryMementoName(headline, flatHistoryMementoName, PdnResources.GetString("GradientTool.Changed.ReverseColors.HistoryMementoName"));
                }

                if (oldChanges.SelectionRenderingQuality != newChanges.SelectionRenderingQuality)
                {
                    headline = FoldHistoryMementoName(headline, flatHistoryMementoName, PdnResources.GetString("TransactedTool.Changed.SelectionRenderingQuality.HistoryMementoName"));
                }

                if (oldChanges.BlendMode != newChanges.BlendMode)
                {
                    headline = FoldHistoryMementoName(headline, flatHistoryMementoName, PdnResources.GetString("TransactedTool.Changed.BlendMode.HistoryMementoName"));
                }

                if (oldChanges.Antialiasing != newChanges.Antialiasing)
                {
                    headline = FoldHistoryMementoName(headline, flatHistoryMementoName, PdnResources.GetString("TransactedTool.Changed.Antialiasing.HistoryMementoName"));
                }

                if (oldChanges.IsAlphaOnly != newChanges.IsAlphaOnly)
                {
                    headline = FoldHistoryMementoName(headline, flatHistoryMementoName, PdnResources.GetString("GradientTool.Changed.IsAlphaOnly.HistoryMementoName"));
                }

                // If none of the compared properties differ (for example, only the repeat type
                // changed), the generic name is returned.
                return headline ?? flatHistoryMementoName;
            }
        }

        /// <summary>
        /// Format strings are loaded once per process. The first is used while Dirty (adjustable);
        /// the second is used while drawing or editing.
        /// </summary>
        private static readonly string helpTextAdjustableFormat = PdnResources.GetString("GradientTool.HelpText.Adjustable.Format");
        private static readonly string helpTextWhileAdjustingFormat = PdnResources.GetString("GradientTool.HelpText.WhileAdjusting.Format");

        /// <summary>
        /// Shows width, height, length and angle of the current gradient in the status bar. In
        /// other states it falls back to the base status.
        /// </summary>
        protected override void OnGetStatus(out ScaledResource<Image>? image, out string? text)
        {
            this.VerifyAccess();

            // May be null; the switch below only shows measurements during Drawing once changes
            // exist.
            GradientToolChanges? currentChanges = this.Changes;

            bool showMeasurements;
            switch (this.State)
            {
                case TransactedToolState.Drawing:
                    showMeasurements = currentChanges is not null;
                    break;

                case TransactedToolState.Dirty:
                case TransactedToolState.Editing:
                    showMeasurements = true;
                    break;

                default:
                    showMeasurements = false;
                    break;
            }

            if (!showMeasurements)
            {
                base.OnGetStatus(out image, out text);
                return;
            }

            // The format takes, in order: width, its unit, height, its unit, length, length units
            // and angle.
            string formatString =
                this.State == TransactedToolState.Dirty
                ? helpTextAdjustableFormat
                : helpTextWhileAdjustingFormat;

            // The angle in degrees is negated because canvas Y grows downward, so counterclockwise
            // reads as positive. Example: start (0,0), end (10,-10) gives atan2(-10,10) = -π/4, so
            // the angle is 45.00.
            double angle = -180 * Math.Atan2(currentChanges.GradientEndPoint.Y - currentChanges.GradientStartPoint.Y, currentChanges.GradientEndPoint.X - currentChanges.GradientStartPoint.X) / Math.PI;

            MeasurementUnit measurementUnit = AppWorkspace.Units;
            // Width and height are signed deltas converted to the user's unit, so a gradient drawn
            // leftward or upward shows negative values.
            double widthPhySize = this.Document.PixelToPhysicalX(currentChanges.GradientEndPoint.X - currentChanges.GradientStartPoint.X, measurementUnit);
            double heightPhySize = this.Document.PixelToPhysicalY(currentChanges.GradientEndPoint.Y - currentChanges.GradientStartPoint.Y, measurementUnit);
            // Length is computed from the converted deltas. Example: pixel deltas 3 and 4 in Pixel
            // units give 5.00.
            double magnitude = Math.Sqrt((widthPhySize * widthPhySize) + (heightPhySize * heightPhySize));

            string widthString;
            string heightString;
            string widthHeightUnits;

            // Physical units get an abbreviation and two decimals. Pixel deltas are whole numbers,
            // so they use F0 and no unit suffix.
            if (measurementUnit != MeasurementUnit.Pixel)
            {
                widthHeightUnits = PdnResources.GetString("MeasurementUnit." + measurementUnit.ToString() + ".Abbreviation");
                widthString = widthPhySize.ToString("F2", CultureInfo.CurrentCulture);
                heightString = heightPhySize.ToString("F2", CultureInfo.CurrentCulture);
            }
            else
            {
                widthHeightUnits = string.Empty;
                widthString = widthPhySize.ToString("F0", CultureInfo.CurrentCulture);
                heightString = heightPhySize.ToString("F0", CultureInfo.CurrentCulture);
            }

            // Length always gets a plural unit name and two decimals, even for pixels.
            string magnitudeUnits = PdnResources.GetString("MeasurementUnit." + measurementUnit.ToString() + ".Plural");
            string magnitudeString = magnitude.ToString("F2", CultureInfo.CurrentCulture);
            string angleString = angle.ToString("F2", CultureInfo.CurrentCulture);

            CultureInfo ci = CultureInfo.CurrentCulture;
            string statusText = string.Format(ci, formatString, widthString, widthHeightUnits, heightString, widthHeightUnits, magnitudeString, magnitudeUnits, angleString);

            // Reuses the tool's own icon at legacy scale next to the measurement text.
            image = new(this.Image?.Reference, UIScaleFactor.Legacy);
            text = statusText;
        }

        /// <summary>
        /// Combines the settings txHandler needs with the gradient's own settings; these settings
        /// are captured into DrawingSettingsValues when drawing starts.
        /// </summary>
        protected override IEnumerable<Setting> OnGetDrawingSettings()
        {
            IEnumerable<Setting> baseSettings = this.txHandler.RelayGetDrawingSettings();
            IEnumerable<Setting> thisSettings = new Setting[]
            {
                ToolSettings.PrimaryColor,
                ToolSettings.SecondaryColor,
                ToolSettings.BlendMode,
                ToolSettings.Gradient.Type,
                ToolSettings.Gradient.RepeatType,
                ToolSettings.Gradient.IsAlphaOnly,
                ToolSettings.Antialiasing,
            };

            return baseSettings.Concat(thisSettings);
        }

        /// <summary>
        /// Relays activation to txHandler first, then creates both agents and wires their cancel
        /// and end requests before the base class finishes activating.
        /// </summary>
        protected override void OnActivated()
        {
            this.txHandler.RelayActivated();

            this.pointerInputDrawingAgent = new("GradientTool.pointerInputDrawingAgent");
            this.pointerInputDrawingAgent.CancelRequested += OnPointerInputDrawingAgentCancelRequested;
            this.pointerInputDrawingAgent.EndRequested += OnPointerInputDrawingAgentEndRequested;

            this.pointerInputEditingAgent = new("GradientTool.pointerInputEditingAgent");
            this.pointerInputEditingAgent.CancelRequested += OnPointerInputEditingAgentCancelRequested;
            this.pointerInputEditingAgent.EndRequested += OnPointerInputEditingAgentEndRequested;

            base.OnActivated();
        }

        /// <summary>
        /// Builds the canvas UI and routes its six gesture events to this tool. OnDeactivated
        /// removes these same handlers.
        /// </summary>
        protected override void OnPresentationSourceInitialized()
        {
            var ui = new GradientToolUI();
            ui.Tool = this;

            ui.AddHandler(ToolUICanvas.GestureBeginEvent, new PointerEventHandler(OnUIGestureBegin));
            ui.AddHandler(ToolUICanvas.ClickedEvent, new PointerEventHandler(OnUIClicked));
            ui.AddHandler(ToolUICanvas.DragBeginEvent, new PointerEventHandler(OnUIDragBegin));
            ui.AddHandler(ToolUICanvas.DragMoveEvent, new PointerEventHandler(OnUIDragMove));
            ui.AddHandler(ToolUICanvas.DragEndEvent, new PointerEventHandler(OnUIDragEnd));
            ui.AddHandler(ToolUICanvas.GestureEndEvent, new RoutedEventHandler(OnUIGestureEnd));

            this.UI = ui;

            base.OnPresentationSourceInitialized();
        }

        /// <summary>
        /// Maps the handle a gesture started on to the points it moves. Canvas and Start both move
        /// only the start point, End moves only the end point, and Move shifts both by the same
        /// offset.
        /// </summary>
        private static void GetWhichHandlesAffected(GradientToolHandleType handleType, out bool isStartPointAffected, out bool isEndPointAffected)
        {
            switch (handleType)
            {
                case GradientToolHandleType.Canvas:
                    isStartPointAffected = true;
                    isEndPointAffected = false;
                    break;

                case GradientToolHandleType.Start:
                    isStartPointAffected = true;
                    isEndPointAffected = false;
                    break;

                case GradientToolHandleType.End:
                    isStartPointAffected = false;
                    isEndPointAffected = true;
                    break;

                case GradientToolHandleType.Move:
                    isStartPointAffected = true;
                    isEndPointAffected = true;
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(handleType, nameof(handleType));
            }
        }

        /// <summary>
        /// Runs first in each gesture. It records the start point, clears any agent session that is
        /// no longer active, and then starts drawing or editing depending on what was hit.
        /// </summary>
        private void OnUIGestureBegin(object sender, PointerEventArgs e)
        {
            if (e.Source is not UIElement target)
            {
                return;
            }
            else
            {
                Point2Double pointCanvas = e.GetPoint(this.UI).Position;
                this.gestureBeginCanvasPt = pointCanvas;

                // A Drawing state with no active drawing agent is left over from an earlier
                // gesture. Cancelling it returns to Idle so a new drawing can begin.
                if (this.State == TransactedToolState.Drawing && !this.pointerInputDrawingAgent.IsActive)
                {
                    this.RequestCancelDrawing();
                    this.VerifyState(TransactedToolState.Idle);
                }

                // An Editing state with no active agent is ended rather than cancelled, which
                // keeps the edited gradient as Dirty.
                if (this.State == TransactedToolState.Editing && !this.pointerInputEditingAgent.IsActive)
                {
                    this.RequestEndEditing();
                    this.VerifyState(TransactedToolState.Dirty);
                }

                // A right-button press is passed as the reverse-colors value, so it swaps the
                // primary and secondary colors for this gradient.
                bool surfaceColorHint = e.RightButton == PointerButtonState.Pressed;
                var sourceHandleType = GradientToolUI.GetHandleType(target);

                switch (sourceHandleType)
                {
                    case GradientToolHandleType.Canvas:
                        // Starting on the canvas while a gradient is still adjustable commits it
                        // first, so the new gesture starts from Idle.
                        if (this.State == TransactedToolState.Dirty)
                        {
                            this.CommitChanges();
                            this.VerifyState(TransactedToolState.Idle);
                        }

                        if (this.State == TransactedToolState.Idle)
                        {
                            // Start and end are the same point. The last two arguments mark the
                            // end point as the one being edited, so OnUIDragMove moves only the
                            // end.
                            var initialChanges = new GradientToolChanges(
                                DrawingSettingsValues,
                                pointCanvas,
                                pointCanvas,
                                surfaceColorHint,
                                this.ShouldConstrainAngle,
                                false,
                                true);

                            this.BeginDrawing(this.pointerInputDrawingAgent, initialChanges);
                            this.VerifyState(TransactedToolState.Drawing);
                        }
                        break;

                    case GradientToolHandleType.Start:
                    case GradientToolHandleType.End:
                    case GradientToolHandleType.Move:
                        // Handles are acted on only while Dirty; in any other state a press on a
                        // handle starts nothing.
                        if (this.State == TransactedToolState.Dirty)
                        {
                            // Read before BeginEditing so the initial edit starts from the
                            // committed-but-adjustable gradient.
                            var currentChanges = this.Changes.NotNull();
                            this.BeginEditing(this.pointerInputEditingAgent);

                            GetWhichHandlesAffected(sourceHandleType, out bool isStartPointAffected, out bool isEndPointAffected);

                            // The pointer points are kept unchanged; only the editing flags
                            // change. Move sets both flags to false because both points shift
                            // together.
                            var initialAction = new GradientToolChanges(
                                currentChanges.DrawingSettingsValues,
                                currentChanges.PointerStartPoint,
                                currentChanges.PointerEndPoint,
                                currentChanges.ReverseColors ^ surfaceColorHint, // XOR with this gesture's hint
                                currentChanges.IsAngleConstrained,
                                isStartPointAffected && !isEndPointAffected,
                                isEndPointAffected && !isStartPointAffected);

                            this.pointerInputEditingAgent.TransactionToken.Changes = initialAction;
                        }
                        break;

                    case GradientToolHandleType.None:
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(sourceHandleType, $"{nameof(sender)}.({nameof(GradientToolUI)}.{nameof(GradientToolUI.HandleType)})");
                }
            }
        }

        /// <summary>
        /// A press and release with no drag ends any active session and leaves a Dirty gradient. A
        /// canvas click from Idle therefore ends up with start and end at the same point.
        /// </summary>
        private void OnUIClicked(object sender, PointerEventArgs e)
        {
            if (e.Source is not UIElement target)
            {
                return;
            }
            else
            {
                var sourceHandleType = GradientToolUI.GetHandleType(target);

                switch (sourceHandleType)
                {
                    case GradientToolHandleType.None:
                        break;

                    case GradientToolHandleType.Canvas:
                    case GradientToolHandleType.Start:
                    case GradientToolHandleType.End:
                    case GradientToolHandleType.Move:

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
                        throw ExceptionUtil.InvalidEnumArgumentException(sourceHandleType, $"{nameof(sender)}.({nameof(GradientToolUI)}.{nameof(GradientToolUI.HandleType)})");
                }
            }
        }

        /// <summary>
        /// Fires once the pointer starts dragging. For handle edits, it applies the movement since
        /// the gesture began so the handle catches up with the pointer.
        /// </summary>
        private void OnUIDragBegin(object sender, PointerEventArgs e)
        {
            if (e.Source is not UIElement target)
            {
                return;
            }
            else
            {
                Point2Double pointCanvas = e.GetPoint(this.UI).Position;
                // Seeds the incremental deltas used by OnUIDragMove.
                this.lastDragCanvasPt = pointCanvas;

                var sourceHandleType = GradientToolUI.GetHandleType(target);

                switch (sourceHandleType)
                {
                    case GradientToolHandleType.None:
                        break;

                    case GradientToolHandleType.Canvas:
                        // Drawing from the canvas already began in OnUIGestureBegin, so nothing
                        // happens here.
                        break;

                    case GradientToolHandleType.Start:
                    case GradientToolHandleType.End:
                    case GradientToolHandleType.Move:
                        if (this.State == TransactedToolState.Editing)
                        {
                            var currentChanges = this.Changes.NotNull();

                            Point2Double pointerStartPoint = currentChanges.PointerStartPoint;
                            Point2Double pointerEndPoint = currentChanges.PointerEndPoint;

                            // Example: gesture begin (100,100), drag begin (104,101) gives a delta
                            // of (4,1). With the End handle, only the end point moves by (4,1).
                            var delta = pointCanvas - this.gestureBeginCanvasPt;

                            GetWhichHandlesAffected(sourceHandleType, out bool isStartPointAffected, out bool isEndPointAffected);

                            Point2Double newPointerStartPoint = pointerStartPoint;
                            if (isStartPointAffected)
                            {
                                newPointerStartPoint = Point2Double.Offset(newPointerStartPoint, delta);
                            }

                            Point2Double newPointerEndPoint = pointerEndPoint;
                            if (isEndPointAffected)
                            {
                                newPointerEndPoint = Point2Double.Offset(newPointerEndPoint, delta);
                            }

                            // The current ShouldConstrainAngle value is copied in, so a Shift held
                            // at drag start takes effect right away.
                            var newChanges = new GradientToolChanges(
                                currentChanges.DrawingSettingsValues,
                                newPointerStartPoint, 
                                newPointerEndPoint,
                                currentChanges.ReverseColors,
                                this.ShouldConstrainAngle,
                                isStartPointAffected && !isEndPointAffected,
                                isEndPointAffected && !isStartPointAffected);

                            this.pointerInputEditingAgent.TransactionToken.Changes = newChanges;
                        }

                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(sourceHandleType, $"{nameof(sender)}.({nameof(GradientToolUI)}.{nameof(GradientToolUI.HandleType)})");
                }
            }
        }

        /// <summary>
        /// Updates the active session on every pointer move and advances lastDragCanvasPt before
        /// doing any work.
        /// </summary>
        private void OnUIDragMove(object sender, PointerEventArgs e)
        {
            if (e.Source is not UIElement target)
            {
                return;
            }
            else
            {
                Point2Double pointCanvas = e.GetPoint(this.UI).Position;
                Point2Double lastPointCanvas = lastDragCanvasPt;
                this.lastDragCanvasPt = pointCanvas;

                var sourceHandleType = GradientToolUI.GetHandleType(target);

                switch (sourceHandleType)
                {
                    case GradientToolHandleType.None:
                        break;

                    case GradientToolHandleType.Canvas:
                    case GradientToolHandleType.Start:
                    case GradientToolHandleType.End:
                    case GradientToolHandleType.Move:

                        // While drawing, only the end point follows the pointer. The start point
                        // stays where the gesture began.
                        if (this.State == TransactedToolState.Drawing && this.pointerInputDrawingAgent.IsActive)
                        {
                            var currentChanges = this.Changes.NotNull();

                            var newChanges = new GradientToolChanges(
                                currentChanges.DrawingSettingsValues,
                                currentChanges.PointerStartPoint,
                                pointCanvas, 
                                currentChanges.ReverseColors,
                                this.ShouldConstrainAngle,
                                false,
                                true);

                            this.pointerInputDrawingAgent.TransactionToken.Changes = newChanges;
                        }
                        else if (this.State == TransactedToolState.Editing && this.pointerInputEditingAgent.IsActive)
                        {
                            var currentChanges = this.Changes.NotNull();
                            // Editing uses the movement since the previous event, not since the
                            // gesture began. Example: last (110,100), now (112,97) gives (2,-3)
                            // added to each affected point.
                            var delta = pointCanvas - lastPointCanvas;

                            GetWhichHandlesAffected(sourceHandleType, out bool isStartPointAffected, out bool isEndPointAffected);

                            Point2Double pointerStartPoint =  currentChanges.PointerStartPoint;
                            Point2Double pointerEndPoint = currentChanges.PointerEndPoint;

                            Point2Double newPointerStartPoint = pointerStartPoint;
                            if (isStartPointAffected)
                            {
                                newPointerStartPoint = Point2Double.Offset(newPointerStartPoint, delta);
                            }

                            Point2Double newPointerEndPoint = pointerEndPoint;
                            if (isEndPointAffected)
                            {
                                newPointerEndPoint = Point2Double.Offset(newPointerEndPoint, delta);
                            }

                            var newChanges = new GradientToolChanges(
                                currentChanges.DrawingSettingsValues,
                                newPointerStartPoint, 
                                newPointerEndPoint,
                                currentChanges.ReverseColors,
                                this.ShouldConstrainAngle,
                                isStartPointAffected && !isEndPointAffected,
                                isEndPointAffected && !isStartPointAffected);

                            this.pointerInputEditingAgent.TransactionToken.Changes = newChanges;
                        }

                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(sourceHandleType, $"{nameof(sender)}.({nameof(GradientToolUI)}.{nameof(GradientToolUI.HandleType)})");
                }
            }
        }

        /// <summary>
        /// Finishes the active session when the drag ends, then resets the drag point.
        /// </summary>
        private void OnUIDragEnd(object sender, PointerEventArgs e)
        {
            if (e.Source is not UIElement target)
            {
                return;
            }
            else
            {
                if (this.pointerInputDrawingAgent.IsActive || this.pointerInputEditingAgent.IsActive)
                {
                    _ = e.GetPoint(this.UI).Position;
                    var sourceHandleType = GradientToolUI.GetHandleType(target);

                    switch (sourceHandleType)
                    {
                        case GradientToolHandleType.None:
                            break;

                        case GradientToolHandleType.Canvas:
                        case GradientToolHandleType.Start:
                        case GradientToolHandleType.End:
                        case GradientToolHandleType.Move:
                            var currentChanges = this.Changes.NotNull();

                            // The resolved gradient points become the pointer points, and angle
                            // constraint and both editing flags are cleared. This keeps the final
                            // gradient as shown while the pointer was down.
                            var endedChanges = new GradientToolChanges(
                                currentChanges.DrawingSettingsValues,
                                currentChanges.GradientStartPoint,
                                currentChanges.GradientEndPoint,
                                currentChanges.ReverseColors,
                                false,
                                false,
                                false);

                            // Only the agent whose state matches is ended; each branch leaves the
                            // tool Dirty.
                            if (this.State == TransactedToolState.Drawing && this.pointerInputDrawingAgent.IsActive)
                            {
                                this.pointerInputDrawingAgent.TransactionToken.Changes = endedChanges;
                                this.pointerInputDrawingAgent.TransactionToken.End();
                                this.VerifyState(TransactedToolState.Dirty);
                            }
                            else if (this.State == TransactedToolState.Editing && this.pointerInputEditingAgent.IsActive)
                            {
                                this.pointerInputEditingAgent.TransactionToken.Changes = endedChanges;
                                this.pointerInputEditingAgent.TransactionToken.End();
                                this.VerifyState(TransactedToolState.Dirty);
                            }

                            break;

                        default:
                            throw ExceptionUtil.InvalidEnumArgumentException(sourceHandleType, $"{nameof(sender)}.({nameof(GradientToolUI)}.{nameof(GradientToolUI.HandleType)})");
                    }
                }

                // Positive infinity marks that no drag is in progress until OnUIDragBegin sets a
                // real point.
                this.lastDragCanvasPt = Point2Double.PositiveInfinity;
            }
        }

        private void OnUIGestureEnd(object sender, RoutedEventArgs e)
        {
            if (e.Source is not UIElement target)
            {
                return;
            }
            else
            {
                GradientToolUI.GetHandleType(target);
            }
        }

        /// <summary>
        /// The Handled check lets only the first handler act on a request. This one cancels the
        /// drawing token and marks the request handled.
        /// </summary>
        private void OnPointerInputDrawingAgentCancelRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                this.pointerInputDrawingAgent.TransactionToken.Cancel();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Ends the drawing token, keeping the gradient, unless another handler already dealt with
        /// the request.
        /// </summary>
        private void OnPointerInputDrawingAgentEndRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                this.pointerInputDrawingAgent.TransactionToken.End();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Cancels the current edit unless the request was already handled.
        /// </summary>
        private void OnPointerInputEditingAgentCancelRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                this.pointerInputEditingAgent.TransactionToken.Cancel();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Ends the current edit, keeping it, unless the request was already handled.
        /// </summary>
        private void OnPointerInputEditingAgentEndRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                this.pointerInputEditingAgent.TransactionToken.End();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Lets txHandler react before the base tool deactivates.
        /// </summary>
        protected override void OnDeactivating()
        {
            this.txHandler.RelayDeactivating();
            base.OnDeactivating();
        }

        /// <summary>
        /// After the relay, drops both agents and removes the UI handlers added in
        /// OnPresentationSourceInitialized.
        /// </summary>
        protected override void OnDeactivated()
        {
            this.txHandler.RelayDeactivated();
            this.pointerInputDrawingAgent = null;
            this.pointerInputEditingAgent = null;

            // A new delegate built from the same target and method compares equal to the one
            // added, so these calls remove the original handlers.
            this.UI.RemoveHandler(ToolUICanvas.GestureBeginEvent, new PointerEventHandler(this.OnUIGestureBegin));
            this.UI.RemoveHandler(ToolUICanvas.ClickedEvent, new PointerEventHandler(this.OnUIClicked));
            this.UI.RemoveHandler(ToolUICanvas.DragBeginEvent, new PointerEventHandler(this.OnUIDragBegin));
            this.UI.RemoveHandler(ToolUICanvas.DragMoveEvent, new PointerEventHandler(this.OnUIDragMove));
            this.UI.RemoveHandler(ToolUICanvas.DragEndEvent, new PointerEventHandler(this.OnUIDragEnd));
            this.UI.RemoveHandler(ToolUICanvas.GestureEndEvent, new RoutedEventHandler(this.OnUIGestureEnd));

            base.OnDeactivated();
        }

        /// <summary>
        /// Draws a new dither seed each time the tool leaves Idle, before the base class handles
        /// the change. Later states in the same session keep that seed.
        /// </summary>
        protected override void OnStateChanged(TransactedToolState oldValue, TransactedToolState newValue)
        {
            if (oldValue == TransactedToolState.Idle)
            {
                this.ditherSeed = (uint)RandomUtil.ThreadInstance.Next();
            }

            base.OnStateChanged(oldValue, newValue);
        }

        /// <summary>
        /// txHandler hears of each change before the base class, so its rendering can follow the
        /// new changes.
        /// </summary>
        protected override void OnChangesChanged(GradientToolChanges? oldChanges, GradientToolChanges? newChanges)
        {
            this.txHandler.RelayChangesChanged(oldChanges, newChanges);
            base.OnChangesChanged(oldChanges, newChanges);
        }

        /// <summary>
        /// Commits through txHandler under the tool's history name and icon; the returned memento
        /// may be null.
        /// </summary>
        protected override HistoryMemento? OnCommitChanges(GradientToolChanges changes)
        {
            return this.txHandler.RelayCommitChanges(changes, this.CommitHistoryMementoName, this.Image);
        }

        /// <summary>
        /// Whether the gradient angle should be constrained. The setter must run on the tool's
        /// thread.
        /// </summary>
        internal bool ShouldConstrainAngle
        {
            get => this.shouldConstrainAngle;
            set
            {
                this.VerifyAccess();

                // Only an actual change re-issues the current changes, so repeated key-down events
                // for a held Shift do nothing more.
                if (value != this.shouldConstrainAngle)
                {
                    this.shouldConstrainAngle = value;

                    TransactedToolChangesToken<GradientToolChanges>? token = null;
                    // The token is chosen from whichever agent matches the current state. If
                    // neither matches, it stays null and no new changes are sent.
                    if (this.State == TransactedToolState.Drawing && this.pointerInputDrawingAgent.IsActive)
                    {
                        token = this.pointerInputDrawingAgent.TransactionToken;
                    }
                    else if (this.State == TransactedToolState.Editing && this.pointerInputEditingAgent.IsActive)
                    {
                        token = this.pointerInputEditingAgent.TransactionToken;
                    }

                    if (token.IsActive())
                    {
                        var currentChanges = this.Changes.NotNull();

                        // Copies the points and editing flags unchanged and replaces only the
                        // constraint flag, so the gradient updates without waiting for pointer
                        // movement.
                        var newChanges = new GradientToolChanges(
                            currentChanges.DrawingSettingsValues,
                            currentChanges.PointerStartPoint,
                            currentChanges.PointerEndPoint,
                            currentChanges.ReverseColors,
                            this.shouldConstrainAngle,
                            currentChanges.IsEditingStartPoint,
                            currentChanges.IsEditingEndPoint);

                        token.Changes = newChanges;
                    }
                }
            }
        }

        /// <summary>
        /// Pressing Shift turns angle constraint on before the base class sees the key.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ShiftKey)
            {
                this.ShouldConstrainAngle = true;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Releasing Shift turns angle constraint off.
        /// </summary>
        protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ShiftKey)
            {
                this.ShouldConstrainAngle = false;
            }

            base.OnKeyUp(e);
        }

        Selection IBitmapLayerTransactionHandlerHost<GradientTool, GradientToolChanges>.Selection => this.Selection;
        AppSettings.ToolsSection IBitmapLayerTransactionHandlerHost<GradientTool, GradientToolChanges>.ToolSettings => this.ToolSettings;
        Document IBitmapLayerTransactionHandlerHost<GradientTool, GradientToolChanges>.Document => this.Document;

        /// <summary>
        /// The cast throws InvalidCastException if the active layer is not a BitmapLayer.
        /// </summary>
        BitmapLayer IBitmapLayerTransactionHandlerHost<GradientTool, GradientToolChanges>.ActiveLayer => (BitmapLayer)this.ActiveLayer;
        int IBitmapLayerTransactionHandlerHost<GradientTool, GradientToolChanges>.ActiveLayerIndex => this.ActiveLayerIndex;
        /// <summary>
        /// The document workspace serves as the history workspace that txHandler writes commits to.
        /// </summary>
        IHistoryWorkspace IBitmapLayerTransactionHandlerHost<GradientTool, GradientToolChanges>.HistoryWorkspace => this.DocumentWorkspace;

        /// <summary>
        /// Uses the handler's default bounds for the area affected between two sets of changes.
        /// </summary>
        RectInt32 IBitmapLayerTransactionHandlerHost<GradientTool, GradientToolChanges>.GetDifferentialMaxBounds(GradientToolChanges oldChanges, GradientToolChanges newChanges)
        {
            return this.txHandler.GetDefaultDifferentialMaxBounds(oldChanges, newChanges);
        }

        /// <summary>
        /// This tool supplies no content clip; every call throws NotSupportedException.
        /// </summary>
        void IBitmapLayerTransactionHandlerHost<GradientTool, GradientToolChanges>.GetContentClip(GradientToolChanges changes, out RectInt32 clipRect, out Result<IBitmapSource<ColorAlpha8>> lazyClipMaskSource)
        {
            throw new NotSupportedException();
        }
    }
}
