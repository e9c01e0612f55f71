/*
 * Implements an interactive shape tool on top of a transacted presentation tool: a canvas drag
 * draws a new shape, handle drags edit its endpoints or shape properties, and the transform
 * control edits its transform (except through the Scale handle), until a canvas click or a new
 * canvas drag commits it. Each gesture builds a fresh ShapesToolChanges and assigns it to the
 * transaction token of one of four agents, split by pointer versus transform-control input and by
 * drawing versus editing. Shift and Alt set constraint and centering flags that are copied into
 * the live changes while a pointer transaction runs. Coercion hooks fill in per-shape property
 * values, OnChangesChanged mirrors changes into the UI's transform control, and a
 * BitmapLayerTransactionHandler, fed through the explicit host interface at the end, renders
 * interior and outline layers and builds the history memento.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using PaintDotNet.AppModel;
using PaintDotNet.Collections;
using PaintDotNet.Controls;
using PaintDotNet.Data;
using PaintDotNet.Editing;
using PaintDotNet.Effects;
using PaintDotNet.Functional;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Text;
using PaintDotNet.Input;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rasterization;
using PaintDotNet.Shapes;
using PaintDotNet.Threading;
using PaintDotNet.UI;
using PaintDotNet.UI.Media;
using PaintDotNet.UI.Input;
using PaintDotNet.Tools.Controls;
using PaintDotNet.ObjectModel;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;

namespace PaintDotNet.Tools.Shapes
{
    internal abstract class ShapesToolBase
        : PresentationBasedTool<ShapesToolBase, ShapesToolChanges>,
          IBitmapLayerTransactionHandlerHost<ShapesToolBase, ShapesToolChanges>
    {
        /// <summary>
        /// Shape-specific toolbar items given by the subclass, kept so
        /// UpdateToolBarConfigStripItems can rebuild the full set each time the shape changes.
        /// </summary>
        private ToolBarConfigItems shapeToolBarConfigItems;
        /// <summary>
        /// The four agents are created in OnActivated and set to null in OnDeactivated, so every
        /// member that reads them must only run while the tool is active. Pointer agents carry
        /// canvas and handle drags; UI agents carry edits started from the transform control.
        /// </summary>
        private TransactedToolDrawingAgent<ShapesToolChanges> pointerInputDrawingAgent;
        private TransactedToolEditingAgent<ShapesToolChanges> pointerInputEditingAgent;
        private TransactedToolDrawingAgent<ShapesToolChanges> uiDrawingAgent;
        private TransactedToolEditingAgent<ShapesToolChanges> uiEditingAgent;

        #region Construction

        /// <summary>
        /// Supplied by each subclass; its Value is the current shape and its ValueChoices is the
        /// list that the next/previous shape hotkeys cycle through.
        /// </summary>
        protected abstract StaticListChoiceSetting<ShapeInfo> ShapeSetting { get; }

        /// <summary>
        /// The base receives the subclass items together with antialiasing, blend mode, brush fill
        /// and brush size; after activation UpdateToolBarConfigStripItems replaces that set with
        /// one derived from the current shape.
        /// </summary>
        public ShapesToolBase(
            DocumentWorkspace docWorkspace,
            string toolBarImageResName,
            string name,
            string helpTextInitial,
            char hotKey,
            ToolBarConfigItems shapeToolBarConfigItems)
            : base(
                  docWorkspace,
                  toolBarImageResName,
                  name,
                  helpTextInitial,
                  hotKey,
                  false,
                  shapeToolBarConfigItems |
                  ToolBarConfigItems.Antialiasing |
                  ToolBarConfigItems.BlendMode |
                  ToolBarConfigItems.BrushFill |
                  ToolBarConfigItems.BrushSize,
                  true)
        {
            this.shapeToolBarConfigItems = shapeToolBarConfigItems;
            // The transaction handler takes this tool as its host, so it reads selection,
            // document, layer and content settings through the explicit interface members at the
            // end of the class.
            this.txHandler = new(this);
        }

        /// <summary>
        /// Narrows the base UI to ShapesToolUI; CreateUI always assigns a ShapesToolUI, so the cast
        /// holds whenever UI is non-null.
        /// </summary>
        public new ShapesToolUI UI
        {
            get => (ShapesToolUI)base.UI;
            set => base.UI = value;
        }

        /// <summary>
        /// Mirrors whether Shift is held; read when a drawing or endpoint edit begins and pushed
        /// into live changes by the setter.
        /// </summary>
        private bool shouldConstrain;

        private bool ShouldConstrain
        {
            get => this.shouldConstrain;

            set
            {
                // Re-publishing changes while a transaction runs makes the shape preview react to
                // Shift as soon as it is pressed or released, without waiting for the next pointer
                // move.
                this.VerifyAccess();

                if (value != this.shouldConstrain)
                {
                    this.shouldConstrain = value;

                    // Only a pointer-driven drawing or editing transaction is updated;
                    // transform-control edits and an idle or dirty tool just keep the new field
                    // value.
                    TransactedToolChangesToken<ShapesToolChanges>? transactionToken =
                        (this.State == TransactedToolState.Drawing)
                        ? this.pointerInputDrawingAgent.IsActive ? this.pointerInputDrawingAgent.TransactionToken : null
                        : (this.State == TransactedToolState.Editing)
                        ? this.pointerInputEditingAgent.IsActive ? this.pointerInputEditingAgent.TransactionToken : null
                        : null;

                    if (transactionToken.IsActive())
                    {
                        ShapesToolChanges oldChanges = this.Changes;

                        // Copies every field of the current changes and replaces only the
                        // constraint flag (the eighth argument).
                        ShapesToolChanges newChanges =
                            new (
                                oldChanges.DrawingSettingsValues,
                                oldChanges.ShapeInfoSettingPath,
                                oldChanges.AllShapePropertyValues,
                                oldChanges.PointerStartPoint,
                                oldChanges.PointerEndPoint,
                                oldChanges.ShouldApplySnapping,
                                oldChanges.ShouldDrawCentered,
                                value,
                                oldChanges.IsEditingStartPoint,
                                oldChanges.IsEditingEndPoint,
                                oldChanges.WhichUserColor,
                                oldChanges.Transform,
                                oldChanges.RotationAnchorOffset);

                        transactionToken.Changes = newChanges;
                    }
                }
            }
        }

        private bool shouldDrawCentered;

        /// <summary>
        /// Mirrors whether Alt is held; unlike ShouldConstrain it is only pushed into a live
        /// pointer drawing transaction, because endpoint editing forces centering off.
        /// </summary>
        private bool ShouldDrawCentered
        {
            get => this.shouldDrawCentered;

            set
            {
                this.VerifyAccess();

                if (value != this.shouldDrawCentered)
                {
                    this.shouldDrawCentered = value;

                    TransactedToolChangesToken<ShapesToolChanges>? transactionToken =
                        (this.State == TransactedToolState.Drawing)
                        ? this.pointerInputDrawingAgent.IsActive ? this.pointerInputDrawingAgent.TransactionToken : null
                        : null;

                    if (transactionToken.IsActive())
                    {
                        ShapesToolChanges oldChanges = this.Changes;

                        // Copies every field and replaces only the centered flag (the seventh
                        // argument).
                        ShapesToolChanges newChanges =
                            new (
                                oldChanges.DrawingSettingsValues,
                                oldChanges.ShapeInfoSettingPath,
                                oldChanges.AllShapePropertyValues,
                                oldChanges.PointerStartPoint,
                                oldChanges.PointerEndPoint,
                                oldChanges.ShouldApplySnapping,
                                value,
                                oldChanges.ShouldApplyConstraint,
                                oldChanges.IsEditingStartPoint,
                                oldChanges.IsEditingEndPoint,
                                oldChanges.WhichUserColor,
                                oldChanges.Transform,
                                oldChanges.RotationAnchorOffset);

                        transactionToken.Changes = newChanges;
                    }
                }
            }
        }

        /// <summary>
        /// Shift toggles constraint and Alt (Keys.Menu) toggles centered drawing; while the pointer
        /// is pressed the Alt event is marked handled so it is not processed further as a normal
        /// Alt press.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.ShiftKey:
                    this.ShouldConstrain = true;
                    break;

                case Keys.Menu:
                    this.ShouldDrawCentered = true;
                    if (this.IsPointerPressed)
                    {
                        e.Handled = true;
                    }

                    break;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Only clears flags, never sets them: if a flag is still true but its modifier is no
        /// longer held (for example because its key-up was delivered elsewhere), it is reset before
        /// a new drawing snapshots the flags.
        /// </summary>
        private void FixupShouldFlags()
        {
            if (this.ShouldConstrain && !this.ModifierKeys.HasFlag(Keys.Shift))
            {
                this.ShouldConstrain = false;
            }

            if (this.ShouldDrawCentered && !this.ModifierKeys.HasFlag(Keys.Alt))
            {
                this.ShouldDrawCentered = false;
            }
        }

        /// <summary>
        /// Hotkeys are swallowed (return true) whenever the tool is inactive, drawing, committing
        /// or has any agent running, so the shape cannot change under an open transaction.
        /// </summary>
        protected override bool OnToolConfigStripHotKey(ToolConfigStripHotKey key)
        {
            if (this.State == TransactedToolState.Inactive ||
                this.State == TransactedToolState.Drawing ||
                this.IsCommitting ||
                this.pointerInputDrawingAgent.IsActive ||
                this.pointerInputEditingAgent.IsActive ||
                this.uiDrawingAgent.IsActive ||
                this.uiEditingAgent.IsActive)
            {
                return true;
            }

            switch (key)
            {
                case ToolConfigStripHotKey.NextShape:
                case ToolConfigStripHotKey.PreviousShape:
                    // Cycles with wraparound: with 5 shapes and the current at index 0, Previous
                    // gives (0 - 1 + 5) % 5 = 4, and Next from index 4 gives (4 + 1 + 5) % 5 = 0.
                    int addend = (key == ToolConfigStripHotKey.NextShape) ? 1 : -1;

                    ShapeInfo current = this.ShapeSetting.Value;
                    IReadOnlyList<ShapeInfo> shapes = this.ShapeSetting.ValueChoices;
                    int currentIndex = shapes.IndexOf(current);
                    int newIndex = (currentIndex + addend + shapes.Count) % shapes.Count;
                    ShapeInfo newShape = shapes[newIndex];
                    // Setting the value raises ValueChanged, which refreshes the toolbar items
                    // through OnToolSettingsShapesShapeValueChanged.
                    this.ShapeSetting.Value = newShape;
                    return true;

                default:
                    return base.OnToolConfigStripHotKey(key);
            }
        }

        /// <summary>
        /// Mirror of OnKeyDown: releasing Shift or Alt clears the matching flag, which also updates
        /// any live pointer transaction.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.ShiftKey:
                    this.ShouldConstrain = false;
                    break;

                case Keys.Menu:
                    this.ShouldDrawCentered = false;
                    if (this.IsPointerPressed)
                    {
                        e.Handled = true;
                    }

                    break;
            }

            base.OnKeyUp(e);
        }
        #endregion

        #region Properties
        protected ShapeInfo ShapeInfo => this.ShapeSetting.Value;
        /// <summary>
        /// Resolved from the setting on every read, so it follows the setting rather than the shape
        /// stored in the current changes.
        /// </summary>
        protected Shape Shape => ShapeManager.GetShape(this.ShapeInfo);
        #endregion

        /// <summary>
        /// The handler's own settings come first, followed by the colors, antialiasing, blend mode,
        /// brush, pen and shape settings that shape changes depend on, including the subclass's
        /// shape setting.
        /// </summary>
        protected override IEnumerable<Setting> OnGetDrawingSettings()
        {
            return this.txHandler.RelayGetDrawingSettings()
                .Concat(
                [
                    ToolSettings.PrimaryColor,
                    ToolSettings.SecondaryColor,
                    ToolSettings.Antialiasing,
                    ToolSettings.BlendMode,
                    ToolSettings.Brush.FillHatchStyle,
                    ToolSettings.Brush.FillType,
                    ToolSettings.Brush.Size,
                    ToolSettings.Pen.StartCap,
                    ToolSettings.Pen.DashStyle,
                    ToolSettings.Pen.EndCap,
                    ToolSettings.Shapes.Radius,
                    this.ShapeSetting,
                    ToolSettings.Shapes.DrawType,
                ]);
        }

        /// <summary>
        /// While a shape exists (drawing, dirty or editing) the status bar shows its width, height,
        /// diagonal and angle; otherwise, or if there are no changes, the base status is used.
        /// </summary>
        protected override void OnGetStatus(
            out ScaledResource<Image>? image,
            out string? text)
        {
            this.VerifyAccess();

            switch (this.State)
            {
                case TransactedToolState.Drawing:
                case TransactedToolState.Dirty:
                case TransactedToolState.Editing:
                    {
                        ShapesToolChanges? changes = this.Changes;

                        if (changes is null)
                        {
                            base.OnGetStatus(out image, out text);
                        }
                        else
                        {
                            string helpTextFormat;
                            string helpTextFormatNoAngle;

                            // Dirty means the shape is waiting to be adjusted, so the Adjustable
                            // texts apply; drawing and editing use the WhileAdjusting texts.
                            if (this.State == TransactedToolState.Dirty)
                            {
                                helpTextFormat = PdnResources.GetString("ShapesTool.HelpText.Adjustable.Format");
                                helpTextFormatNoAngle = PdnResources.GetString("ShapesTool.HelpText.Adjustable.NoAngle.Format");
                            }
                            else
                            {
                                helpTextFormat = PdnResources.GetString("ShapesTool.HelpText.WhileAdjusting.Format");
                                helpTextFormatNoAngle = PdnResources.GetString("ShapesTool.HelpText.WhileAdjusting.NoAngle.Format");
                            }

                            double radAngle = changes.Transform.GetRotationAngle();
                            string helpTextFormatActual;

                            // Angles under 0.00001 radians count as unrotated and select the
                            // format variant without an angle.
                            const double epsilon = 0.00001;

                            helpTextFormatActual = Math.Abs(radAngle) < epsilon
                                ? helpTextFormatNoAngle
                                : helpTextFormat;

                            // Size is measured in the shape's own frame: both base corners go
                            // through the transform, then the bottom-right is rotated back by the
                            // angle around the top-left. For a 100x50 base rotated 90 degrees,
                            // bottom-right (100,50) becomes (-50,100), and rotating it back by -90
                            // degrees gives (100,50), so the reported size is 100x50 rather than
                            // the rotated 50x100.
                            Point2Double baseTopLeft = changes.BaseBounds.TopLeft;
                            Point2Double baseBottomRight = changes.BaseBounds.BottomRight;
                            Point2Double topLeft = changes.Transform.Transform(baseTopLeft);
                            Point2Double bottomRight = changes.Transform.Transform(baseBottomRight);
                            Matrix3x2Double rotationMatrix = Matrix3x2Double.RotationAt(-radAngle, topLeft.X, topLeft.Y);
                            Point2Double axisAlignedBottomRight = rotationMatrix.Transform(bottomRight);
                            RectDouble axisAlignedRect = RectDouble.FromCorners(topLeft, axisAlignedBottomRight);
                        
                            SizeDouble sizeDouble = axisAlignedRect.Size;

                            MeasurementUnit units = AppWorkspace.Units;
                            double widthPixelsPhysical = this.Document.PixelToPhysicalX(sizeDouble.Width, units);
                            double heightPixelsPhysical = this.Document.PixelToPhysicalY(sizeDouble.Height, units);
                            // Despite the name, this is the diagonal in the current units: a
                            // 300x400 shape in pixels gives 500.
                            double diagInInches = Math.Sqrt((widthPixelsPhysical * widthPixelsPhysical) + (heightPixelsPhysical * heightPixelsPhysical));

                            string unitsAbbreviation;
                            string formatPrecision;

                            // Pixels are shown as whole numbers with no abbreviation; every other
                            // unit uses two decimals and its abbreviation resource.
                            if (units == MeasurementUnit.Pixel)
                            {
                                unitsAbbreviation = string.Empty;
                                formatPrecision = "F0";
                            }
                            else
                            {
                                unitsAbbreviation = PdnResources.GetString("MeasurementUnit." + units.ToString() + ".Abbreviation");
                                formatPrecision = "F2";
                            }

                            string unitsPlural = PdnResources.GetString("MeasurementUnit." + units.ToString() + ".Plural");

                            // Arguments are width, unit abbreviation, height, unit abbreviation,
                            // diagonal, plural unit name and the radian value from
                            // GetRotationAngle, in that order, matching the placeholders of both
                            // format resources.
                            string helpText = string.Format(
                                CultureInfo.CurrentCulture,
                                helpTextFormatActual,
                                widthPixelsPhysical.ToString(formatPrecision, CultureInfo.CurrentCulture),
                                unitsAbbreviation,
                                heightPixelsPhysical.ToString(formatPrecision, CultureInfo.CurrentCulture),
                                unitsAbbreviation,
                                diagInInches.ToString("F2", CultureInfo.CurrentCulture),
                                unitsPlural,
                                radAngle.ToString("F2", CultureInfo.CurrentCulture));

                            image = new ScaledResource<Image>(this.Image?.Reference, UIScaleFactor.Legacy);
                            text = helpText;
                        }

                        break;
                    }

                case TransactedToolState.Inactive:
                case TransactedToolState.Idle:
                default:
                    {
                        base.OnGetStatus(out image, out text);
                        break;
                    }
            }
        }

        /// <summary>
        /// The handler is notified first, then the agents are created and wired, then the toolbar
        /// is computed and the shape setting is subscribed to; OnDeactivated undoes these steps.
        /// </summary>
        protected override void OnActivated()
        {
            this.txHandler.RelayActivated();

            this.pointerInputDrawingAgent = new("ShapesTool.pointerInputDrawingAgent");
            this.pointerInputDrawingAgent.CancelRequested += OnPointerInputDrawingAgentCancelRequested;
            this.pointerInputDrawingAgent.EndRequested += OnPointerInputDrawingAgentEndRequested;
            this.pointerInputEditingAgent = new("ShapesTool.pointerInputEditingAgent");
            this.pointerInputEditingAgent.CancelRequested += OnPointerInputEditingAgentCancelRequested;
            this.pointerInputEditingAgent.EndRequested += OnPointerInputEditingAgentEndRequested;

            this.uiDrawingAgent = new("ShapesTool.uiDrawingAgent");
            this.uiDrawingAgent.CancelRequested += OnUIDrawingAgentCancelRequested;
            this.uiDrawingAgent.EndRequested += OnUIDrawingAgentEndRequested;
            this.uiEditingAgent = new("ShapesTool.uiEditingAgent");
            this.uiEditingAgent.CancelRequested += OnUIEditingAgentCancelRequested;
            this.uiEditingAgent.EndRequested += OnUIEditingAgentEndRequested;

            this.UpdateToolBarConfigStripItems();

            this.ShapeSetting.ValueChanged += OnToolSettingsShapesShapeValueChanged;

            base.OnActivated();
        }

        private void OnToolSettingsShapesShapeValueChanged(object? sender, SettingValueChangedEventArgs e)
        {
            this.VerifyAccess();
            this.UpdateToolBarConfigStripItems();
        }

        /// <summary>
        /// When a transaction exists, the toolbar follows the shape in the changes rather than the
        /// setting, so it matches the shape being edited.
        /// </summary>
        private void UpdateToolBarConfigStripItems()
        {
            Shape shape;

            if (this.Changes is null)
            {
                shape = ShapeManager.GetShape(this.ShapeSetting.Value);
            }
            else
            {
                shape = this.Changes.Shape;
            }

            ToolBarConfigItems configItems0 =
                ToolBarConfigItems.Antialiasing |
                ToolBarConfigItems.BlendMode |
                this.shapeToolBarConfigItems;

            IEnumerable<string> shapeGeometrySettingPaths = shape.RenderSettingPaths;

            // Brush size is only added when the shape lists Brush.Size among its render setting
            // paths, unlike the fixed set passed to the base constructor.
            ToolBarConfigItems shapeProperties = GetToolBarConfigItemsFromShapeGeometrySettingPaths(shapeGeometrySettingPaths);

            ToolBarConfigItems configItems1 =
                configItems0 |
                ToolBarConfigItems.BrushFill |
                shapeProperties;

            this.ToolBarConfigItems = configItems1;
        }

        /// <summary>
        /// Maps each render setting path to one toolbar item and ORs them together; an empty
        /// sequence gives None, duplicates are harmless, and any path outside the seven known ones
        /// throws InternalErrorException, so every shape may only list these paths.
        /// </summary>
        private ToolBarConfigItems GetToolBarConfigItemsFromShapeGeometrySettingPaths(IEnumerable<string> settingPaths)
        {
            ToolBarConfigItems ret = ToolBarConfigItems.None;

            foreach (string path in settingPaths)
            {
                if (string.Equals(
                        path, ToolSettings.Brush.Size.Path,
                        SettingPath.PathEqualityComparison))
                {
                    ret |= ToolBarConfigItems.BrushSize;
                }
                else if (string.Equals(
                             path, ToolSettings.Pen.StartCap.Path,
                             SettingPath.PathEqualityComparison))
                {
                    ret |= ToolBarConfigItems.PenStartCap;
                }
                else if (string.Equals(
                             path, ToolSettings.Pen.DashStyle.Path,
                             SettingPath.PathEqualityComparison))
                {
                    ret |= ToolBarConfigItems.PenDashStyle;
                }
                else if (string.Equals(
                             path, ToolSettings.Pen.EndCap.Path,
                             SettingPath.PathEqualityComparison))
                {
                    ret |= ToolBarConfigItems.PenEndCap;
                }
                else if (string.Equals(
                             path, ToolSettings.Shapes.Radius.Path,
                             SettingPath.PathEqualityComparison))
                {
                    ret |= ToolBarConfigItems.Radius;
                }
                else if (string.Equals(
                             path, ToolSettings.Shapes.DrawType.Path,
                             SettingPath.PathEqualityComparison))
                {
                    ret |= ToolBarConfigItems.ShapeDrawType;
                }
                else if (string.Equals(
                             path, ToolSettings.Shapes.CurveType.Path,
                             SettingPath.PathEqualityComparison))
                {
                    ret |= ToolBarConfigItems.LineCurveShapeType;
                }
                else
                {
                    throw new InternalErrorException();
                }
            }

            return ret;
        }

        /// <summary>
        /// Each of the eight agent handlers acts only if no earlier listener handled the request,
        /// then marks it handled so the transaction is cancelled or ended exactly once.
        /// </summary>
        private void OnPointerInputDrawingAgentCancelRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                this.pointerInputDrawingAgent.TransactionToken.Cancel();
                e.Handled = true;
            }
        }

        private void OnPointerInputDrawingAgentEndRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                this.pointerInputDrawingAgent.TransactionToken.End();
                e.Handled = true;
            }
        }

        private void OnPointerInputEditingAgentCancelRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                this.pointerInputEditingAgent.TransactionToken.Cancel();
                e.Handled = true;
            }
        }

        private void OnPointerInputEditingAgentEndRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                this.pointerInputEditingAgent.TransactionToken.End();
                e.Handled = true;
            }
        }

        private void OnUIDrawingAgentCancelRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                this.uiDrawingAgent.TransactionToken.Cancel();
                e.Handled = true;
            }
        }

        private void OnUIDrawingAgentEndRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                this.uiDrawingAgent.TransactionToken.End();
                e.Handled = true;
            }
        }

        private void OnUIEditingAgentCancelRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                this.uiEditingAgent.TransactionToken.Cancel();
                e.Handled = true;
            }
        }

        private void OnUIEditingAgentEndRequested(object? sender, HandledEventArgs e)
        {
            if (!e.Handled)
            {
                this.uiEditingAgent.TransactionToken.End();
                e.Handled = true;
            }
        }

        #region UI management
        /// <summary>
        /// The UI can only be built once a presentation source exists; CreateUI runs before the
        /// base so the UI is in place when the base continues.
        /// </summary>
        protected override void OnPresentationSourceInitialized()
        {
            this.CreateUI();
            base.OnPresentationSourceInitialized();
        }

        /// <summary>
        /// Replaces any existing UI, routes canvas gesture events and transform-control events to
        /// this tool, and, if a transaction already exists, seeds the transform control from the
        /// current changes the same way OnChangesChanged does.
        /// </summary>
        private void CreateUI()
        {
            if (this.UI is not null)
            {
                this.DestroyUI();
            }

            ShapesToolUI ret = new ShapesToolUI();
            ret.Tool = this;

            ret.AddHandler(ToolUICanvas.GestureBeginEvent, new PointerEventHandler(this.OnUIGestureBegin));
            ret.AddHandler(ToolUICanvas.ClickedEvent, new PointerEventHandler(this.OnUIClicked));
            ret.AddHandler(ToolUICanvas.DragBeginEvent, new PointerEventHandler(this.OnUIDragBegin));
            ret.AddHandler(ToolUICanvas.DragMoveEvent, new PointerEventHandler(this.OnUIDragMove));
            ret.AddHandler(ToolUICanvas.DragEndEvent, new PointerEventHandler(this.OnUIDragEnd));
            ret.AddHandler(ToolUICanvas.GestureEndEvent, new RoutedEventHandler(this.OnUIGestureEnd));

            ret.TransformEditingBegin += OnUITransformEditingBegin;
            ret.TransformEditingCancelled += OnUITransformEditingCancelled;
            ret.TransformEditChanged += OnUITransformEditChanged;
            ret.TransformEditingFinished += OnUITransformEditingFinished;

            // Initialize state management.
            if (this.Changes is not null)
            {
                ret.TransformBaseBounds = this.Changes.BaseBounds;
                ret.TransformBaseTransform = Transform.Identity;
                // The shape's whole transform is presented as the delta over an identity base
                // transform, frozen before it is handed to the UI.
                ret.TransformDeltaTransform = new MatrixTransform(
                    this.Changes.Transform).EnsureFrozen();

                ret.TransformRotationAnchorOffset = this.Changes.RotationAnchorOffset;
            }

            this.UI = ret;
        }

        /// <summary>
        /// Unhooks every handler that CreateUI attached and clears UI; does nothing if no UI
        /// exists.
        /// </summary>
        private void DestroyUI()
        {
            if (this.UI is null)
            {
                return;
            }

            this.UI.RemoveHandler(ToolUICanvas.GestureBeginEvent, new PointerEventHandler(this.OnUIGestureBegin));
            this.UI.RemoveHandler(ToolUICanvas.ClickedEvent, new PointerEventHandler(this.OnUIClicked));
            this.UI.RemoveHandler(ToolUICanvas.DragBeginEvent, new PointerEventHandler(this.OnUIDragBegin));
            this.UI.RemoveHandler(ToolUICanvas.DragMoveEvent, new PointerEventHandler(this.OnUIDragMove));
            this.UI.RemoveHandler(ToolUICanvas.DragEndEvent, new PointerEventHandler(this.OnUIDragEnd));
            this.UI.RemoveHandler(ToolUICanvas.GestureEndEvent, new RoutedEventHandler(this.OnUIGestureEnd));

            this.UI.TransformEditingBegin -= OnUITransformEditingBegin;
            this.UI.TransformEditingCancelled -= OnUITransformEditingCancelled;
            this.UI.TransformEditChanged -= OnUITransformEditChanged;
            this.UI.TransformEditingFinished -= OnUITransformEditingFinished;

            this.UI = null;
        }

        /// <summary>
        /// The gesture start point anchors new drawings and shape-property drags, which are
        /// measured from it; the last drag point anchors endpoint drags, which move by the step
        /// since the previous event.
        /// </summary>
        private Point2Double gestureBeginCanvasPt;
        private Point2Double lastDragCanvasPt;

        private void OnUIGestureBegin(object? sender, PointerEventArgs e)
        {
            if (e.Source is not UIElement elem)
            {
                return;
            }

            Point2Double beginPosition = e.GetPoint(this.UI!).Position;
            this.gestureBeginCanvasPt = beginPosition;
            this.lastDragCanvasPt = beginPosition;

            // Set a fallback for when the cursor is over the canvas, but not over a handle.
            if (TransformControl.GetTransformHandleType(elem) == default) // Canvas has no handle type
            {
                // Elements without a transform handle type are tagged as Canvas here, so the click
                // and drag handlers below route them to the drawing and commit branches.
                ShapesToolUI.SetHandleType(elem, ShapesToolHandleType.Canvas);
            }
        }

        private void OnUIClicked(object? sender, PointerEventArgs e)
        {
            if (e.Source is not UIElement elem)
            {
                return;
            }

            bool commitAndReturn = false;
            ShapesToolHandleType handleType = ShapesToolUI.GetHandleType(elem);

            // Only a click on the canvas commits; clicks on handles leave the shape adjustable.
            if (handleType == ShapesToolHandleType.Canvas)
            {
                commitAndReturn = true;
            }

            if (commitAndReturn && this.State == TransactedToolState.Dirty)
            {
                this.CommitChanges();
                this.VerifyState(TransactedToolState.Idle);
            }
        }

        /// <summary>
        /// Dispatches on the handle type under the pointer: canvas drags may finish the current
        /// shape and start a new one, while property and endpoint drags start a pointer editing
        /// transaction on a dirty shape.
        /// </summary>
        private void OnUIDragBegin(object? sender, PointerEventArgs e)
        {
            if (e.Source is not UIElement elem)
            {
                return;
            }

            Point2Double cursorCanvasPos = e.GetPoint(this.UI!).Position;
            ShapesToolHandleType handleType = ShapesToolUI.GetHandleType(elem);

            switch (handleType)
            {
                case ShapesToolHandleType.Canvas:
                    // The state is advanced step by step within one event: a non-UI edit is ended
                    // (Editing to Dirty), a dirty shape is committed (Dirty to Idle), and only
                    // then can a new drawing begin from Idle.
                    if (this.State == TransactedToolState.Editing && !this.uiEditingAgent.IsActive)
                    {
                        this.RequestEndEditing();
                    }

                    if (this.State == TransactedToolState.Dirty)
                    {
                        this.CommitChanges();
                        this.VerifyState(TransactedToolState.Idle);
                    }

                    if (this.State == TransactedToolState.Idle)
                    {
                        // Dragging with the right button draws with the secondary color; any other
                        // button uses the primary color.
                        bool isPrimary = e.RightButton == PointerButtonState.Up;
                        this.FixupShouldFlags();

                        // Starts with both points at the gesture start, snapping on, the current
                        // Alt and Shift flags, the end point marked as the one being edited, no
                        // shape property values yet and an identity transform.
                        ShapesToolChanges? beginDrawingChanges =
                            new (
                                this.DrawingSettingsValues,
                                this.ShapeSetting.Path,
                                null,
                                this.gestureBeginCanvasPt,
                                this.gestureBeginCanvasPt,
                                true,
                                this.ShouldDrawCentered,
                                this.ShouldConstrain,
                                false,
                                true,
                                isPrimary ? WhichUserColor.Primary : WhichUserColor.Secondary,
                                Matrix3x2Double.Identity);

                        string shapeString = this.GetShapeString(
                            beginDrawingChanges.Shape,
                            PdnResources.GetString("ShapesTool.BeginDrawing.HistoryMementoName.Format"));

                        // 16 DIPs are scaled to the current UI scale before picking the shape's
                        // icon, for example 32 pixels at 200 percent.
                        const int normalDipsToPixelsOffset = 16;
                        int dipsToPixelsOffset = UIScaleFactor.Current.ConvertDipsToPixelsInt(normalDipsToPixelsOffset);

                        ImageResource imageResource = beginDrawingChanges.Shape.GetImageResourcePx(dipsToPixelsOffset);

                        this.BeginDrawing(this.pointerInputDrawingAgent, beginDrawingChanges, shapeString, imageResource);
                    }

                    break;

                case ShapesToolHandleType.ShapeProperty:
                    // Any running edit is ended first, and property editing only starts from
                    // Dirty, so a failed or refused end leaves the drag without effect.
                    if (this.State == TransactedToolState.Editing)
                    {
                        this.RequestEndEditing();
                    }

                    if (this.State != TransactedToolState.Dirty)
                    {
                        break;
                    }

                    this.BeginEditing(this.pointerInputEditingAgent);
                    break;

                case ShapesToolHandleType.StartPoint:
                case ShapesToolHandleType.EndPoint:
                    {
                        if (this.State == TransactedToolState.Editing)
                        {
                            this.RequestEndEditing();
                        }

                        if (this.State != TransactedToolState.Dirty)
                        {
                            break;
                        }

                        bool startPoint = handleType == ShapesToolHandleType.StartPoint;
                        bool endPoint = handleType == ShapesToolHandleType.EndPoint;
                        // The token only exists once BeginEditing has run, so the changes marking
                        // which endpoint is edited, together with the current Shift state, are
                        // assigned right after it.
                        ShapesToolChanges oldChanges = this.Changes;

                        ShapesToolChanges newChanges =
                            new (
                                oldChanges.DrawingSettingsValues,
                                oldChanges.ShapeInfoSettingPath,
                                oldChanges.AllShapePropertyValues,
                                oldChanges.PointerStartPoint,
                                oldChanges.PointerEndPoint,
                                oldChanges.ShouldApplySnapping,
                                oldChanges.ShouldDrawCentered,
                                this.ShouldConstrain,
                                startPoint,
                                endPoint,
                                oldChanges.WhichUserColor,
                                oldChanges.Transform,
                                oldChanges.RotationAnchorOffset);

                        this.BeginEditing(this.pointerInputEditingAgent);
                        this.pointerInputEditingAgent.TransactionToken.Changes = newChanges;

                        break;
                    }

                case ShapesToolHandleType.None:
                    break;

                default:
                    // Any handle type outside the enum's handled values is treated as a
                    // programming error.
                    throw ExceptionUtil.InvalidEnumArgumentException(handleType, nameof(handleType));
            }

            // Recorded after every branch so the next DragMove measures its endpoint step from
            // here.
            this.lastDragCanvasPt = cursorCanvasPos;
        }

        private void OnUIDragMove(object? sender, PointerEventArgs e)
        {
            if (e.Source is not UIElement elem)
            {
                return;
            }

            Point2Double cursorCanvasPos = e.GetPoint(this.UI!).Position;
            ShapesToolHandleType handleType = ShapesToolUI.GetHandleType(elem);

            switch (handleType)
            {
                case ShapesToolHandleType.Canvas:
                    // Only the end point follows the cursor while drawing; the start stays at the
                    // gesture start and the flags decide how the two are interpreted.
                    if (this.State != TransactedToolState.Drawing || !this.pointerInputDrawingAgent.IsActive)
                    {
                        break;
                    }

                    ShapesToolChanges oldDrawingChanges = this.Changes;

                    ShapesToolChanges newDrawingChanges =
                        new (
                            oldDrawingChanges.DrawingSettingsValues,
                            oldDrawingChanges.ShapeInfoSettingPath,
                            oldDrawingChanges.AllShapePropertyValues,
                            oldDrawingChanges.PointerStartPoint,
                            cursorCanvasPos,
                            oldDrawingChanges.ShouldApplySnapping,
                            oldDrawingChanges.ShouldDrawCentered,
                            oldDrawingChanges.ShouldApplyConstraint,
                            oldDrawingChanges.IsEditingStartPoint,
                            oldDrawingChanges.IsEditingEndPoint,
                            oldDrawingChanges.WhichUserColor,
                            oldDrawingChanges.Transform,
                            oldDrawingChanges.RotationAnchorOffset);

                    this.pointerInputDrawingAgent.TransactionToken.Changes = newDrawingChanges;

                    break;

                case ShapesToolHandleType.ShapeProperty:
                    {
                        if (this.State != TransactedToolState.Editing || !this.pointerInputEditingAgent.IsActive)
                        {
                            break;
                        }

                        ShapesToolChanges oldChanges = this.Changes;
                        // The property offset is measured from the gesture start in the shape's
                        // untransformed space and added to the value saved before editing, so it
                        // never accumulates rounding drift. With a transform that scales by 2,
                        // dragging 10 pixels right gives an offset of 5, moving a value of (20,30)
                        // to (25,30).
                        object shapePropertyName = ShapesToolUI.GetShapePropertyName(elem);

                        Point2Double startPoint = this.gestureBeginCanvasPt;
                        Point2Double endPoint = cursorCanvasPos;

                        Matrix3x2Double inverseTransform = oldChanges.Transform.Inverse;

                        Point2Double startTransformed = inverseTransform.Transform(startPoint);
                        Point2Double endTransformed = inverseTransform.Transform(endPoint);

                        Vector2Double offsetPoint = endTransformed - startTransformed;

                        // The value saved before editing must be stored as a Pair of doubles for
                        // this property; the cast throws otherwise.
                        Pair<double, double> shapePropertyValueBeforeEditing =
                            (Pair<double, double>)this.ChangesBeforeEditing.ShapePropertyValues[shapePropertyName];

                        Point2Double newShapePropertyPoint =
                            new Point2Double(shapePropertyValueBeforeEditing.First, shapePropertyValueBeforeEditing.Second) + offsetPoint;

                        Pair<double, double> newValues = new (newShapePropertyPoint.X, newShapePropertyPoint.Y);

                        // Every other shape's and property's value is kept; only this shape's
                        // entry for the dragged property is removed and replaced by the new pair.
                        IReadOnlyDictionary<ShapeInfo, IReadOnlyDictionary<object, object>> newShapeValues =
                            ShapePropertyValuesUtil.ToReadOnlyMap(
                                ShapePropertyValuesUtil.ToTable(oldChanges.AllShapePropertyValues)
                                    .Where(spv => spv.Shape != oldChanges.ShapeInfo || !spv.Name.Equals(shapePropertyName))
                                    .Append(new ShapeAndPropertyValue(oldChanges.ShapeInfo, shapePropertyName, newValues)));

                        ShapesToolChanges newChanges =
                            new (
                                oldChanges.DrawingSettingsValues,
                                oldChanges.ShapeInfoSettingPath,
                                newShapeValues,
                                oldChanges.PointerStartPoint,
                                oldChanges.PointerEndPoint,
                                oldChanges.ShouldApplySnapping,
                                oldChanges.ShouldDrawCentered,
                                oldChanges.ShouldApplyConstraint,
                                oldChanges.IsEditingStartPoint,
                                oldChanges.IsEditingEndPoint,
                                oldChanges.WhichUserColor,
                                oldChanges.Transform,
                                oldChanges.RotationAnchorOffset);

                        this.pointerInputEditingAgent.TransactionToken.Changes = newChanges;
                        break;
                    }

                case ShapesToolHandleType.StartPoint:
                case ShapesToolHandleType.EndPoint:
                    {
                        if (this.State != TransactedToolState.Editing || !this.pointerInputEditingAgent.IsActive)
                        {
                            break;
                        }

                        // Endpoint drags are incremental: the step from the last drag point to the
                        // cursor, mapped into shape space, is added to the current pointer point.
                        // A 4-pixel move under an identity transform shifts the point by exactly
                        // 4.
                        ShapesToolChanges oldChanges = this.Changes;

                        Point2Double startPoint = this.lastDragCanvasPt;
                        Point2Double endPoint = cursorCanvasPos;
                        Matrix3x2Double inverseTransform = oldChanges.Transform.Inverse;
                        Point2Double startTransformed = inverseTransform.Transform(startPoint);
                        Point2Double endTransformed = inverseTransform.Transform(endPoint);
                        Vector2Double offsetPoint = endTransformed - startTransformed;
                        Point2Double newDragPos = (handleType == ShapesToolHandleType.StartPoint)
                            ? oldChanges.PointerStartPoint + offsetPoint
                            : oldChanges.PointerEndPoint + offsetPoint;

                        // Centering is forced off while an endpoint is dragged, so the other
                        // endpoint stays put.
                        ShapesToolChanges newChanges =
                            new (
                                oldChanges.DrawingSettingsValues,
                                oldChanges.ShapeInfoSettingPath,
                                oldChanges.AllShapePropertyValues,
                                (handleType == ShapesToolHandleType.StartPoint) ? newDragPos : oldChanges.PointerStartPoint,
                                (handleType == ShapesToolHandleType.EndPoint) ? newDragPos : oldChanges.PointerEndPoint,
                                oldChanges.ShouldApplySnapping,
                                false,
                                oldChanges.ShouldApplyConstraint,
                                oldChanges.IsEditingStartPoint,
                                oldChanges.IsEditingEndPoint,
                                oldChanges.WhichUserColor,
                                oldChanges.Transform,
                                oldChanges.RotationAnchorOffset);

                        this.pointerInputEditingAgent.TransactionToken.Changes = newChanges;

                        break;
                    }

                case ShapesToolHandleType.None:
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(handleType, nameof(handleType));
            }

            this.lastDragCanvasPt = cursorCanvasPos;
        }

        private void OnUIDragEnd(object? sender, PointerEventArgs e)
        {
            if (e.Source is not UIElement elem)
            {
                return;
            }

            // The tool UI is not the active tool UI anymore, skip drag end.
            if (!this.pointerInputDrawingAgent.IsActive &&
                !this.pointerInputEditingAgent.IsActive &&
                !this.uiDrawingAgent.IsActive &&
                !this.uiEditingAgent.IsActive)
            {
                return;
            }

            ShapesToolChanges oldChanges = this.Changes;

            // Rebuilt from StartPoint and EndPoint rather than the raw pointer points, with
            // snapping, centering, constraint and both endpoint-editing flags all false.
            ShapesToolChanges newChanges =
                new (
                    oldChanges.DrawingSettingsValues,
                    oldChanges.ShapeInfoSettingPath,
                    oldChanges.AllShapePropertyValues,
                    oldChanges.StartPoint,
                    oldChanges.EndPoint,
                    false,
                    false,
                    false,
                    false,
                    false,
                    oldChanges.WhichUserColor,
                    oldChanges.Transform,
                    oldChanges.RotationAnchorOffset);

            ShapesToolHandleType handleType = ShapesToolUI.GetHandleType(elem);

            switch (handleType)
            {
                case ShapesToolHandleType.None:
                    break;

                case ShapesToolHandleType.Canvas:
                    if (this.State == TransactedToolState.Drawing)
                    {
                        if (this.pointerInputDrawingAgent.IsActive)
                        {
                            // A drag that ends where it began draws nothing: the drawing is
                            // cancelled and the tool returns to Idle instead of becoming Dirty.
                            if (newChanges.StartPoint != newChanges.EndPoint)
                            {
                                // If the mouse moved, then we'll end and commit the drawing operation
                                this.pointerInputDrawingAgent.TransactionToken.Changes = newChanges;
                                this.pointerInputDrawingAgent.TransactionToken.End();
                                this.VerifyState(TransactedToolState.Dirty);
                            }
                            else
                            {
                                // If the mouse BUTTON was merely clicked (didn't move), then we'll
                                // cancel the operation
                                this.pointerInputDrawingAgent.TransactionToken.Cancel();
                                this.VerifyState(TransactedToolState.Idle);
                            }

                            return;
                        }
                    }

                    break;

                case ShapesToolHandleType.StartPoint:
                case ShapesToolHandleType.EndPoint:
                case ShapesToolHandleType.ShapeProperty:
                    // Ending a handle drag keeps the edit and returns the tool to Dirty so the
                    // shape stays adjustable.
                    if (this.State == TransactedToolState.Editing && this.pointerInputEditingAgent.IsActive)
                    {
                        this.pointerInputEditingAgent.TransactionToken.Changes = newChanges;
                        this.pointerInputEditingAgent.TransactionToken.End();
                        this.VerifyState(TransactedToolState.Dirty);
                    }

                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(handleType, nameof(handleType));
            }
        }

        private void OnUIGestureEnd(object? sender, RoutedEventArgs e)
        {
            if (e.Source is not UIElement elem)
            {
                return;
            }
        }

        /// <summary>
        /// Pointer drawing is cancelled and pointer editing ended before the transform control
        /// takes over; if either request is refused, an InternalErrorException is thrown because
        /// the states would otherwise overlap.
        /// </summary>
        private void OnUITransformEditingBegin(object? sender, TransformEditingBeginEventArgs e)
        {
            if (this.State == TransactedToolState.Drawing && !this.uiDrawingAgent.IsActive)
            {
                if (!this.RequestCancelDrawing())
                {
                    throw new InternalErrorException($"{nameof(this.RequestCancelDrawing)}() returned false");
                }
            }
            else if (this.State == TransactedToolState.Editing && !this.uiEditingAgent.IsActive)
            {
                if (!this.RequestEndEditing())
                {
                    throw new InternalErrorException($"{nameof(this.RequestEndEditing)}() returned false");
                }
            }

            if (this.State == TransactedToolState.Dirty)
            {
                if (e.TriggerHandle.HasValue)
                {
                    switch (e.TriggerHandle.Value)
                    {
                        // Dragging the Scale handle is refused by cancelling and handling the
                        // event, so the control does not start editing.
                        case TransformEditableHandle.Scale:
                            e.Cancel = true;
                            e.Handled = true;
                            return;
                    }
                }

                // Other handles start a UI editing transaction only on a dirty shape; in any other
                // state no transaction begins.
                this.BeginEditing(this.uiEditingAgent);
            }
        }

        private void OnUITransformEditingCancelled(object? sender, RoutedEventArgs e)
        {
            if (this.State == TransactedToolState.Editing && this.uiEditingAgent.IsActive)
            {
                this.uiEditingAgent.TransactionToken.Cancel();
            }
        }

        /// <summary>
        /// Each control change copies the current changes with the UI's final transform and
        /// rotation anchor offset; TransformFinalTransform must have a value while editing.
        /// </summary>
        private void OnUITransformEditChanged(object? sender, RoutedEventArgs e)
        {
            if (this.State == TransactedToolState.Editing && this.uiEditingAgent.IsActive)
            {
                ShapesToolChanges newChanges = this.Changes
                    .CloneWithNewTransform(this.UI!.TransformFinalTransform!.Value)
                    .CloneWithNewRotationAnchorOffset(this.UI.TransformRotationAnchorOffset);

                this.uiEditingAgent.TransactionToken.Changes = newChanges;
            }
        }

        private void OnUITransformEditingFinished(object? sender, RoutedEventArgs e)
        {
            if (this.State == TransactedToolState.Editing && this.uiEditingAgent.IsActive)
            {
                this.uiEditingAgent.TransactionToken.End();
            }
        }
        #endregion

        /// <summary>
        /// When the changes carry a property map but ShapePropertyValues is empty, entries built
        /// from ShapePropertySchema under the current ShapeInfo are concatenated to the existing
        /// map, keeping values stored for other shapes. If the schema yields nothing, the changes
        /// are returned as they are.
        /// </summary>
        protected override ShapesToolChanges OnCoerceChanges(ShapesToolChanges newChanges)
        {
            if (newChanges.HasAllShapePropertyValues &&
                !newChanges.ShapePropertyValues.Any())
            {
                IEnumerable<ShapeAndPropertyValue> shapeAndPpv =
                    newChanges.ShapePropertySchema.Select(
                        sp => new ShapeAndPropertyValue(
                            newChanges.ShapeInfo,
                            sp.GetOriginalNameValue().NotNull(),
                            sp.Value));

                if (!shapeAndPpv.Any())
                {
                    return newChanges;
                }

                IReadOnlyDictionary<ShapeInfo, IReadOnlyDictionary<object, object>> allShapePropertyValues =
                    ShapePropertyValuesUtil.ToReadOnlyMap(
                        ShapePropertyValuesUtil.ToTable(newChanges.AllShapePropertyValues)
                            .Concat(shapeAndPpv));

                return new ShapesToolChanges(
                    newChanges.DrawingSettingsValues,
                    newChanges.ShapeInfoSettingPath,
                    allShapePropertyValues,
                    newChanges.PointerStartPoint,
                    newChanges.PointerEndPoint,
                    newChanges.ShouldApplySnapping,
                    newChanges.ShouldDrawCentered,
                    newChanges.ShouldApplyConstraint,
                    newChanges.IsEditingStartPoint,
                    newChanges.IsEditingEndPoint,
                    newChanges.WhichUserColor,
                    newChanges.Transform,
                    newChanges.RotationAnchorOffset);
            }

            return newChanges;
        }

        /// <summary>
        /// After drawing ends, the map is rebuilt from the current shape's schema alone, so values
        /// for other shapes are dropped, and the points come from StartPoint and EndPoint with
        /// every flag cleared.
        /// </summary>
        protected override ShapesToolChanges OnCoerceChangesAfterEndDrawing(
            ShapesToolChanges endDrawingChanges)
        {
            IReadOnlyDictionary<ShapeInfo, IReadOnlyDictionary<object, object>> allShapePropertyValues =
                ShapePropertyValuesUtil.ToReadOnlyMap(
                    endDrawingChanges.ShapePropertySchema
                        .Select(
                            sp => new ShapeAndPropertyValue(
                                endDrawingChanges.ShapeInfo,
                                sp.GetOriginalNameValue().NotNull(),
                                sp.Value)));

            return new ShapesToolChanges(
                endDrawingChanges.DrawingSettingsValues,
                endDrawingChanges.ShapeInfoSettingPath,
                allShapePropertyValues,
                endDrawingChanges.StartPoint,
                endDrawingChanges.EndPoint,
                false,
                false,
                false,
                false,
                false,
                endDrawingChanges.WhichUserColor,
                endDrawingChanges.Transform,
                endDrawingChanges.RotationAnchorOffset);
        }

        protected override void OnChangesChanged(ShapesToolChanges oldChanges, ShapesToolChanges newChanges)
        {
            // The transform control is left alone while the user is editing it, so a change
            // produced by that same edit does not overwrite the control's own in-progress state.
            // UI must exist whenever new changes arrive.
            if (newChanges is not null && !this.UI!.TransformIsEditing)
            {
                this.UI.TransformBaseBounds = newChanges.BaseBounds;
                this.UI.TransformBaseTransform = Transform.Identity;
                this.UI.TransformDeltaTransform = new MatrixTransform(
                    newChanges.Transform).EnsureFrozen();

                this.UI.TransformRotationAnchorOffset = newChanges.RotationAnchorOffset;
            }

            // The transaction handler is notified before the base so its rendering follows the new
            // changes.
            this.txHandler.RelayChangesChanged(oldChanges, newChanges);
            base.OnChangesChanged(oldChanges, newChanges);
        }

        /// <summary>
        /// The history icon comes from the new shape, falling back to the old one, and only uses
        /// the base icon when both changes are null.
        /// </summary>
        protected override ImageResource OnGetHistoryMementoImageForChanges(
            ShapesToolChanges oldChanges,
            ShapesToolChanges newChanges)
        {
            if (newChanges is not null)
            {
                const int normalDipsToPixelsOffset = 16;
                int dipsToPixelsOffset = UIScaleFactor.Current.ConvertDipsToPixelsInt(normalDipsToPixelsOffset);
                return newChanges.Shape.GetImageResourcePx(dipsToPixelsOffset);
            }
            else if (oldChanges is not null)
            {
                const int normalDipsToPixelsOffset = 16;
                int dipsToPixelsOffset = UIScaleFactor.Current.ConvertDipsToPixelsInt(normalDipsToPixelsOffset);
                return oldChanges.Shape.GetImageResourcePx(dipsToPixelsOffset);
            }
            else
            {
                return base.OnGetHistoryMementoImageForChanges(oldChanges, newChanges);
            }
        }

        /// <summary>
        /// The history name is the commit format with the shape's display name; the handler builds
        /// the memento from the changes.
        /// </summary>
        protected override HistoryMemento OnCommitChanges(ShapesToolChanges changes)
        {
            string shapeString = this.GetShapeString(changes.Shape, PdnResources.GetString("ShapesTool.CommitChanges.HistoryMementoName.Format"));
            return this.txHandler.RelayCommitChanges(changes, shapeString, this.Image);
        }

        /// <summary>
        /// The format receives the shape's display name as its only argument, {0}.
        /// </summary>
        private string GetShapeString(Shape shape, string stringFormat)
        {
            string shapeName = shape.DisplayName;
            return string.Format(CultureInfo.CurrentCulture, stringFormat, shapeName);
        }

        private BitmapLayerTransactionHandler<ShapesToolBase, ShapesToolChanges> txHandler;

        protected override void OnDeactivating()
        {
            this.txHandler.RelayDeactivating();
            base.OnDeactivating();
        }

        /// <summary>
        /// The handler is told first, then the agents are dropped, the UI is destroyed and the
        /// shape setting is unsubscribed, reversing OnActivated.
        /// </summary>
        protected override void OnDeactivated()
        {
            this.txHandler.RelayDeactivated();

            this.pointerInputDrawingAgent = null!;
            this.pointerInputEditingAgent = null!;
            this.uiDrawingAgent = null!;
            this.uiEditingAgent = null!;
            this.DestroyUI();

            this.ShapeSetting.ValueChanged -= OnToolSettingsShapesShapeValueChanged;

            base.OnDeactivated();
        }

        #region Transactions and rendering

        /// <summary>
        /// The explicit host members below give the transaction handler the document, layer,
        /// history and rendering choices it needs; the layer cast throws InvalidCastException if
        /// the active layer is not a BitmapLayer.
        /// </summary>
        Selection IBitmapLayerTransactionHandlerHost<ShapesToolBase, ShapesToolChanges>.Selection => this.Selection;
        AppSettings.ToolsSection IBitmapLayerTransactionHandlerHost<ShapesToolBase, ShapesToolChanges>.ToolSettings => this.ToolSettings;
        Document IBitmapLayerTransactionHandlerHost<ShapesToolBase, ShapesToolChanges>.Document => this.Document;
        BitmapLayer IBitmapLayerTransactionHandlerHost<ShapesToolBase, ShapesToolChanges>.ActiveLayer => (BitmapLayer)this.ActiveLayer;
        int IBitmapLayerTransactionHandlerHost<ShapesToolBase, ShapesToolChanges>.ActiveLayerIndex => this.ActiveLayerIndex;
        IHistoryWorkspace IBitmapLayerTransactionHandlerHost<ShapesToolBase, ShapesToolChanges>.HistoryWorkspace => this.DocumentWorkspace;

        bool IBitmapLayerTransactionHandlerHost<ShapesToolBase, ShapesToolChanges>.EnableContentCaching
            => true;

        /// <summary>
        /// Ignores the changes and returns max(9, 7) = 9, so the content cache uses tiles of 2^9 =
        /// 512 pixels per edge.
        /// </summary>
        int IBitmapLayerTransactionHandlerHost<ShapesToolBase, ShapesToolChanges>.GetContentCacheTileEdgeLog2(ShapesToolChanges changes)
        {
            const int normalTileEdgeLog2 = 7;
            int ret = Math.Max(normalTileEdgeLog2 + 2, normalTileEdgeLog2);
            return ret;
        }

        ContentBlendMode IBitmapLayerTransactionHandlerHost<ShapesToolBase, ShapesToolChanges>.GetContentBlendMode(ShapesToolChanges changes)
            => changes.BlendMode;

        /// <summary>
        /// Keeps only the Interior and Outline bits of the changes' draw type; other bits are
        /// dropped. Subclasses can override it to limit which layers render.
        /// </summary>
        protected virtual ShapeDrawType GetContentRendererLayers(ShapesToolChanges changes)
        {
            ShapeDrawType layers = default;
            if ((changes.ShapeDrawType & ShapeDrawType.Interior) == ShapeDrawType.Interior)
            {
                layers |= ShapeDrawType.Interior;
            }

            if ((changes.ShapeDrawType & ShapeDrawType.Outline) == ShapeDrawType.Outline)
            {
                layers |= ShapeDrawType.Outline;
            }

            return layers;
        }

        /// <summary>
        /// Lazily yields one content source per selected layer, the interior before the outline;
        /// with neither bit set, nothing is yielded.
        /// </summary>
        IEnumerable<IMaskedBitmapSource> IBitmapLayerTransactionHandlerHost<ShapesToolBase, ShapesToolChanges>.CreateContentSources(BitmapLayer layer, ShapesToolChanges changes)
        {
            ShapeDrawType layers = this.GetContentRendererLayers(changes);
            if ((layers & ShapeDrawType.Interior) == ShapeDrawType.Interior)
            {
                yield return new ShapesToolContentLayerSource(
                    layer.Size,
                    ShapesToolContentLayer.Interior,
                    changes);
            }

            if ((layers & ShapeDrawType.Outline) == ShapeDrawType.Outline)
            {
                yield return new ShapesToolContentLayerSource(
                    layer.Size,
                    ShapesToolContentLayer.Outline,
                    changes);
            }
        }

        /// <summary>
        /// Clipping and differential bounds use the handler's defaults, driven by the same changes.
        /// </summary>
        void IBitmapLayerTransactionHandlerHost<ShapesToolBase, ShapesToolChanges>.GetContentClip(
            ShapesToolChanges changes,
            out RectInt32 clipRect,
            out Result<IBitmapSource<ColorAlpha8>>? lazyClipMaskSource)
            => this.txHandler.GetDefaultContentClip(changes, out clipRect, out lazyClipMaskSource);

        RectInt32 IBitmapLayerTransactionHandlerHost<ShapesToolBase, ShapesToolChanges>.GetDifferentialMaxBounds(
            ShapesToolChanges oldChanges,
            ShapesToolChanges newChanges)
            => this.txHandler.GetDefaultDifferentialMaxBounds(oldChanges, newChanges);
        #endregion
    }
}
