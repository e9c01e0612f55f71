/*
 * Shows a document image under a list of annotation shapes at a zoom and scroll offset, and passes
 * mouse and key input to the static handlers of the tool class that matches the active tool type.
 * Handlers are found by reflection on tool class names, cached per tool type, and swapped whenever
 * ActiveTool is set. Tools call back through ISurfaceBox to read style models and calibration,
 * convert between control and document coordinates, record undoable commands, or ask the host
 * through ActionRequested to do pixel work. Painting translates by the computed origin and scales
 * by ScaleRatio, and every coordinate helper uses that same origin so hit points agree with what
 * is drawn.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.View.Document
{
    /// <summary>
    /// The surface the annotation tools draw on: a Windows Forms control that shows a document
    /// image at a zoom (ScaleRatio) and scroll position, holds the GraphicsList drawn over it, and
    /// hands its mouse and key events to the tool that ActiveTool names. The host (a document view)
    /// supplies the style models, the calibration (pixel length per unit) and receives the binary
    /// and phase actions as events, since those act on the document's pixels.
    /// </summary>
    public class AnnotationCanvas : Control, ISurfaceBox
    {
        /// <summary>
        /// Shapes drawn over the image in document coordinates; Undo, Redo and DeleteFieldOfView
        /// change this list in place, and OnPaint draws it under the zoom transform.
        /// </summary>
        private readonly GraphicsList graphicsList = new GraphicsList();
        /// <summary>
        /// Commands in the order they were done; entries at historyIndex and after have been undone
        /// and can be redone.
        /// </summary>
        private readonly List<Command.Command> history = new List<Command.Command>();
        /// <summary>
        /// Count of history entries currently applied, always between 0 and history.Count; Undo
        /// steps it down and Redo steps it up.
        /// </summary>
        private int historyIndex;

        private DrawToolType activeTool = DrawToolType.Pointer;
        /// <summary>
        /// Handlers for activeTool; ActiveTool replaces both together so that input always goes to
        /// the matching tool class.
        /// </summary>
        private ToolHandlers handlers;
        /// <summary>
        /// Control pixels per document pixel; the ScaleRatio setter accepts only positive values.
        /// </summary>
        private double scaleRatio = 1.0;
        /// <summary>
        /// Offset of the visible top-left corner in document pixels, clamped by
        /// SetDocumentScrollPositionF to 0 through the document size minus the visible size.
        /// </summary>
        private PointF scrollPosition;
        private SizeF documentSize;
        /// <summary>
        /// Set and read by tools through SetMouseStatus and GetMouseStatus; this control never
        /// reads it itself.
        /// </summary>
        private bool mouseStatus;
        /// <summary>
        /// While true, the ScaleRatio setter ignores new values, so every zoom method leaves the
        /// zoom unchanged; LockZoom toggles it.
        /// </summary>
        private bool zoomLocked;

        public AnnotationCanvas()
        {
            // Double buffering with all painting in WM_PAINT avoids flicker on repeated redraws,
            // and Selectable lets the control take focus so that OnKeyDown receives the Delete
            // key.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            TabStop = true;
            // Handlers must exist before the first input event, because the mouse overrides call
            // through them.
            handlers = ToolHandlers.For(activeTool);
        }

        #region Host settings

        /// <summary>The image shown under the annotations; its size is the document size.</summary>
        public Image DocumentImage
        {
            get => documentImage;
            set
            {
                documentImage = value;
                // A null image keeps the last document size, so coordinates stay unchanged while
                // nothing is drawn under the shapes.
                if (value != null)
                    documentSize = value.Size;
                Invalidate();
            }
        }
        private Image documentImage;

        public SizeF DocumentSize
        {
            get => documentSize;
            set
            {
                documentSize = value;
                Invalidate();
            }
        }

        public LabelStyleModel LabelStyleModel { get; set; }
        public MeasureStyleModel MeasureStyleModel { get; set; }
        public WatermarkModel WatermarkModel { get; set; }
        public WorkTypeStyleModel WorkTypeStyleModel { get; set; }
        public RulerModel RulerStyleModel { get; set; }

        /// <summary>The unit measurements are shown in.</summary>
        public MeasurementUnit MeasurementUnit { get; set; } = MeasurementUnit.Pixel;

        /// <summary>Length of one pixel in each unit (the calibration); a pixel is one pixel.</summary>
        public Dictionary<MeasurementUnit, double> MeasureInfo { get; set; } = new Dictionary<MeasurementUnit, double> { [MeasurementUnit.Pixel] = 1.0 };

        /// <summary>Unit display names by unit number.</summary>
        public Dictionary<int, string> UnitsDictionary { get; set; } = new Dictionary<int, string>();

        /// <summary>Unit symbols by unit number.</summary>
        public Dictionary<int, string> UnitSymbolsDictionary { get; set; } = new Dictionary<int, string>();

        /// <summary>
        /// Plain host settings that tools read back through the ISurfaceBox getters below; setting
        /// them does not trigger a redraw.
        /// </summary>
        public CombineMode CombineMode { get; set; } = CombineMode.Union;
        public bool ContinuousLabel { get; set; }
        public bool ContinuousMeasure { get; set; }
        public bool ContinuousBinary { get; set; }
        public int SegmentationWidth { get; set; } = 1;
        public int ConnectionWidth { get; set; } = 1;
        public decimal GainMultiple { get; set; } = 1;
        public decimal MicRulers { get; set; }

        /// <summary>Raised for every binary, phase and label-list request the tools make.</summary>
        public event EventHandler<AnnotationCanvasActionEventArgs> ActionRequested;

        /// <summary>Raised when a tool asks for another toolbar (0 pointer, 1 measure, 2 label).</summary>
        public event EventHandler<int> ToolNumberChanged;

        /// <summary>Raised after ActiveTool changed.</summary>
        public event EventHandler ActiveToolChanged;

        #endregion

        #region ISurfaceBox: state

        public double ScaleRatio
        {
            get => scaleRatio;
            set
            {
                // Zero or negative ratios would break the divisions in the coordinate helpers, so
                // they are ignored, as is any value while the zoom is locked; the caller gets no
                // signal either way.
                if (value > 0 && !zoomLocked)
                {
                    scaleRatio = value;
                    Invalidate();
                }
            }
        }

        public bool DrawRectangleFlag { get; set; }

        public Rectangle DrawRectangle { get; set; }

        public DrawToolType ActiveTool
        {
            get => activeTool;
            set
            {
                activeTool = value;
                // Comes from the static cache, so switching back to a tool reuses the delegates
                // that reflection found the first time.
                handlers = ToolHandlers.For(value);
                // Lets the new tool class reset its state for a fresh shape; a tool class with no
                // beginWithNewObject method skips this step.
                handlers.BeginWithNewObject?.Invoke();
                if (value == DrawToolType.Pointer)
                    Cursor = Cursors.Default;
                ActiveToolChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public LabelStyleModel.DrawAnalysisModel AnalysisStyleModel { get; set; }

        public GraphicsList GraphicsList => graphicsList;

        public bool ViewMoveOnMouseLeftDoubleClickEnable { get; set; }

        public int ToolNumber
        {
            // Write-only: the value is forwarded to ToolNumberChanged listeners and is not stored.
            set => ToolNumberChanged?.Invoke(this, value);
        }

        /// <summary>The tool class that runs a tool type, or null when no tool class runs it.</summary>
        public static Type GetToolClass(DrawToolType tool) => ToolHandlers.FindToolType(tool);

        public void SetMouseStatus(bool status) => mouseStatus = status;

        public bool GetMouseStatus() => mouseStatus;

        public bool ContinuousDrawingLabel() => ContinuousLabel;

        public bool ContinuousDrawingMeasure() => ContinuousMeasure;

        public bool ContinuousBinaryAction() => ContinuousBinary;

        public CombineMode GetCombineMode() => CombineMode;

        public LabelStyleModel GetLabelStyleModel() => LabelStyleModel;

        public MeasureStyleModel GetMeasureStyleModel() => MeasureStyleModel;

        public WatermarkModel GetWatermarkModel() => WatermarkModel;

        public WorkTypeStyleModel GetWorkTypeStyleModel() => WorkTypeStyleModel;

        public RulerModel GetRulerStyleModel() => RulerStyleModel;

        public Dictionary<MeasurementUnit, double> getMeasureInfo() => MeasureInfo;

        public Dictionary<int, string> GetUnitsDictionary() => UnitsDictionary;

        public Dictionary<int, string> GetUnitSymbolsDictionary() => UnitSymbolsDictionary;

        /// <summary>The unit's enum name, display name and symbol (the name stands in for a missing entry).</summary>
        public string[] GetPxPerUnit()
        {
            // For example, when neither dictionary has an entry for the current unit, the result
            // is the enum name three times.
            string name = MeasurementUnit.ToString();
            // TryGetValue leaves display null when the key is missing, and the null-coalescing
            // fallback below depends on that.
            UnitsDictionary.TryGetValue((int)MeasurementUnit, out string display);
            UnitSymbolsDictionary.TryGetValue((int)MeasurementUnit, out string symbol);
            return new[] { name, display ?? name, symbol ?? name };
        }

        public decimal GetGainMultiple() => GainMultiple;

        public decimal GetMic_Rulers() => MicRulers;

        public int GetSegmentationWidth() => SegmentationWidth;

        public int GetConnectionWidth() => ConnectionWidth;

        #endregion

        #region ISurfaceBox: history

        /// <summary>Records a done command; commands undone before it are dropped.</summary>
        public void AddCommandToHistory(Command.Command c)
        {
            // Adding after an undo discards the redo branch: with five commands and historyIndex
            // 3, entries 3 and 4 are removed, the new command becomes entry 3, and historyIndex
            // becomes 4.
            if (historyIndex < history.Count)
                history.RemoveRange(historyIndex, history.Count - historyIndex);
            history.Add(c);
            historyIndex = history.Count;
        }

        public void ResetUndoManager()
        {
            // Drops both undo and redo entries; the graphics list itself is left as it is.
            history.Clear();
            historyIndex = 0;
        }

        public bool CanUndo => historyIndex > 0;

        public bool CanRedo => historyIndex < history.Count;

        public void Undo()
        {
            if (!CanUndo)
                return;
            // Pre-decrement: historyIndex points one past the last applied command, so the entry
            // undone is the one just below it.
            history[--historyIndex].Undo(graphicsList);
            graphicsList.Dirty = true;
            SetDirty();
        }

        public void Redo()
        {
            if (!CanRedo)
                return;
            // Post-increment: the entry at historyIndex is the first undone one, so it is redone
            // and the index moves past it.
            history[historyIndex++].Redo(graphicsList);
            graphicsList.Dirty = true;
            SetDirty();
        }

        #endregion

        #region ISurfaceBox: coordinates

        /// <summary>Where the document's origin is drawn in the control: centred when it is smaller, less the scroll.</summary>
        public Point GetCalcOriginPoint()
        {
            // Document size in control pixels at the current zoom.
            float width = documentSize.Width * (float)scaleRatio;
            float height = documentSize.Height * (float)scaleRatio;
            // Each axis is decided on its own. A 200-pixel-wide document at ratio 2 is 400 wide,
            // so in a 500-wide control it starts at x 50; in a 300-wide control it starts at minus
            // the scroll X times 2.
            float x = width < ClientSize.Width ? (ClientSize.Width - width) / 2 : -scrollPosition.X * (float)scaleRatio;
            float y = height < ClientSize.Height ? (ClientSize.Height - height) / 2 : -scrollPosition.Y * (float)scaleRatio;
            // Truncating to int can shift the drawing by less than one pixel, but OnPaint and the
            // coordinate helpers all use this same rounded origin, so they agree.
            return new Point((int)x, (int)y);
        }

        /// <summary>Control point to document point.</summary>
        public Point GetScalePoint(PointF location)
        {
            Point origin = GetCalcOriginPoint();
            // Floor rather than truncation keeps points left of or above the document negative: at
            // ratio 2 with origin x 50, control x 49 gives -0.5, which floors to -1 and not 0.
            return new Point((int)Math.Floor((location.X - origin.X) / scaleRatio), (int)Math.Floor((location.Y - origin.Y) / scaleRatio));
        }

        /// <summary>Document point to control point.</summary>
        public PointF DocumentToClient(PointF pointF)
        {
            Point origin = GetCalcOriginPoint();
            return new PointF((float)(pointF.X * scaleRatio) + origin.X, (float)(pointF.Y * scaleRatio) + origin.Y);
        }

        /// <summary>A distance in control pixels as document pixels.</summary>
        public int UnscaleScalar(int deltaX)
        {
            // Truncates toward zero, so at ratio 3 a delta of 5 becomes 1 and a delta of -5
            // becomes -1.
            return (int)(deltaX / scaleRatio);
        }

        public RectangleF GetVisibleDocumentRectangleF()
        {
            // Document point under the control's top-left corner; it is negative when the document
            // is centred.
            PointF topLeft = GetScalePoint(PointF.Empty);
            RectangleF visible = new RectangleF(topLeft.X, topLeft.Y, (float)(ClientSize.Width / scaleRatio), (float)(ClientSize.Height / scaleRatio));
            // Clipping to the document bounds keeps only the part actually shown; when nothing
            // overlaps, Intersect yields an empty rectangle.
            visible.Intersect(new RectangleF(PointF.Empty, documentSize));
            return visible;
        }

        public SizeF GetDocumentSize() => documentSize;

        public PointF GetDocumentScrollPositionF() => scrollPosition;

        public void SetDocumentScrollPositionF(PointF newScrollPos)
        {
            // Largest scroll that still fills the control, and zero when the document fits. For
            // example, width 1000 at ratio 2 in a 600-pixel control gives 1000 - 300 = 700.
            float maxX = Math.Max(0, documentSize.Width - (float)(ClientSize.Width / scaleRatio));
            float maxY = Math.Max(0, documentSize.Height - (float)(ClientSize.Height / scaleRatio));
            // Clamps each axis into the range 0 to max, so out-of-range requests stop at the edge
            // instead of failing.
            scrollPosition = new PointF(Math.Max(0, Math.Min(maxX, newScrollPos.X)), Math.Max(0, Math.Min(maxY, newScrollPos.Y)));
            Invalidate();
        }

        /// <summary>A document point in the current unit (pixels times the pixel length).</summary>
        public PointF ScalePointToRulerPoint(PointF point)
        {
            // A unit with no calibration entry leaves unitLength at 0, so every point maps to the
            // origin.
            MeasureInfo.TryGetValue(MeasurementUnit, out double unitLength);
            return new PointF((float)(point.X * unitLength), (float)(point.Y * unitLength));
        }

        /// <summary>A control point in the current unit.</summary>
        public PointF GetRulerPointInPanel(PointF point)
        {
            // Goes through the integer document point, so the result moves in whole-pixel steps
            // multiplied by the unit length.
            return ScalePointToRulerPoint(GetScalePoint(point));
        }

        public void SetDirty()
        {
            Invalidate();
        }

        #endregion

        #region ISurfaceBox: zoom

        public bool ActualSize()
        {
            // Goes through the setter, so a locked zoom stays unchanged and the false return tells
            // the caller.
            ScaleRatio = 1.0;
            return !zoomLocked;
        }

        public bool SuitableSize()
        {
            if (zoomLocked || documentSize.Width <= 0 || documentSize.Height <= 0)
                return false;
            // The smaller of the two axis ratios makes the whole document fit: 800x600 in a
            // 400x400 control gives min(0.5, 0.667) = 0.5.
            ScaleRatio = Math.Min(ClientSize.Width / documentSize.Width, ClientSize.Height / documentSize.Height);
            return true;
        }

        public bool SuitableWidth()
        {
            if (zoomLocked || documentSize.Width <= 0)
                return false;
            // Fits the width only; the scroll position is not touched here.
            ScaleRatio = ClientSize.Width / documentSize.Width;
            return true;
        }

        public bool SuitableHeight()
        {
            if (zoomLocked || documentSize.Height <= 0)
                return false;
            ScaleRatio = ClientSize.Height / documentSize.Height;
            return true;
        }

        /// <summary>Locks or unlocks the zoom; true when it is now locked.</summary>
        public bool LockZoom()
        {
            // Each call flips the lock, so a second call undoes the first.
            zoomLocked = !zoomLocked;
            return zoomLocked;
        }

        /// <summary>Following the camera's magnification needs a camera; the host handles it.</summary>
        public bool FixedMultiple()
        {
            // Returns whatever the host set in Handled, which is false when no ActionRequested
            // handler is attached.
            return RaiseAction(nameof(FixedMultiple), null, RectangleF.Empty);
        }

        public bool MergeFieldOfView()
        {
            return RaiseAction(nameof(MergeFieldOfView), null, RectangleF.Empty);
        }

        /// <summary>Removes the field-of-view shapes; true when there were any.</summary>
        public bool DeleteFieldOfView()
        {
            bool any = false;
            // Walks from the end so that RemoveAt does not shift the indexes still to be visited.
            for (int i = graphicsList.Count - 1; i >= 0; i--)
            {
                if (graphicsList[i].objectType == DrawClass.View)
                {
                    graphicsList.RemoveAt(i);
                    any = true;
                }
            }

            if (any)
            {
                graphicsList.Dirty = true;
                // Notifies selection listeners, since the removed shapes may have been part of the
                // selection.
                graphicsList.OnSelectChanged();
                Invalidate();
            }

            return any;
        }

        #endregion

        #region ISurfaceBox: actions handed to the host

        private bool RaiseAction(string action, List<PointF> points, RectangleF rectangle)
        {
            // A fresh args object for each request, so Handled starts false and reflects only this
            // request.
            AnnotationCanvasActionEventArgs e = new AnnotationCanvasActionEventArgs(action, points, rectangle);
            ActionRequested?.Invoke(this, e);
            return e.Handled;
        }

        public void RefreshLabelListDialog() => RaiseAction(nameof(RefreshLabelListDialog), null, RectangleF.Empty);

        public void UpdateContinueNum() => RaiseAction(nameof(UpdateContinueNum), null, RectangleF.Empty);

        /// <summary>
        /// The geometry passes through untouched: single points and point pairs go in Points,
        /// rectangles in Rectangle, and the host tells requests apart by the method name in Action.
        /// </summary>
        public void BinaryActionExtract(PointF point) => RaiseAction(nameof(BinaryActionExtract), new List<PointF> { point }, RectangleF.Empty);

        public void BinaryActionChoise(PointF point) => RaiseAction(nameof(BinaryActionChoise), new List<PointF> { point }, RectangleF.Empty);

        public void BinaryActionChoiseRectangle(RectangleF rectangle) => RaiseAction(nameof(BinaryActionChoiseRectangle), null, rectangle);

        public void BinaryActionChoiseOval(RectangleF rectangle) => RaiseAction(nameof(BinaryActionChoiseOval), null, rectangle);

        public void BinaryActionChoisePolygon(List<PointF> points) => RaiseAction(nameof(BinaryActionChoisePolygon), points, RectangleF.Empty);

        public void BinaryActionSplitLine(PointF start, PointF end) => RaiseAction(nameof(BinaryActionSplitLine), new List<PointF> { start, end }, RectangleF.Empty);

        public void BinaryActionSplitOval(RectangleF rect) => RaiseAction(nameof(BinaryActionSplitOval), null, rect);

        public void BinaryActionConnectionLine(PointF start, PointF end) => RaiseAction(nameof(BinaryActionConnectionLine), new List<PointF> { start, end }, RectangleF.Empty);

        public void BinaryConnectionOval(RectangleF rect) => RaiseAction(nameof(BinaryConnectionOval), null, rect);

        /// <summary>
        /// All three BinaryActionDelete overloads send the same action name, so the host must check
        /// whether Points or Rectangle is filled to tell them apart.
        /// </summary>
        public void BinaryActionDelete(PointF point) => RaiseAction(nameof(BinaryActionDelete), new List<PointF> { point }, RectangleF.Empty);

        public void BinaryActionDelete(RectangleF rect) => RaiseAction(nameof(BinaryActionDelete), null, rect);

        public void BinaryActionDelete(List<PointF> points) => RaiseAction(nameof(BinaryActionDelete), points, RectangleF.Empty);

        public void BinaryActionDeleteOval(RectangleF rect) => RaiseAction(nameof(BinaryActionDeleteOval), null, rect);

        public void BinaryActionAddOval(RectangleF rect) => RaiseAction(nameof(BinaryActionAddOval), null, rect);

        public void BinaryActionAddRectangle(RectangleF rect) => RaiseAction(nameof(BinaryActionAddRectangle), null, rect);

        public void BinaryActionAddPolygon(List<PointF> points) => RaiseAction(nameof(BinaryActionAddPolygon), points, RectangleF.Empty);

        public void PPhaseActionRectangle(RectangleF rect) => RaiseAction(nameof(PPhaseActionRectangle), null, rect);

        public void PPhaseActionPolygon(List<PointF> points) => RaiseAction(nameof(PPhaseActionPolygon), points, RectangleF.Empty);

        public void PPhaseActionOval(RectangleF rect) => RaiseAction(nameof(PPhaseActionOval), null, rect);

        #endregion

        #region Painting and input

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            // Computed once so the image and the shapes share one origin in this paint.
            Point origin = GetCalcOriginPoint();

            // Saving the state lets the zoom transform be dropped before the selection box is
            // drawn.
            GraphicsState state = g.Save();
            g.TranslateTransform(origin.X, origin.Y);
            // Translate, then scale: a document point p lands at the origin plus p times the
            // ratio, which matches DocumentToClient.
            g.ScaleTransform((float)scaleRatio, (float)scaleRatio);
            if (documentImage != null)
                g.DrawImage(documentImage, 0, 0, documentSize.Width, documentSize.Height);
            // Shapes are drawn after the image so they appear on top of it, under the same
            // transform.
            graphicsList.Draw(g);
            g.Restore(state);

            // The selection box is kept in control coordinates.
            if (DrawRectangleFlag)
            {
                using Pen pen = new Pen(Color.Black) { DashStyle = DashStyle.Dot };
                g.DrawRectangle(pen, DrawRectangle);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Taking focus on click lets the Delete key reach OnKeyDown afterwards.
            Focus();
            // Each handler is null when the tool class does not have one, hence the
            // null-conditional calls.
            handlers.MouseDown?.Invoke(this, e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            handlers.MouseMove?.Invoke(this, e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            handlers.MouseUp?.Invoke(this, e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            handlers.MouseClick?.Invoke(this, e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Only left-button double clicks reach the tools; double clicks with other buttons are
            // ignored.
            if (e.Button == MouseButtons.Left)
                handlers.MouseLeftDoubleClick?.Invoke(this, e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Delete)
            {
                // Delete handlers share the mouse-handler signature, so they receive an empty
                // event with no button pressed.
                MouseEventArgs none = new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0);
                // With the pointer tool and a non-empty selection, the delete command is built
                // from the list before the tool's handler runs.
                if (activeTool == DrawToolType.Pointer && graphicsList.SelectionCount > 0)
                    AddCommandToHistory(new Command.CommandDelete(graphicsList));
                handlers.DelKeyDown?.Invoke(this, none);
                // Marks the key as consumed.
                e.Handled = true;
            }
        }

        #endregion

        /// <summary>
        /// The static handlers of one tool class. The class is found by the tool's name: Pointer
        /// is ToolPointer, DrawX is ToolX (or ToolDrawX), and any other name X is ToolX; a handler
        /// a class does not declare is taken from its nearest base class.
        /// </summary>
        private sealed class ToolHandlers
        {
            /// <summary>
            /// One entry per tool type, filled on first use under the lock in For.
            /// </summary>
            private static readonly Dictionary<DrawToolType, ToolHandlers> cache = new Dictionary<DrawToolType, ToolHandlers>();
            /// <summary>
            /// Tool subclasses keyed by simple name, built once on the first lookup.
            /// </summary>
            private static Dictionary<string, Type> toolTypes;

            public Action<ISurfaceBox, MouseEventArgs> MouseDown;
            public Action<ISurfaceBox, MouseEventArgs> MouseMove;
            public Action<ISurfaceBox, MouseEventArgs> MouseUp;
            public Action<ISurfaceBox, MouseEventArgs> MouseClick;
            public Action<ISurfaceBox, MouseEventArgs> MouseLeftDoubleClick;
            public Action<ISurfaceBox, MouseEventArgs> DelKeyDown;
            /// <summary>
            /// Parameterless, because beginWithNewObject is looked up with an empty argument list.
            /// </summary>
            public System.Action BeginWithNewObject;

            public static ToolHandlers For(DrawToolType tool)
            {
                lock (cache)
                {
                    // A tool type with no class is cached too, with all handlers null, so the
                    // lookup is not repeated.
                    if (!cache.TryGetValue(tool, out ToolHandlers handlers))
                    {
                        handlers = Create(FindToolType(tool));
                        cache.Add(tool, handlers);
                    }

                    return handlers;
                }
            }

            /// <summary>Class names to look for: ToolX for DrawX first, then Tool followed by the whole name.</summary>
            internal static IEnumerable<string> ToolTypeNames(DrawToolType tool)
            {
                string name = tool.ToString();
                if (tool == DrawToolType.Pointer)
                {
                    yield return "ToolPointer";
                    yield break;
                }

                // A Draw-prefixed name first yields Tool plus the rest of the name, then Tool plus
                // the full name, so the shorter class name wins when both exist.
                if (name.StartsWith("Draw", StringComparison.Ordinal))
                    yield return "Tool" + name.Substring(4);
                yield return "Tool" + name;
            }

            internal static Type FindToolType(DrawToolType tool)
            {
                if (toolTypes == null)
                {
                    toolTypes = new Dictionary<string, Type>(StringComparer.Ordinal);
                    // Only the assembly that defines Tool is scanned, so tool classes in other
                    // assemblies are never found.
                    foreach (Type type in typeof(Tool).Assembly.GetTypes())
                    {
                        // Limiting the scan to the annotation namespaces leaves out other Tool
                        // subclasses; if two types share a simple name, the last one seen replaces
                        // the earlier one.
                        if (typeof(Tool).IsAssignableFrom(type) && type.Namespace != null && type.Namespace.StartsWith("PaintDotNet.Annotation", StringComparison.Ordinal))
                            toolTypes[type.Name] = type;
                    }
                }

                foreach (string name in ToolTypeNames(tool))
                {
                    if (toolTypes.TryGetValue(name, out Type found))
                        return found;
                }

                return null;
            }

            private static ToolHandlers Create(Type type)
            {
                ToolHandlers handlers = new ToolHandlers();
                if (type == null)
                    return handlers;

                // Each handler is searched up the base chain on its own, so a class can declare
                // OnMouseDown while inheriting OnMouseMove.
                handlers.MouseDown = Find(type, "OnMouseDown");
                handlers.MouseMove = Find(type, "OnMouseMove");
                handlers.MouseUp = Find(type, "OnMouseUp");
                handlers.MouseClick = Find(type, "OnMouseClick");
                handlers.MouseLeftDoubleClick = Find(type, "OnMouseLeftDoubleClick");
                handlers.DelKeyDown = Find(type, "OnDelKeyDown");

                for (Type t = type; t != null; t = t.BaseType)
                {
                    // DeclaredOnly together with the loop checks one class at a time from the most
                    // derived, so the nearest declaration wins.
                    MethodInfo begin = t.GetMethod("beginWithNewObject", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (begin != null)
                    {
                        handlers.BeginWithNewObject = (System.Action)Delegate.CreateDelegate(typeof(System.Action), begin);
                        break;
                    }
                }

                return handlers;
            }

            private static Action<ISurfaceBox, MouseEventArgs> Find(Type type, string name)
            {
                // Only public static methods that take exactly (ISurfaceBox, MouseEventArgs)
                // match; instance methods and other signatures are skipped.
                Type[] parameters = { typeof(ISurfaceBox), typeof(MouseEventArgs) };
                for (Type t = type; t != null; t = t.BaseType)
                {
                    MethodInfo method = t.GetMethod(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly, null, parameters, null);
                    if (method != null)
                        return (Action<ISurfaceBox, MouseEventArgs>)Delegate.CreateDelegate(typeof(Action<ISurfaceBox, MouseEventArgs>), method);
                }

                return null;
            }
        }
    }

    /// <summary>
    /// A request a tool made through the surface (a binary or phase operation on the document's
    /// pixels, or a refresh of the host's lists). The host sets Handled when it acted.
    /// </summary>
    public class AnnotationCanvasActionEventArgs : EventArgs
    {
        public AnnotationCanvasActionEventArgs(string action, List<PointF> points, RectangleF rectangle)
        {
            Action = action;
            Points = points;
            Rectangle = rectangle;
        }

        /// <summary>The name of the ISurfaceBox method the tool called.</summary>
        public string Action { get; }

        public List<PointF> Points { get; }

        public RectangleF Rectangle { get; }

        /// <summary>
        /// Starts false; any ActionRequested handler can set it, and the last value set is what the
        /// raising method returns.
        /// </summary>
        public bool Handled { get; set; }
    }
}
