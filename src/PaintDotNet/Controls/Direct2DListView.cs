/*
 * Implements a details-style, multi-column list drawn with Direct2D and backed by pixel-based
 * scrolling. The Columns and Items collections call back into the control on every change; it then
 * drops cached text layouts and requests a layout that recomputes content size, scroll bar
 * visibility and clamped scroll offsets. Selection is a sorted set of row indices, kept apart from
 * a focused row and an anchor row. Clicks, arrow keys and drags change it through
 * SelectRowWithModifiers, ToggleRowSelection or UpdateDragSelection, and FinishSelectionChange
 * compares against a snapshot before repainting or raising SelectedIndexChanged.
 * BeginUpdate/EndUpdate defer layout and that event until the outermost EndUpdate.
 */
using System.ComponentModel;
using PaintDotNet.Clipboard;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.Input;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.VisualStyling;
using System.Collections.ObjectModel;
using System.Text;
using PaintDotNet.UI.Media;
// using UIFont = PaintDotNet.UI.Media.Font; (no such type; the alias is not used)
using PaintDotNet.Direct2D1;
using System.Drawing;
using System.Windows.Forms;
using IDeviceContext = PaintDotNet.Direct2D1.IDeviceContext;
using SystemColors = System.Drawing.SystemColors;
using PaintDotNet.Controls;

#nullable enable

namespace PaintDotNet.Controls
{
    internal sealed partial class Direct2DListView
        : InternalDirect2DControlHW
        , IMouseHWheelSink
        , IOnThemeConfigChanged
    {
        #region Constants

        /// <summary>
        /// Width in pixels of the frame drawn around the control; every inner rectangle is inset by
        /// it on each side.
        /// </summary>
        private const int borderThickness = 1;
        /// <summary>
        /// Floor for every column width set here: auto-resize, divider drags and the stretched last
        /// column all clamp to at least this many pixels.
        /// </summary>
        private const int minColumnWidth = 8;
        /// <summary>
        /// Tick interval of the drag auto-scroll timer; each tick scrolls by GetAutoScrollStep, so
        /// the scroll speed depends on this interval too.
        /// </summary>
        private const int autoScrollIntervalMs = 50;

        #endregion

        #region Collections

        /// <summary>
        /// Each insert, replace, remove or clear sets or clears the column's Owner and then calls
        /// OnColumnsChanged, so the control never keeps layouts for a column set that has changed.
        /// </summary>
        public sealed class ColumnCollection : Collection<Direct2DListViewColumn>
        {
            private readonly Direct2DListView owner;

            internal ColumnCollection(Direct2DListView owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// Null is rejected before the base insert, so the list never holds a null column and
            /// Owner is only set on columns that are in it.
            /// </summary>
            protected override void InsertItem(int index, Direct2DListViewColumn item)
            {
                ArgumentNullException.ThrowIfNull(item);
                base.InsertItem(index, item);
                item.Owner = owner;
                owner.OnColumnsChanged();
            }

            /// <summary>
            /// The old column is detached before the base replacement; once base.SetItem has run,
            /// this[index] already returns the new column.
            /// </summary>
            protected override void SetItem(int index, Direct2DListViewColumn item)
            {
                ArgumentNullException.ThrowIfNull(item);
                this[index].Owner = null;
                base.SetItem(index, item);
                item.Owner = owner;
                owner.OnColumnsChanged();
            }

            protected override void RemoveItem(int index)
            {
                this[index].Owner = null;
                base.RemoveItem(index);
                owner.OnColumnsChanged();
            }

            /// <summary>
            /// Owners are cleared while the items can still be enumerated; after base.ClearItems
            /// there is nothing left to detach.
            /// </summary>
            protected override void ClearItems()
            {
                foreach (Direct2DListViewColumn column in this)
                {
                    column.Owner = null;
                }

                base.ClearItems();
                owner.OnColumnsChanged();
            }
        }

        /// <summary>
        /// Mirrors ColumnCollection for rows. Every structural change ends in OnItemsChanged, which
        /// resets selection, focus, anchor and hot row, because stored row indices no longer match
        /// once rows shift.
        /// </summary>
        public sealed class ItemCollection : Collection<Direct2DListViewItem>
        {
            private readonly Direct2DListView owner;

            internal ItemCollection(Direct2DListView owner)
            {
                this.owner = owner;
            }

            /// <summary>Creates a new item with the specified text and adds it to the collection.</summary>
            public Direct2DListViewItem Add(string text)
            {
                Direct2DListViewItem item = new(text);
                Add(item);
                return item;
            }

            /// <summary>Adds a range of items to the collection.</summary>
            public void AddRange(IEnumerable<Direct2DListViewItem> newItems)
            {
                // Fails before BeginUpdate, so a null argument never leaves the update count
                // raised.
                ArgumentNullException.ThrowIfNull(newItems);

                // The BeginUpdate/EndUpdate bracket turns N Add calls into a single layout pass.
                // The finally block restores the count even when adding a null item throws partway
                // through.
                owner.BeginUpdate();
                try
                {
                    foreach (Direct2DListViewItem item in newItems)
                    {
                        Add(item);
                    }
                }
                finally
                {
                    owner.EndUpdate();
                }
            }

            /// <summary>
            /// Null items are rejected before insertion. Any insert, even at the end, clears the
            /// current selection through OnItemsChanged.
            /// </summary>
            protected override void InsertItem(int index, Direct2DListViewItem item)
            {
                ArgumentNullException.ThrowIfNull(item);
                base.InsertItem(index, item);
                item.Owner = owner;
                owner.OnItemsChanged();
            }

            protected override void SetItem(int index, Direct2DListViewItem item)
            {
                ArgumentNullException.ThrowIfNull(item);
                this[index].Owner = null;
                base.SetItem(index, item);
                item.Owner = owner;
                owner.OnItemsChanged();
            }

            protected override void RemoveItem(int index)
            {
                this[index].Owner = null;
                base.RemoveItem(index);
                owner.OnItemsChanged();
            }

            /// <summary>
            /// Detaching happens before the base clear, while the items are still enumerable.
            /// </summary>
            protected override void ClearItems()
            {
                foreach (Direct2DListViewItem item in this)
                {
                    item.Owner = null;
                }

                base.ClearItems();
                owner.OnItemsChanged();
            }
        }

        #endregion

        #region State

        private readonly ColumnCollection columns;
        private readonly ItemCollection items;

        /// <summary>
        /// Child scroll bar controls placed by UpdateScrollState. Their Value mirrors the pixel
        /// scroll offsets, so 1 unit is 1 pixel.
        /// </summary>
        private readonly PdnVScrollBar vScrollBar;
        private readonly PdnHScrollBar hScrollBar;
        private PdnContextMenuStrip? contextMenu;
        private readonly PdnToolStripMenuItem copyMenuItem;
        private readonly PdnToolStripMenuItem selectAllMenuItem;

        /// <summary>
        /// Row with the keyboard focus cue, separate from selection; null when there is none or
        /// after the items change. SetFocusedRow keeps it within range.
        /// </summary>
        private int? focusedRowIndex;
        /// <summary>
        /// Pivot for Shift range selection and drag selection. Plain and Ctrl clicks and toggles
        /// move it; Shift extensions leave it where it is.
        /// </summary>
        private int? selectionAnchorRowIndex;
        /// <summary>
        /// Nullable so that OnDispose can free it and clear the field; every later use checks it
        /// for null.
        /// </summary>
        private Timer? autoScrollTimer;
        /// <summary>
        /// True between a left press on a row and the button release or loss of capture. Mouse
        /// moves, wheel and timer ticks extend the selection only while it is set.
        /// </summary>
        private bool isMouseSelecting;
        /// <summary>
        /// Snapshot of the selection taken when a Ctrl-drag starts; each drag update unions it with
        /// the anchor-to-mouse range. Null for a plain drag, which replaces the selection.
        /// </summary>
        private SortedSet<int>? dragInitialSelection;
        /// <summary>
        /// Updated on each mouse move so the auto-scroll timer, which has no event position of its
        /// own, knows how far past the edge the pointer is.
        /// </summary>
        private Point lastMousePosition;
        private bool lastColumnFillsWidth;

        // Must set one or both of ForeColor/BackColor. When either is set and
        // the theme changes, we do not want to adjust it. So we track it so we
        // can correctly apply the current theme if neither is set.
        private bool isForeColorSet;
        /// <summary>
        /// Set by the ForeColor/BackColor setters and cleared by the Reset methods. While clear,
        /// the getters return theme colors, so a theme change is picked up on the next paint.
        /// </summary>
        private bool isBackColorSet;

        // If this is a value then that row is in the hot state
        private int? hotRowIndex;

        /// <summary>
        /// Nesting depth of BeginUpdate; RequestLayout and OnSelectedIndexChanged defer their work
        /// while it is above zero.
        /// </summary>
        private int updateCount;
        /// <summary>
        /// Raised by UpdateScrollState while it sets the last column's width, so that this write
        /// cannot trigger a nested RequestLayout from inside the layout pass.
        /// </summary>
        private int layoutSuppressionCount;
        /// <summary>
        /// Records that the selection changed during an update, so EndUpdate raises
        /// SelectedIndexChanged once at the end rather than once per change.
        /// </summary>
        private bool isSelectedIndexChangedPending;

        /// <summary>
        /// Pixel scroll offsets into the content. SetScrollOffset and UpdateScrollState keep them
        /// within 0..MaxScrollOffsetX/Y.
        /// </summary>
        private int scrollOffsetX;
        private int scrollOffsetY;
        /// <summary>
        /// Total column width and items.Count × RowHeight, cached by UpdateScrollState and used for
        /// the maximum scroll offsets and the scroll bar ranges.
        /// </summary>
        private int contentWidth;
        private int contentHeight;
        /// <summary>
        /// Last visibility chosen by UpdateScrollState. Bounds calculations use these fields rather
        /// than the controls' Visible property.
        /// </summary>
        private bool isVScrollBarVisible;
        private bool isHScrollBarVisible;
        /// <summary>
        /// Column being resized by a divider drag, with the mouse X and the column width at the
        /// press; new widths are measured from these start values, not accumulated step by step.
        /// </summary>
        private int? resizingColumnIndex;
        private int resizeStartMouseX;
        private int resizeStartColumnWidth;

        /// <summary>
        /// Not readonly because OnDispose frees it through a ref parameter.
        /// </summary>
        private SelectionHighlightRenderer selectionHighlightRenderer =
            new(DeviceColorSpace.CssSrgb);

        /// <summary>
        /// Brushes are created once and only have their color changed before each use, instead of
        /// being allocated on every paint.
        /// </summary>
        private readonly SolidColorBrush textBrush = new();
        private readonly SolidColorBrush headerTextBrush = new();
        private readonly SolidColorBrush headerBackBrush = new();
        private readonly SolidColorBrush lineBrush = new();
        private readonly SolidColorBrush borderBrush = new();
        private readonly SolidColorBrush backBrush = new();
        private readonly SolidColorBrush cornerBrush = new();
        private readonly SolidColorBrush focusBrush = new();

        // Keyed by (rowIndex, columnIndex)
        private readonly Dictionary<(int RowIndex, int ColumnIndex), (int MaxWidth, ITextLayout TextLayout)> cellLayouts = [];
        // Keyed by columnIndex
        private readonly Dictionary<int, (int MaxWidth, ITextLayout TextLayout)> headerLayouts = [];
        /// <summary>
        /// Row accessibility objects are cached per index so that repeated queries return the same
        /// instance; OnItemsChanged clears the cache because indices shift.
        /// </summary>
        private readonly Dictionary<int, RowAccessibleObject> rowAccessibleObjects = [];
        /// <summary>
        /// Sorted so that Min is the lowest selected row (SelectedIndex, the accessibility
        /// GetSelected) and enumeration gives rows in order, as Copy needs.
        /// </summary>
        private readonly SortedSet<int> selectedRows = [];
        private bool headerVisible = true;
        private bool multiSelect = true;
        private bool hotTracking = true;

        #endregion

        #region Construction

        /// <summary>
        /// Sets paint styles, builds the two hidden scroll bars, the auto-scroll timer and a
        /// Copy/Select All context menu, all inside SuspendLayout so that adding the child controls
        /// does not lay out an empty list.
        /// </summary>
        public Direct2DListView()
        {
            SetStyle(ControlStyles.UserPaint, value: true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, value: true);
            SetStyle(ControlStyles.ResizeRedraw, value: true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, value: true);
            SetStyle(ControlStyles.Selectable, value: true);
            SetStyle(ControlStyles.StandardDoubleClick, value: true);
            SetStyle(ControlStyles.UseTextForAccessibility, value: false);
            TabStop = true;
            columns = new(this);
            items = new(this);
            // Balanced by ResumeLayout(false) at the end; false skips an immediate layout, because
            // there are no columns or items yet.
            SuspendLayout();

            vScrollBar = new PdnVScrollBar
            {
                Name = nameof(vScrollBar),
                Visible = false,
            };

            vScrollBar.ValueChanged += OnVScrollBarValueChanged;
            Controls.Add(vScrollBar);

            hScrollBar = new PdnHScrollBar
            {
                Name = nameof(hScrollBar),
                Visible = false,
            };

            hScrollBar.ValueChanged += OnHScrollBarValueChanged;
            Controls.Add(hScrollBar);

            // Created stopped; UpdateAutoScrollTimer starts it only while a drag selection holds
            // the mouse past the top or bottom of the rows.
            autoScrollTimer = new Timer()
            {
                Interval = autoScrollIntervalMs,
            };

            autoScrollTimer.Tick += OnAutoScrollTimerTick;

            copyMenuItem = new()
            {
                Text = PdnResources.GetString("Menu.Edit.Copy.Text"),
                Image = UIImageResource.Get("Icons.MenuEditCopyIcon").ScaledImage?.Resource,
                ShortcutKeyDisplayString = new KeysConverter().ConvertToString(Keys.Control | Keys.C),
            };

            copyMenuItem.Click += OnCopyMenuItemClick;

            selectAllMenuItem = new()
            {
                Text = PdnResources.GetString("Menu.Edit.SelectAll.Text"),
                Image = UIImageResource.Get("Icons.MenuEditSelectAllTextIcon").ScaledImage?.Resource,
                ShortcutKeyDisplayString = new KeysConverter().ConvertToString(Keys.Control | Keys.A),
            };

            selectAllMenuItem.Click += OnSelectAllMenuItemClick;

            // Assigned to ContextMenuStrip, so WinForms shows it on right-click. OnMouseDown has
            // already selected the clicked row by then, and OnContextMenuOpening sets each item's
            // Enabled state just before display.
            contextMenu = new PdnContextMenuStrip();
            contextMenu.Renderer = new PdnToolStripRenderer();
            contextMenu.Items.Add(copyMenuItem);
            contextMenu.Items.Add(selectAllMenuItem);
            contextMenu.Opening += OnContextMenuOpening;
            ContextMenuStrip = contextMenu;

            ResumeLayout(false);
        }

        #endregion

        #region Disposable Pattern

        /// <summary>
        /// Cached text layouts are disposed only on the managed path. The timer, menu and highlight
        /// renderer go through DisposableUtil.Free, which receives the disposing flag and clears
        /// each field.
        /// </summary>
        protected override void OnDispose(bool disposing)
        {
            if (disposing)
            {
                InvalidateLayouts();
            }

            DisposableUtil.Free(ref autoScrollTimer, disposing);
            DisposableUtil.Free(ref contextMenu, disposing);
            DisposableUtil.Free(ref selectionHighlightRenderer, disposing);

            base.OnDispose(disposing);
        }

        #endregion

        #region Public Properties

        private protected override void OnConfigureHwndSwapChain(
            IDeviceContext deviceContext,
            ref HwndSwapChainConfigInfo swapChainConfig)
        {
            swapChainConfig.IsCompositionTopmost = false;
            base.OnConfigureHwndSwapChain(deviceContext, ref swapChainConfig);
        }

        /// <summary>
        /// While no color has been assigned, the getter follows the theme: system window text, or
        /// the Aero form text color when the Aero theme is active. OnThemeConfigChanged only
        /// repaints, and the next paint reads the current theme here.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                if (!isForeColorSet)
                {
                    if (ThemeConfig.EffectiveTheme != PdnTheme.Aero)
                    {
                        return SystemColors.WindowText;
                    }
                    else
                    {
                        return AeroColors.FormTextColor;
                    }
                }
                else
                {
                    return base.ForeColor;
                }
            }

            set
            {
                isForeColorSet = true;
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// The flag is cleared after the base call, so even if the base reset goes through the
        /// overridden setter, the getter ends up back on theme colors.
        /// </summary>
        public override void ResetForeColor()
        {
            base.ResetForeColor();
            isForeColorSet = false;
        }

        public override Color BackColor
        {
            get
            {
                if (!isBackColorSet)
                {
                    if (ThemeConfig.EffectiveTheme != PdnTheme.Aero)
                    {
                        return SystemColors.Window;
                    }
                    else
                    {
                        return AeroColors.ContentBackColor;
                    }
                }
                else
                {
                    return base.BackColor;
                }
            }

            set
            {
                isBackColorSet = true;
                base.BackColor = value;
            }
        }

        public override void ResetBackColor()
        {
            base.ResetBackColor();
            isBackColorSet = false;
        }

        /// <summary>
        /// Theme-dependent colors for the frame, the header and the scroll bar corner. They are
        /// read on every render, so a theme change needs no extra work.
        /// </summary>
        private static Color BorderColor =>
            ThemeConfig.EffectiveTheme != PdnTheme.Aero
            ? SystemColors.ControlDark
            : AeroColors.BorderOuterColor;

        private static Color HeaderBackColor =>
            ThemeConfig.EffectiveTheme != PdnTheme.Aero
            ? SystemColors.Control
            : AeroColors.FormBackColor;

        private static Color HeaderTextColor =>
            ThemeConfig.EffectiveTheme != PdnTheme.Aero
            ? SystemColors.ControlText
            : AeroColors.FormTextColor;

        /// <summary>Gets the collection of columns.</summary>
        public ColumnCollection Columns => columns;

        /// <summary>Gets the collection of items.</summary>
        public ItemCollection Items => items;

        /// <summary>Gets or sets a value indicating whether the header is visible.</summary>
        public bool HeaderVisible
        {
            get => headerVisible;

            set
            {
                if (headerVisible != value)
                {
                    headerVisible = value;
                    RequestLayout();
                }
            }
        }

        /// <summary>
        /// When set, UpdateScrollState stretches the last column over any free width on each
        /// layout, and HitTestColumnDivider gives no divider to that column.
        /// </summary>
        public bool LastColumnFillsWidth
        {
            get => lastColumnFillsWidth;

            set
            {
                if (lastColumnFillsWidth != value)
                {
                    lastColumnFillsWidth = value;
                    RequestLayout();
                }
            }
        }

        /// <summary>
        /// Turning tracking off clears the hot row right away; SetHotRow refuses new hot rows while
        /// this is false.
        /// </summary>
        public bool HotTracking
        {
            get => hotTracking;

            set
            {
                if (hotTracking != value)
                {
                    hotTracking = value;
                    SetHotRow(null);
                }
            }
        }

        /// <summary>
        /// Turning multi-select off reduces an existing selection to one row. Example: rows {2,5,7}
        /// selected with focus on 5 leaves {5}; with focus on 3, which is not selected, it leaves
        /// {2}, the lowest.
        /// </summary>
        public bool MultiSelect
        {
            get => multiSelect;

            set
            {
                if (multiSelect != value)
                {
                    multiSelect = value;

                    // If multiselect is turned off then we have to ensure only the
                    // necessary amount of rows are still selected
                    if (!value && selectedRows.Count > 1)
                    {
                        // Snapshot taken before clearing, so FinishSelectionChange can detect the
                        // change and raise SelectedIndexChanged.
                        SortedSet<int> previousSelection = new(selectedRows);

                        // Prefer to keep the focused row, if any, selected
                        int selectedRowIndex = focusedRowIndex is int focusedIndex
                            && selectedRows.Contains(focusedIndex)
                            ? focusedIndex
                            : selectedRows.Min;
                        // The kept row was chosen above from the set before it is cleared here.
                        selectedRows.Clear();
                        selectedRows.Add(selectedRowIndex);
                        FinishSelectionChange(previousSelection);
                        NotifyAccessibilityClients(AccessibleEvents.Selection, selectedRowIndex);
                    }
                }
            }
        }

        /// <summary>Gets or sets a value indicating whether horizontal scrolling is enabled. Only true is supported.</summary>
        public bool Scrollable
        {
            // Each of these three properties accepts only its single supported value; assigning
            // that value does nothing, and any other value throws NotImplementedException.
            get => true;

            set
            {
                if (!value)
                {
                    throw new NotImplementedException("Scrollable must be true");
                }
            }
        }

        /// <summary>Gets or sets the view. Only <see cref="View.Details"/> is supported.</summary>
        public View View
        {
            get => View.Details;

            set
            {
                if (value != View.Details)
                {
                    throw new NotImplementedException("Only View.Details is implemented");
                }
            }
        }

        /// <summary>Gets or sets a value indicating whether column reordering is allowed. Only false is supported.</summary>
        public bool AllowColumnReorder
        {
            get => false;

            set
            {
                if (value)
                {
                    throw new NotImplementedException("Column reordering is not implemented; AllowColumnReorder must be false");
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>Suppresses layout and repainting until the matching <see cref="EndUpdate"/> call.</summary>
        public void BeginUpdate()
        {
            // Nesting is supported: only the outermost EndUpdate triggers layout and the deferred
            // event.
            updateCount++;
        }

        /// <summary>Resumes layout and repainting after a <see cref="BeginUpdate"/> call.</summary>
        public void EndUpdate()
        {
            // An EndUpdate without a matching BeginUpdate is ignored, so the count cannot go
            // negative.
            if (updateCount == 0)
            {
                return;
            }

            updateCount--;

            // Layout runs before the deferred SelectedIndexChanged, so handlers see up-to-date
            // scroll state.
            if (updateCount == 0)
            {
                RequestLayout();

                if (isSelectedIndexChangedPending)
                {
                    isSelectedIndexChangedPending = false;
                    OnSelectedIndexChanged();
                }
            }
        }

        /// <summary>Sets the width of a column based on the content.</summary>
        public void AutoResizeColumn(int columnIndex, ColumnHeaderAutoResizeStyle headerAutoResize)
        {
            // Widths come from MeasureTextWidth plus CellPaddingX on both sides, then are raised
            // to at least minColumnWidth. Example: cell texts measuring 40 and 55 px with 4 px
            // padding give 55 + 8 = 63; a column with no items gives 0 + 8 = 8.
            if (columnIndex < 0 || columnIndex >= columns.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(columnIndex));
            }

            int newWidth;

            switch (headerAutoResize)
            {
                // None changes nothing and returns before any width is assigned.
                case ColumnHeaderAutoResizeStyle.None:
                    return;

                case ColumnHeaderAutoResizeStyle.HeaderSize:
                    newWidth = MeasureTextWidth(columns[columnIndex].Text) + (CellPaddingX * 2);
                    break;

                // Only the text of that column in each row is measured; the header text is not
                // included in this mode.
                case ColumnHeaderAutoResizeStyle.ColumnContent:
                    newWidth = 0;
                    foreach (Direct2DListViewItem item in items)
                    {
                        newWidth = Math.Max(newWidth, MeasureTextWidth(item.GetCellText(columnIndex)));
                    }

                    newWidth += CellPaddingX * 2;
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(headerAutoResize, nameof(headerAutoResize));
            }

            columns[columnIndex].Width = Math.Max(minColumnWidth, newWidth);
        }

        /// <summary>
        /// The keyboard-focused row, which may differ from SelectedIndex and may be unselected
        /// after a Ctrl toggle.
        /// </summary>
        public int? FocusedIndex => focusedRowIndex;

        /// <summary>Gets the indices of the selected items in ascending order.</summary>
        public IReadOnlyList<int> GetSelectedIndices()
        {
            // Returns a copy, so later selection changes do not alter the returned list.
            return selectedRows.ToArray();
        }

        /// <summary>Gets or sets the index of the selected item. -1 if no item is selected.</summary>
        public int SelectedIndex
        {
            get
            {
                // With several rows selected this is the lowest index, not the focused or
                // last-clicked row.
                return selectedRows.Count == 0 ? -1 : selectedRows.Min;
            }

            set
            {
                // Any negative value clears the selection; an index at or past the count throws; a
                // valid index behaves like a plain click, replacing the selection, moving the
                // anchor and scrolling the row into view.
                if (value < 0)
                {
                    ClearSelection();
                }
                else if (value >= items.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }
                else
                {
                    SelectRowWithModifiers(value, isShiftDown: false, isControlDown: false, isKeyboard: false);
                }
            }
        }

        /// <summary>Gets the primary selected item, or null if there is no selection.</summary>
        public Direct2DListViewItem? SelectedItem
        {
            get
            {
                int selectedIndex = SelectedIndex;
                return selectedIndex >= 0 ? items[selectedIndex] : null;
            }
        }

        public event EventHandler? SelectedIndexChanged;

        /// <summary>
        /// During BeginUpdate the event is only recorded; EndUpdate raises it once.
        /// </summary>
        private void OnSelectedIndexChanged()
        {
            if (updateCount > 0)
            {
                isSelectedIndexChangedPending = true;
                return;
            }

            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Callers take a snapshot before changing selectedRows. Comparing sets means that
        /// re-selecting the same rows neither repaints nor raises SelectedIndexChanged.
        /// </summary>
        private void FinishSelectionChange(IReadOnlySet<int> before)
        {
            if (!before.SetEquals(selectedRows))
            {
                Invalidate();
                OnSelectedIndexChanged();
            }
        }

        /// <summary>Returns true if the specified row is selected.</summary>
        public bool IsSelected(int rowIndex)
        {
            return selectedRows.Contains(rowIndex);
        }

        /// <summary>Selects all items if multi-select is enabled.</summary>
        public void SelectAll()
        {
            // Does nothing with no items or in single-select mode; otherwise it selects every
            // index and sends one SelectionWithin notification rather than one per row.
            if (items.Count == 0 || !multiSelect)
            {
                return;
            }

            SortedSet<int> previousSelectedRows = new(selectedRows);
            selectedRows.Clear();

            for (int i = 0; i < items.Count; i++)
            {
                selectedRows.Add(i);
            }

            FinishSelectionChange(previousSelectedRows);
            NotifyAccessibilityClients(AccessibleEvents.SelectionWithin);
        }

        /// <summary>Clears the current selection.</summary>
        public void ClearSelection()
        {
            // Returning early when nothing is selected avoids an accessibility notification for no
            // change.
            if (selectedRows.Count == 0)
            {
                return;
            }

            SortedSet<int> previousSelectedRows = new(selectedRows);
            selectedRows.Clear();
            FinishSelectionChange(previousSelectedRows);
            NotifyAccessibilityClients(AccessibleEvents.SelectionWithin);
        }

        /// <summary>Copies the selected rows to the clipboard as tab-delimited text.</summary>
        public void Copy()
        {
            // Builds tab-separated cells per row, in ascending row order because selectedRows is
            // sorted. Example: selected rows ("a","b") and ("c","d") give "a\tb", a newline, then
            // "c\td".
            if (selectedRows.Count == 0)
            {
                return;
            }

            StringBuilder sb = new();

            // A column count of zero still appends the row separators, with no cell text between
            // them.
            foreach (int selectedRowIndex in selectedRows)
            {
                if (sb.Length > 0)
                {
                    sb.Append(Environment.NewLine);
                }

                Direct2DListViewItem item = items[selectedRowIndex];

                for (int columnIndex = 0; columnIndex < columns.Count; columnIndex++)
                {
                    if (columnIndex > 0)
                    {
                        sb.Append('\t');
                    }

                    sb.Append(item.GetCellText(columnIndex));
                }
            }

            // Clipboard failures are swallowed so that a failed copy does not escape the menu or
            // key handler; exceptions that IsCriticalNonOomException treats as critical are
            // rethrown.
            try
            {
                PdnClipboard.Instance.SetText(sb.ToString());
            }
            catch (Exception ex)
            {
                if (ExceptionUtil.IsCriticalNonOomException(ex))
                {
                    throw;
                }
            }
        }

        /// <summary>Makes a single existing row the focused row.</summary>
        private void SetFocusedRow(int? rowIndex, bool scrollIntoView)
        {
            // An index outside 0..Count-1, or null, clears the focus instead of keeping a stale
            // index.
            int? focusedRowIndex = rowIndex is int rowIndexValue && rowIndexValue >= 0 && rowIndexValue < items.Count
                ? rowIndexValue
                : null;

            // Repaint and the Focus notification happen only on a real change, but the scroll
            // below runs even when the focus stays on the same row.
            if (this.focusedRowIndex != focusedRowIndex)
            {
                this.focusedRowIndex = focusedRowIndex;
                Invalidate();
                if (focusedRowIndex is int focusedRow)
                {
                    NotifyAccessibilityClients(AccessibleEvents.Focus, focusedRow);
                }
            }

            if (scrollIntoView && focusedRowIndex.HasValue)
            {
                int tmpIndex = focusedRowIndex.Value;
                EnsureRowVisible(tmpIndex);
            }
        }

        /// <summary>Selects a row using Windows-style modifier semantics.</summary>
        private void SelectRowWithModifiers(
            int rowIndex,
            bool isShiftDown,
            bool isControlDown,
            bool isKeyboard)
        {
            // Callers may pass any index; out-of-range rows are ignored without touching selection
            // or focus.
            if (rowIndex < 0 || rowIndex >= items.Count)
            {
                return;
            }

            // Dropping the modifiers sends single-select mode down the plain replace branch below.
            if (!multiSelect)
            {
                // Only one row can be selected; ignore modifiers
                isShiftDown = false;
                isControlDown = false;
            }

            SortedSet<int> previousSelection = new(selectedRows);

            // The anchor is read but not moved here, so repeated Shift selections pivot on one
            // row. Example: anchor 2, Shift on row 5 gives {2,3,4,5}; a later Shift on row 0 gives
            // {0,1,2}. If the anchor is missing or past the end, the range is just rowIndex.
            if (isShiftDown)
            {
                // Shift: select a contiguous range between anchor and rowIndex.
                // With Ctrl held too, keep the existing selection and extend the range.
                int anchorIndex = selectionAnchorRowIndex is int anchor && anchor < items.Count
                    ? anchor
                    : rowIndex;
                // Ctrl+Shift keeps the existing rows and adds the new range to them.
                if (!isControlDown)
                {
                    selectedRows.Clear();
                }

                int start = Math.Min(anchorIndex, rowIndex);
                int end = Math.Max(anchorIndex, rowIndex);
                for (int i = start; i <= end; i++)
                {
                    selectedRows.Add(i);
                }
            }
            else if (isControlDown)
            {
                // Ctrl: toggle (never while using the keyboard)
                if (!isKeyboard && !selectedRows.Remove(rowIndex))
                {
                    // Reached only for mouse or accessibility input when the row was not already
                    // selected; Remove has already deselected a selected row. With the keyboard,
                    // Ctrl only moves focus and anchor, which is how Ctrl+arrow moves without
                    // changing the selection.
                    selectedRows.Add(rowIndex);
                }

                selectionAnchorRowIndex = rowIndex;
            }
            else
            {
                // No modifier: replace the selection
                selectedRows.Clear();
                selectedRows.Add(rowIndex);
                selectionAnchorRowIndex = rowIndex;
            }

            // Focus follows the row and scrolls it into view before the change is published, so
            // SelectedIndexChanged handlers see the final scroll position.
            SetFocusedRow(rowIndex, scrollIntoView: true);
            FinishSelectionChange(previousSelection);
            // A single selected row that is this row gets the specific Selection event; any other
            // result is reported as a general change within the list.
            if (selectedRows.Count == 1 && selectedRows.Contains(rowIndex))
            {
                NotifyAccessibilityClients(AccessibleEvents.Selection, rowIndex);
            }
            else
            {
                NotifyAccessibilityClients(AccessibleEvents.SelectionWithin);
            }
        }

        // Keyboard Ctrl+Space toggle - unlike left-click which replaces the selection when the
        // clicked row is unselected, this always leaves the row in the toggled state
        private void ToggleRowSelection(int rowIndex)
        {
            // Unlike SelectRowWithModifiers, this always flips the row and sends SelectionAdd or
            // SelectionRemove for it. In single-select mode, adding a row first drops the others.
            if (rowIndex < 0 || rowIndex >= items.Count)
            {
                return;
            }

            SortedSet<int> previousSelection = new(selectedRows);

            if (!selectedRows.Remove(rowIndex))
            {
                if (!multiSelect)
                {
                    selectedRows.Clear();
                }

                selectedRows.Add(rowIndex);
                NotifyAccessibilityClients(AccessibleEvents.SelectionAdd, rowIndex);
            }
            else
            {
                NotifyAccessibilityClients(AccessibleEvents.SelectionRemove, rowIndex);
            }

            // The toggled row becomes the anchor whether it was added or removed, so a following
            // Shift range starts from it.
            selectionAnchorRowIndex = rowIndex;
            FinishSelectionChange(previousSelection);
        }

        private void SetHotRow(int? rowIndex)
        {
            // No row is hot while tracking is off, while the control is disabled, or for an index
            // outside the items, whatever the caller passes.
            int? newHotRowIndex = hotTracking && Enabled && rowIndex is int row && row >= 0 && row < items.Count
                ? rowIndex
                : null;

            if (hotRowIndex != newHotRowIndex)
            {
                hotRowIndex = newHotRowIndex;
                Invalidate();
            }
        }

        // Figure out if the mouse is over a row. If it is and it wasn't
        // previously the hot item, make that the hot item.
        private void UpdateHotRow(Point clientPoint)
        {
            // HitTestRow returns null outside the rows area or past the last item, which clears
            // the hot row.
            SetHotRow(HitTestRow(clientPoint));
        }

        /// <summary>Scrolls vertically if necessary to make the specified row fully visible.</summary>
        private void EnsureRowVisible(int rowIndex)
        {
            // An empty rows area, for example a control too small to show rows, skips scrolling.
            Rectangle rowsBounds = GetRowsBounds();
            if (rowsBounds.Height <= 0)
            {
                return;
            }

            // Row positions are in content pixels. Example: RowHeight 20, visible height 50,
            // offset 0, row 3 spans 60..80; since 80 > 50 the offset becomes min(60, 80 - 50) =
            // 30. If the row were taller than the view, min keeps its top edge visible.
            int rowHeight = RowHeight;
            int rowTop = rowIndex * rowHeight;
            int rowBottom = rowTop + rowHeight;

            if (rowTop < scrollOffsetY)
            {
                SetScrollOffset(scrollOffsetX, rowTop);
            }
            else if (rowBottom > (scrollOffsetY + rowsBounds.Height))
            {
                // Bring the bottom into view; SetScrollOffset clamps the offset.
                SetScrollOffset(scrollOffsetX, Math.Min(rowTop, rowBottom - rowsBounds.Height));
            }
        }
        /// <summary>
        /// Enabled states are set each time the menu opens, so they reflect the selection at that
        /// moment.
        /// </summary>
        private void OnContextMenuOpening(object? sender, CancelEventArgs e)
        {
            copyMenuItem.Enabled = selectedRows.Count > 0;
            selectAllMenuItem.Enabled = items.Count > 0 && multiSelect;
        }

        private void OnCopyMenuItemClick(object? sender, EventArgs e)
        {
            Copy();
        }

        private void OnSelectAllMenuItemClick(object? sender, EventArgs e)
        {
            SelectAll();
        }

        internal void OnColumnsChanged()
        {
            InvalidateLayouts();
            RequestLayout();
        }

        /// <summary>
        /// Only layout is requested; the width-keyed layout caches rebuild entries whose width no
        /// longer matches as they are next used.
        /// </summary>
        internal void OnColumnWidthChanged()
        {
            RequestLayout();
        }

        /// <summary>
        /// Only header layouts are dropped, because cell text is not affected by a header text
        /// change.
        /// </summary>
        internal void OnColumnTextChanged()
        {
            InvalidateHeaderLayouts();
            RequestLayout();
        }

        /// <summary>
        /// Indices no longer line up after any item change, so focus, anchor, hot row, selection
        /// and cached accessible rows are all reset. The event is raised only when something was
        /// selected before.
        /// </summary>
        internal void OnItemsChanged()
        {
            InvalidateLayouts();
            rowAccessibleObjects.Clear();
            focusedRowIndex = null;
            selectionAnchorRowIndex = null;
            hotRowIndex = null;

            bool hadSelection = selectedRows.Count > 0;
            selectedRows.Clear();

            RequestLayout();

            if (hadSelection)
            {
                OnSelectedIndexChanged();
            }
        }

        internal void OnItemTextChanged()
        {
            InvalidateLayouts();
            RequestLayout();
        }

        /// <summary>
        /// Does nothing during BeginUpdate or while UpdateScrollState writes the last column width;
        /// the outermost EndUpdate or the layout already running takes over.
        /// </summary>
        private void RequestLayout()
        {
            if (updateCount == 0 && layoutSuppressionCount == 0)
            {
                PerformLayout();
                Invalidate();
            }
        }

        /// <summary>
        /// Font changes row height and text sizes, so layouts are rebuilt and scroll state
        /// recomputed right away. It is not routed through RequestLayout, so this also runs during
        /// an update.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            InvalidateLayouts();
            PerformLayout();
            Invalidate();
            base.OnFontChanged(e);
        }

        /// <summary>
        /// A disabled control shows no hot row, and the highlight and focus colors change, so it
        /// repaints.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            SetHotRow(null);
            Invalidate();
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Repaints on focus changes, because focus affects how rows are drawn.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            Invalidate();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Invalidate();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Colors are read from the theme at paint time, so a repaint is all a theme change needs.
        /// </summary>
        void IOnThemeConfigChanged.OnThemeConfigChanged()
        {
            Invalidate();
        }

        #endregion

        #region Layout Calculations

        // Layout constants, scaled from DIPs at render time

        private int LineHeight => Math.Max(1, (int)Math.Ceiling(Font.GetHeight()));
        /// <summary>
        /// Paddings are DIP values converted at the current UI scale on every read. Example:
        /// LineHeight 15 with CellPaddingY 1 gives RowHeight 17; HeaderHeight is 0 when the header
        /// is hidden.
        /// </summary>
        private int CellPaddingX => UIScaleFactor.Current.ConvertDipsToPixelsInt(4);
        private int CellPaddingY => UIScaleFactor.Current.ConvertDipsToPixelsInt(1);
        private int HeaderPaddingY => UIScaleFactor.Current.ConvertDipsToPixelsInt(4);
        private int RowHeight => LineHeight + (CellPaddingY * 2);
        private int HeaderHeight => headerVisible ? (LineHeight + (HeaderPaddingY * 2)) : 0;

        // How far on either side of a column edge in the header counts as a hit when
        // starting a column resize
        private int DividerGripTolerance => UIScaleFactor.Current.ConvertDipsToPixelsInt(3);
        /// <summary>
        /// Unit for horizontal scrolling: one Left/Right key press, the scroll bar SmallChange, and
        /// three times this per wheel line.
        /// </summary>
        private int ColumnWidthScrollStep => UIScaleFactor.Current.ConvertDipsToPixelsInt(16);

        /// <summary>
        /// Returns the client area inside the border, minus any scroll bars asked for. Example: a
        /// client 200 wide with a 17 px vertical bar gives innerWidth 199 - 17 = 182 and a width of
        /// 182 - 1 = 181, that is 200 - 2 - 17.
        /// </summary>
        private Rectangle GetInnerBounds(bool withVScrollBar, bool withHScrollBar)
        {
            int left = borderThickness;
            int top = borderThickness;
            int innerWidth = ClientSize.Width - borderThickness;
            int innerHeight = ClientSize.Height - borderThickness;

            if (withVScrollBar)
            {
                innerWidth -= vScrollBar.Width;
            }

            if (withHScrollBar)
            {
                innerHeight -= hScrollBar.Height;
            }

            // Negative sizes clamp to 0 so that a very small control yields an empty rectangle
            // instead of an invalid one.
            return new Rectangle(left, top, Math.Max(0, innerWidth - left), Math.Max(0, innerHeight - top));
        }

        private Rectangle GetHeaderBounds()
        {
            // The header ignores the vertical bar and spans the full inner width, because
            // UpdateScrollState places that bar starting at the rows' top edge, below the header.
            Rectangle innerBounds = GetInnerBounds(withVScrollBar: false, withHScrollBar: isHScrollBarVisible);
            return new Rectangle(innerBounds.X, innerBounds.Y, innerBounds.Width, Math.Min(innerBounds.Height, HeaderHeight));
        }

        /// <summary>
        /// Uses the visibility stored by the last UpdateScrollState; during a layout pass the
        /// two-argument overload is used instead, with trial visibility.
        /// </summary>
        private Rectangle GetRowsBounds()
        {
            return GetRowsBounds(isVScrollBarVisible, isHScrollBarVisible);
        }

        // The rows region for the specified scroll bar visibility
        private Rectangle GetRowsBounds(bool withVScrollBar, bool withHScrollBar)
        {
            Rectangle innerBounds = GetInnerBounds(withVScrollBar, withHScrollBar);
            // The header is clamped to the inner height, so the rows area never has a negative
            // height.
            int headerHeight = Math.Min(innerBounds.Height, HeaderHeight);
            return new Rectangle(innerBounds.X, innerBounds.Y + headerHeight, innerBounds.Width, innerBounds.Height - headerHeight);
        }

        // The bounds of a row in client coordinates (may be partially or fully off-screen)
        private Rectangle GetRowBounds(int rowIndex)
        {
            // Subtracting scrollOffsetY turns content position into client position. Example: rows
            // top 25, RowHeight 20, offset 30, row 2 → Y = 25 + 40 - 30 = 35.
            Rectangle rowsBounds = GetRowsBounds();
            int rowHeight = RowHeight;
            return new Rectangle(
                rowsBounds.X,
                rowsBounds.Y + (rowIndex * rowHeight) - scrollOffsetY,
                rowsBounds.Width,
                rowHeight);
        }

        // The bounds of a cell in client coordinates (may be partially or fully off-screen)
        private Rectangle GetCellBounds(int rowIndex, int columnIndex)
        {
            // Columns are offset by the horizontal scroll, so cells of scrolled-off columns have
            // negative X.
            Rectangle rowBounds = GetRowBounds(rowIndex);
            return new Rectangle(
                rowBounds.X + GetColumnLeft(columnIndex) - scrollOffsetX,
                rowBounds.Y,
                columns[columnIndex].Width,
                rowBounds.Height);
        }

        /// <summary>
        /// The maximum scroll is the content size minus the visible rows area, never below 0; a
        /// non-zero value means that axis can scroll.
        /// </summary>
        private int MaxScrollOffsetX => Math.Max(0, contentWidth - GetRowsBounds().Width);
        private int MaxScrollOffsetY => Math.Max(0, contentHeight - GetRowsBounds().Height);
        private bool CanScrollHorizontally => MaxScrollOffsetX > 0;
        private bool CanScrollVertically => MaxScrollOffsetY > 0;

        /// <summary>
        /// Sums the widths of the columns before this one, in content coordinates; an index equal
        /// to Count gives the total width.
        /// </summary>
        private int GetColumnLeft(int columnIndex)
        {
            int left = 0;

            for (int i = 0; i < columnIndex; i++)
            {
                left += columns[i].Width;
            }

            return left;
        }

        private int GetTotalColumnsWidth()
        {
            return GetColumnLeft(columns.Count);
        }

        /// <summary>Number of whole rows that fit in the rows region.</summary>
        private int RowsPerPage => Math.Max(1, GetRowsBounds().Height / RowHeight);

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Scroll state is recomputed on every layout, including resizes, since ResizeRedraw
            // and client size both affect the visible area.
            UpdateScrollState();
            base.OnLayout(levent);
        }

        /// <summary>
        /// Measures content, settles scroll bar visibility, clamps the offsets, then positions and
        /// configures the bars. The visibility fields are stored before clamping because
        /// MaxScrollOffsetX/Y read GetRowsBounds, which depends on them.
        /// </summary>
        private void UpdateScrollState()
        {
            contentWidth = GetTotalColumnsWidth();
            contentHeight = items.Count * RowHeight;

            // Visibility of one scroll bar can change the other's available range, so iterate
            // a few times until the state is stable
            bool vBarVisible = false;
            bool hBarVisible = false;

            // A bar never switches off once a pass turns it on, so visibility only grows and
            // settles within the three passes. Example: tall content turns on the vertical bar in
            // pass 1; the narrower width then overflows and turns on the horizontal bar in pass 2;
            // pass 3 finds no change and stops.
            for (int pass = 0; pass < 3; pass++)
            {
                Rectangle rowsBounds = GetRowsBounds(vBarVisible, hBarVisible);

                // Stretch the last column to fill any space to the right of it
                if (lastColumnFillsWidth && columns.Count > 0)
                {
                    // The fill width is recomputed each pass from that pass's row width, so it
                    // shrinks when a vertical bar appears. Example: rows 300 wide with the last
                    // column starting at 220 gives 80, but never less than minColumnWidth.
                    int lastColumnIndex = columns.Count - 1;
                    int lastColumnLeft = GetColumnLeft(lastColumnIndex);
                    int fillWidth = Math.Max(minColumnWidth, rowsBounds.Width - lastColumnLeft);
                    // The count suppresses the RequestLayout that the width change would otherwise
                    // start from inside this layout.
                    layoutSuppressionCount++;

                    try
                    {
                        columns[lastColumnIndex].Width = fillWidth;
                    }
                    finally
                    {
                        layoutSuppressionCount--;
                    }

                    contentWidth = GetTotalColumnsWidth();
                }

                // Vertical need compares content height to the trial rows height; horizontal need
                // compares the possibly stretched contentWidth to the trial width.
                bool needsVBar = vBarVisible || (contentHeight > rowsBounds.Height);
                bool needsHBar = hBarVisible || (contentWidth > rowsBounds.Width);

                if (needsVBar == vBarVisible && needsHBar == hBarVisible)
                {
                    break;
                }

                vBarVisible = needsVBar;
                hBarVisible = needsHBar;
            }

            isVScrollBarVisible = vBarVisible;
            isHScrollBarVisible = hBarVisible;

            // Read after the visibility fields are set, so it reflects the final bar state.
            Rectangle finalRowsBounds = GetRowsBounds();
            scrollOffsetX = Math.Clamp(scrollOffsetX, 0, MaxScrollOffsetX);
            scrollOffsetY = Math.Clamp(scrollOffsetY, 0, MaxScrollOffsetY);

            SizeInt32 clientSize = (SizeInt32)ClientSize;

            if (vBarVisible)
            {
                vScrollBar.Bounds = new Rectangle(
                    clientSize.Width - borderThickness - vScrollBar.Width,
                    finalRowsBounds.Y,
                    vScrollBar.Width,
                    finalRowsBounds.Height);
                // LargeChange is the visible height and the range is 0..contentHeight-1, which
                // matches the clamped maximum contentHeight - height under the usual Windows rule
                // that the thumb's top stops at Maximum - LargeChange + 1.
                vScrollBar.LargeChange = Math.Max(1, finalRowsBounds.Height);
                vScrollBar.SmallChange = RowHeight;
                vScrollBar.SetScrollInfo(0, Math.Max(0, contentHeight - 1), scrollOffsetY);
                vScrollBar.Visible = true;
            }
            else
            {
                vScrollBar.Visible = false;
            }

            if (hBarVisible)
            {
                // The horizontal bar runs between the borders and stops short of the vertical bar
                // when both show, leaving the corner that OnRenderImpl fills.
                hScrollBar.Bounds = new Rectangle(
                    borderThickness,
                    clientSize.Height - borderThickness - hScrollBar.Height,
                    Math.Max(0, clientSize.Width - (borderThickness * 2) - (vBarVisible ? vScrollBar.Width : 0)),
                    hScrollBar.Height);
                hScrollBar.Minimum = 0;
                // Set the same way as the vertical bar: Maximum contentWidth - 1 with LargeChange
                // equal to the visible width, so the bar reaches MaxScrollOffsetX. Value is
                // clamped to its range before assignment.
                hScrollBar.Maximum = Math.Max(0, contentWidth - 1);
                hScrollBar.LargeChange = Math.Max(1, finalRowsBounds.Width);
                hScrollBar.SmallChange = ColumnWidthScrollStep;
                hScrollBar.Value = Math.Clamp(scrollOffsetX, hScrollBar.Minimum, hScrollBar.Maximum);
                hScrollBar.Visible = true;
            }
            else
            {
                hScrollBar.Visible = false;
            }

            Invalidate();
        }

        #endregion

        #region Text Layouts

        /// <summary>
        /// The caches own their layouts, so entries are disposed before clearing; callers that got
        /// references through CreateRef keep theirs.
        /// </summary>
        private void InvalidateLayouts()
        {
            foreach ((int maxWidth, ITextLayout textLayout) in cellLayouts.Values)
            {
                textLayout.Dispose();
            }

            cellLayouts.Clear();
            InvalidateHeaderLayouts();
        }

        private void InvalidateHeaderLayouts()
        {
            foreach ((int maxWidth, ITextLayout textLayout) in headerLayouts.Values)
            {
                textLayout.Dispose();
            }

            headerLayouts.Clear();
        }

        /// <summary>Creates an unrealized, single-line, ellipsis-trimmed layout for table text.</summary>
        private TextLayout CreateTextLayout(IDrawingContext dc, string text, int maxWidth)
        {
            // Height is limited to one line and width to maxWidth, with no wrapping and
            // character-granular ellipsis trimming, so long cell text ends in "…" inside its cell.
            TextLayout textLayout = UIText.CreateLayout(
                dc,
                text,
                Font,
                layoutAlgorithm: null,
                hotkeyRenderMode: HotkeyRenderMode.None,
                maxWidth: Math.Max(0, maxWidth),
                maxHeight: LineHeight);

            textLayout.ParagraphAlignment = ParagraphAlignment.Near;
            textLayout.TextAlignment = PaintDotNet.DirectWrite.TextAlignment.Leading;
            textLayout.WordWrapping = WordWrapping.NoWrap;
            textLayout.TrimmingGranularity = TrimmingGranularity.Character;
            textLayout.TrimmingStyle = TextTrimmingStyle.Ellipsis;

            return textLayout;
        }

        /// <summary>Creates and realizes a single-line, ellipsis-trimmed layout for measurement.</summary>
        private ITextLayout? CreateRealizedTextLayout(string text, int maxWidth)
        {
            // A null drawing context is enough to create and realize the layout for measuring; the
            // return type allows null for the case where DrawWithErrorHandling yields no result.
            return DrawingHelpers.DrawWithErrorHandling(
                DrawingContext.BeginDrawNull,
                dc =>
                {
                    TextLayout textLayout = CreateTextLayout(dc, text, maxWidth);
                    return (ITextLayout)dc.CreateResource(textLayout);
                });
        }

        private int MeasureTextWidth(string text)
        {
            // Empty text measures as 0 without building a layout.
            if (text.Length == 0)
            {
                return 0;
            }

            using ITextLayout? textLayout = CreateRealizedTextLayout(text, maxWidth: ushort.MaxValue);

            // A failed layout measures as 0, so an auto-resized column falls back to padding and
            // minColumnWidth.
            if (textLayout is null)
            {
                return 0;
            }

            // ushort.MaxValue as the width keeps trimming from cutting the text, and rounding up
            // avoids a clipped last pixel. Example: 42.3 → 43.
            return (int)Math.Ceiling(textLayout.Metrics.WidthIncludingTrailingWhitespace);
        }

        // The layout must be disposed by the caller - cached layouts may be replaced or
        // invalidated by the next call
        private ITextLayout? GetCellTextLayout(int rowIndex, int columnIndex, int textWidth)
        {
            // Empty text or no room returns null without touching the cache, and callers draw
            // nothing for that cell.
            string text = items[rowIndex].GetCellText(columnIndex);

            if (text.Length == 0 || textWidth <= 0)
            {
                return null;
            }

            (int rowIndex, int columnIndex) key = (rowIndex, columnIndex);

            // An entry is reused only when its width matches. A changed column width disposes and
            // replaces it, so each cell keeps at most one cached layout.
            if (cellLayouts.TryGetValue(key, out (int MaxWidth, ITextLayout TextLayout) cached))
            {
                if (cached.MaxWidth == textWidth)
                {
                    // Returns a new reference so that the caller disposes its own; the cache keeps
                    // the original until it is invalidated.
                    return cached.TextLayout.CreateRef();
                }

                cached.TextLayout.Dispose();
                cellLayouts.Remove(key);
            }

            ITextLayout? textLayout = CreateRealizedTextLayout(text, textWidth);

            if (textLayout is null)
            {
                return null;
            }

            // The cache holds the created reference and the caller gets a second one through
            // CreateRef.
            cellLayouts.Add(key, (textWidth, textLayout));
            return textLayout.CreateRef();
        }

        /// <summary>
        /// Same width-keyed, one-entry-per-key caching as GetCellTextLayout, keyed by column index
        /// for header text.
        /// </summary>
        private ITextLayout? GetHeaderTextLayout(int columnIndex, int textWidth)
        {
            string text = columns[columnIndex].Text;

            if (text.Length == 0 || textWidth <= 0)
            {
                return null;
            }

            if (headerLayouts.TryGetValue(columnIndex, out (int MaxWidth, ITextLayout TextLayout) cached))
            {
                if (cached.MaxWidth == textWidth)
                {
                    return cached.TextLayout.CreateRef();
                }

                cached.TextLayout.Dispose();
                headerLayouts.Remove(columnIndex);
            }

            ITextLayout? textLayout = CreateRealizedTextLayout(text, textWidth);

            if (textLayout is null)
            {
                return null;
            }

            headerLayouts.Add(columnIndex, (textWidth, textLayout));
            return textLayout.CreateRef();
        }
        #endregion

        #region Rendering

        protected override void OnRender(IDrawingContext dc, RectFloat clipRectF)
        {
            // Control content is drawn first, then the base render runs on top of it.
            OnRenderImpl(dc);
            base.OnRender(dc, clipRectF);
        }

        private void OnRenderImpl(IDrawingContext dc)
        {
            SizeInt32 clientSize = (SizeInt32)ClientSize;

            // Border realized by filling whole bounds with BorderColor and then
            // inset the background with 1px all the way around
            borderBrush.Color = (ColorRgba128Float)BorderColor;
            // Filling the whole client with the border color and then the inset background leaves
            // exactly a borderThickness frame visible.
            dc.FillRectangle(new RectDouble(0, 0, clientSize.Width, clientSize.Height), borderBrush);
            backBrush.Color = (ColorRgba128Float)BackColor;
            dc.FillRectangle(
                new RectDouble(
                    borderThickness,
                    borderThickness,
                    Math.Max(0, clientSize.Width - (borderThickness * 2)),
                    Math.Max(0, clientSize.Height - (borderThickness * 2))),
                backBrush);

            // The corner between the two scroll bars when both are visible
            if (isVScrollBarVisible && isHScrollBarVisible)
            {
                // Without this fill, the square where the two bars meet would show the content
                // background.
                cornerBrush.Color = (ColorRgba128Float)HeaderBackColor;
                dc.FillRectangle(
                    new RectDouble(
                        clientSize.Width - borderThickness - vScrollBar.Width,
                        clientSize.Height - borderThickness - hScrollBar.Height,
                        vScrollBar.Width,
                        hScrollBar.Height),
                    cornerBrush);
            }

            // Rows are drawn before the header, so the header is painted last over anything that
            // rows draw in its area.
            RenderRows(dc);
            RenderHeader(dc);
        }

        private void RenderSelectionHighlights(
            IDrawingContext dc,
            SelectionHighlightRenderer highlightRenderer,
            int firstVisibleRow,
            int lastVisibleRow)
        {
            // The highlight takes its disabled look whenever the control is disabled.
            highlightRenderer.HighlightState = Enabled
                ? HighlightState.Enabled
                : HighlightState.Disabled;

            // Contiguous selected rows are found and drawn as one rectangle, then the scan resumes
            // after the run. Example: selection {3,4,5}, visible rows 4..10: row 4 extends back to
            // 3 and forward to 5, one shape covers rows 3–5, and the scan continues at 6.
            for (int rowIndex = firstVisibleRow; rowIndex <= lastVisibleRow;)
            {
                if (!selectedRows.Contains(rowIndex))
                {
                    rowIndex++;
                    continue;
                }

                // Adjacent selected rows are highlighted as a single run
                int runFirst = rowIndex;
                while (runFirst > 0 && selectedRows.Contains(runFirst - 1)) runFirst--;

                // The run may extend past the visible range in both directions, so a selected
                // block cut by the viewport still renders as one shape whose ends lie off screen.
                int runLast = rowIndex;
                while (runLast < items.Count - 1 && selectedRows.Contains(runLast + 1)) runLast++;

                Rectangle runBounds = Rectangle.Union(GetRowBounds(runFirst), GetRowBounds(runLast));

                highlightRenderer.RenderBackground(
                    dc,
                    new RectFloat(
                        runBounds.X,
                        runBounds.Y,
                        runBounds.Width,
                        runBounds.Height));

                rowIndex = runLast + 1;
            }
        }

        /// <summary>
        /// Draws a 1 px outline inside the row bounds as four filled strips, using the highlight
        /// color when enabled and gray text when disabled.
        /// </summary>
        private void RenderFocusRectangle(IDrawingContext dc, Rectangle rowBounds)
        {
            focusBrush.Color = (ColorRgba128Float)(Enabled ? SystemColors.Highlight : SystemColors.GrayText);
            RectDouble rowBoundsF = new(rowBounds.X, rowBounds.Y, rowBounds.Width, rowBounds.Height);
            dc.FillRectangle(new RectDouble(rowBoundsF.X, rowBoundsF.Y, rowBoundsF.Width, 1), focusBrush); // top
            dc.FillRectangle(new RectDouble(rowBoundsF.X, rowBoundsF.Bottom - 1, rowBoundsF.Width, 1), focusBrush); // bottom
            dc.FillRectangle(new RectDouble(rowBoundsF.X, rowBoundsF.Y, 1, rowBoundsF.Height), focusBrush); // left
            dc.FillRectangle(new RectDouble(rowBoundsF.Right - 1, rowBoundsF.Y, 1, rowBoundsF.Height), focusBrush); // right
        }

        #endregion

        #region Mouse Input

        /// <summary>Determines whether a client point is over a column divider in the header.</summary>
        private int? HitTestColumnDivider(Point clientPoint)
        {
            // Returns the index of the column whose right edge lies within DividerGripTolerance of
            // the point, in the header only.
            if (!headerVisible)
            {
                return null;
            }

            Rectangle headerBounds = GetHeaderBounds();

            if (!headerBounds.Contains(clientPoint))
            {
                return null;
            }

            // The stretched last column gets no divider, since layout sets its width and would
            // override a drag.
            int dividerCount = lastColumnFillsWidth ? columns.Count - 1 : columns.Count;
            int tolerance = DividerGripTolerance;
            // Dividers are found by accumulating widths from the header's left, shifted by the
            // scroll. Example: widths 100 and 50, header X 1, no scroll: dividers at 101 and 151;
            // with tolerance 3, X 98..104 hits column 0.
            int dividerX = headerBounds.X - scrollOffsetX;

            for (int i = 0; i < dividerCount; i++)
            {
                dividerX += columns[i].Width;

                if (Math.Abs(clientPoint.X - dividerX) <= tolerance)
                {
                    return i;
                }
            }

            return null;
        }

        private int? HitTestRow(Point clientPoint)
        {
            Rectangle rowsBounds = GetRowsBounds();

            if (!rowsBounds.Contains(clientPoint))
            {
                return null;
            }

            // Converts a client Y into a content row. Example: rows top 25, offset 30, RowHeight
            // 20, Y 60 → (60 - 25 + 30) / 20 = 3. Indices past the last item return null.
            int rowIndex = (clientPoint.Y - rowsBounds.Y + scrollOffsetY) / RowHeight;
            return rowIndex < 0 || rowIndex >= items.Count ? null : rowIndex;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Takes keyboard focus on any press, so keys work right after a click.
            Focus();

            // Modifier state is read from Control.ModifierKeys, because mouse event args do not
            // carry it.
            bool isShiftDown = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            bool isControlDown = (Control.ModifierKeys & Keys.Control) == Keys.Control;

            if (e.Button == MouseButtons.Left)
            {
                // Divider hits are checked first, so a press near a column edge resizes instead of
                // selecting.
                if (HitTestColumnDivider(e.Location) is int columnIndex)
                {
                    // Dragging the divider resizes that column; double-clicking it auto-fits it
                    // to its content - both standard Windows list view behaviors
                    if (e.Clicks >= 2)
                    {
                        AutoResizeColumn(columnIndex, ColumnHeaderAutoResizeStyle.ColumnContent);
                        resizingColumnIndex = null;
                    }
                    else
                    {
                        resizingColumnIndex = columnIndex;
                        resizeStartMouseX = e.X;
                        resizeStartColumnWidth = columns[columnIndex].Width;
                        // Capture keeps mouse moves coming while the pointer is dragged outside
                        // the control.
                        Capture = true;
                    }
                }
                else if (GetRowsBounds().Contains(e.Location))
                {
                    if (HitTestRow(e.Location) is int rowIndex)
                    {
                        // The second click of a double-click gets a single OnMouseDown followed by
                        // OnDoubleClick; starting a drag selection on it would immediately replace
                        // the selection, which is very jarring.
                        if (e.Clicks < 2)
                        {
                            // The selection change sets the anchor before the drag starts, and
                            // UpdateDragSelection builds its ranges from that anchor.
                            SelectRowWithModifiers(rowIndex, isShiftDown, isControlDown, isKeyboard: false);
                            BeginDragSelection(e.Location, isControlDown);
                        }
                    }
                    else if (!isShiftDown && !isControlDown)
                    {
                        // A plain click on empty space below the last row clears the selection;
                        // Shift or Ctrl clicks there leave it alone.
                        ClearSelection();
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Windows style right-click: if the right-clicked row isn't already selected,
                // select it (with the anchor behavior of a plain click). The context menu and its
                // Copy/Select All commands then operate naturally on that selection.
                if (HitTestRow(e.Location) is int rowIndex && !selectedRows.Contains(rowIndex))
                {
                    // A right-click on a row that is already selected keeps a multi-row selection
                    // intact for the menu.
                    SelectRowWithModifiers(rowIndex, isShiftDown: false, isControlDown: false, isKeyboard: false);
                }
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Recorded on every move so that the auto-scroll tick has a current position.
            lastMousePosition = e.Location;

            if (resizingColumnIndex is int resizingIndex)
            {
                // Width is start width plus total mouse travel, clamped to minColumnWidth.
                // Example: start 100 at X 200, mouse at 150 → 50; mouse at 0 → -100, clamped to 8.
                int newWidth = resizeStartColumnWidth + (e.X - resizeStartMouseX);
                columns[resizingIndex].Width = Math.Max(minColumnWidth, newWidth);
            }
            else if (isMouseSelecting)
            {
                // During a drag the selection, the auto-scroll state and the hot row are all
                // updated; the divider cursor is only chosen when not dragging.
                UpdateDragSelection(e.Location);
                UpdateAutoScrollTimer(e.Location);
                UpdateHotRow(e.Location);
            }
            else
            {
                Cursor = HitTestColumnDivider(e.Location) is not null
                    ? Cursors.VSplit
                    : Cursors.Default;

                UpdateHotRow(e.Location);
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Releasing the left button ends a resize or a drag. Setting Capture to false also
                // reaches OnMouseCaptureChanged, which repeats the cleanup harmlessly.
                if (resizingColumnIndex is not null)
                {
                    resizingColumnIndex = null;
                    Capture = false;
                }

                if (isMouseSelecting)
                {
                    EndDragSelection();
                    Capture = false;
                }
            }

            base.OnMouseUp(e);
        }

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            // Covers capture being lost without a mouse-up, for example to another window, so a
            // resize or drag never stays active.
            if (!Capture)
            {
                resizingColumnIndex = null;
                EndDragSelection();
            }

            base.OnMouseCaptureChanged(e);
        }

        private void BeginDragSelection(Point clientPoint, bool isControlDown)
        {
            // The anchor set by the click that started the drag is the fixed end of each range
            // built while dragging.
            isMouseSelecting = true;

            // With Ctrl the drag adds to the existing selection, and the starting row toggles it
            dragInitialSelection = isControlDown ? new SortedSet<int>(selectedRows) : null;
            lastMousePosition = clientPoint;

            Capture = true;
        }

        private void EndDragSelection()
        {
            isMouseSelecting = false;
            dragInitialSelection = null;
            // Safe to call repeatedly and with no drag active: it only resets the flags and stops
            // the timer.
            autoScrollTimer?.Stop();
        }

        /// <summary>Extends the selection to the row under the mouse during a drag selection.</summary>
        private void UpdateDragSelection(Point clientPoint)
        {
            // Requires an anchor; without one, for example after the items change mid-drag, the
            // drag leaves the selection alone.
            if (items.Count == 0 || selectionAnchorRowIndex is not int anchorRowIndex)
            {
                return;
            }

            Rectangle rowsBounds = GetRowsBounds();
            // The row under the pointer is clamped, so dragging above or below the rows selects up
            // to the first or last row.
            int rowIndex = Math.Clamp((clientPoint.Y - rowsBounds.Y + scrollOffsetY) / RowHeight, 0, items.Count - 1);

            // The selection is rebuilt from scratch on each update, so moving back toward the
            // anchor shrinks the range. Example: anchor 4, pointer over row 1 gives {1,2,3,4};
            // back over row 3 gives {3,4}.
            SortedSet<int> previousSelection = new(selectedRows);
            selectedRows.Clear();

            if (multiSelect)
            {
                if (dragInitialSelection is not null)
                {
                    selectedRows.UnionWith(dragInitialSelection);
                }

                int start = Math.Min(anchorRowIndex, rowIndex);
                int end = Math.Max(anchorRowIndex, rowIndex);

                for (int i = start; i <= end; i++)
                {
                    selectedRows.Add(i);
                }
            }
            else
            {
                // Only one row can be selected at a time
                selectedRows.Add(rowIndex);
            }

            // Focus follows the pointer without scrolling, since the auto-scroll timer handles
            // scrolling during drags.
            SetFocusedRow(rowIndex, scrollIntoView: false);
            FinishSelectionChange(previousSelection);
            NotifyAccessibilityClients(AccessibleEvents.SelectionWithin);
        }

        /// <summary>Starts or stops the drag auto-scroll timer based on whether the mouse is past the vertical edges.</summary>
        private void UpdateAutoScrollTimer(Point clientPoint)
        {
            if (autoScrollTimer is not null)
            {
                Rectangle rowsBounds = GetRowsBounds();

                // Runs only while the pointer is above the rows' top or at or below their bottom
                // and there is room to scroll; otherwise the timer stops.
                if (CanScrollVertically && (clientPoint.Y < rowsBounds.Top || clientPoint.Y >= rowsBounds.Bottom))
                {
                    autoScrollTimer.Start();
                }
                else
                {
                    autoScrollTimer.Stop();
                }
            }
        }

        /// <summary>Scrolls when the mouse is being held past the vertical edges, faster the further it is past - smooth rather than per-row steps.</summary>
        private void OnAutoScrollTimerTick(object? sender, EventArgs e)
        {
            // Stops itself if the drag has already ended.
            if (!isMouseSelecting)
            {
                autoScrollTimer?.Stop();
                return;
            }

            Rectangle rowsBounds = GetRowsBounds();
            int scrollDelta = 0;

            if (lastMousePosition.Y < rowsBounds.Top)
            {
                scrollDelta = -GetAutoScrollStep(rowsBounds.Top - lastMousePosition.Y, RowHeight);
            }
            else if (lastMousePosition.Y >= rowsBounds.Bottom)
            {
                // Bottom is exclusive, so a pointer at exactly Bottom counts as 1 px past the
                // edge.
                scrollDelta = GetAutoScrollStep(lastMousePosition.Y - rowsBounds.Bottom + 1, RowHeight);
            }

            // The offset changes first, then the selection is recomputed for the row now under the
            // stationary pointer.
            ScrollBy(0, scrollDelta);
            UpdateDragSelection(lastMousePosition);
        }

        /// <summary>Pixels to scroll per timer tick when the mouse is distancePastEdge past the edge.</summary>
        private static int GetAutoScrollStep(int distancePastEdge, int unit)
        {
            // Step grows linearly with distance in row units. Example: 10 px past with RowHeight
            // 20 → 0.5 rows → 0.3 + 0.375 = 0.675 → 13.5 px, rounded to 14; at 0 px it is 6. The
            // result is never below 1.
            double distance = (double)distancePastEdge / unit;
            double baseStep = 0.3 + (distance * .75);
            return Math.Max(1, (int)Math.Round(baseStep * unit));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // The divider cursor is kept during a resize, because the pointer can leave the
            // control while capture holds it.
            if (resizingColumnIndex is null)
            {
                Cursor = Cursors.Default;
            }

            SetHotRow(null);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // The base call runs first so that the wheel event can be marked handled before this
            // control acts on it.
            base.OnMouseWheel(e);

            // The wheel may have already been processed by a parent control
            if (e is HandledMouseEventArgs { Handled: true })
            {
                return;
            }

            // Shift turns the wheel horizontal only when there is horizontal room; otherwise it
            // scrolls vertically.
            bool horizontal = (Control.ModifierKeys & Keys.Shift) == Keys.Shift && CanScrollHorizontally;

            if (!horizontal && !CanScrollVertically)
            {
                return;
            }

            // Wheel up has a positive delta, so it is negated to decrease the offset, scrolling
            // up.
            ScrollByWheel(-e.Delta, horizontal);

            if (e is HandledMouseEventArgs handled)
            {
                handled.Handled = true;
            }

            // The content scrolled under a stationary mouse - keep the selection current
            if (isMouseSelecting)
            {
                UpdateDragSelection(e.Location);
            }
        }

        void IMouseHWheelSink.OnMouseHWheel(MouseHWheelEventArgs e)
        {
            if (e.Handled || !CanScrollHorizontally)
            {
                return;
            }

            // The horizontal wheel's positive delta means right, so it is used unnegated.
            ScrollByWheel(e.Delta, horizontal: true);
            e.Handled = true;
        }

        private void ScrollByWheel(int delta, bool horizontal)
        {
            Rectangle rowsBounds = GetRowsBounds();
            // Lines per notch times a unit per line, divided by the standard delta per notch.
            // Example: delta 120, 3 lines, RowHeight 20 → 120 × 3 × 20 / 120 = 60 px.
            int wheelScrollLines = SystemInformation.MouseWheelScrollLines;
            int scrollPixels;

            // A negative setting means scrolling by whole pages: one notch moves one visible
            // height or width.
            if (wheelScrollLines < 0)
            {
                // Page at a time
                int pageSize = horizontal ? rowsBounds.Width : rowsBounds.Height;
                scrollPixels = delta * pageSize / SystemInformation.MouseWheelScrollDelta;
            }
            else
            {
                // Horizontal lines are three column steps wide; vertical lines are one row.
                int unit = horizontal ? ColumnWidthScrollStep * 3 : RowHeight;
                scrollPixels = delta * wheelScrollLines * unit / SystemInformation.MouseWheelScrollDelta;
            }

            if (horizontal)
            {
                ScrollBy(scrollPixels, 0);
            }
            else
            {
                ScrollBy(0, scrollPixels);
            }
        }

        #endregion

        #region Keyboard Input

        // Otherwise IsInputKey returns false and OnKeyDown is never invoked for them
        protected override bool IsInputKey(Keys keyData)
        {
            // Makes arrows, Home/End and Page keys reach OnKeyDown.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Home:
                case Keys.End:
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return true;
            }

            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            bool handled = true;

            // Ctrl+A, Ctrl+C and Ctrl+Insert are checked before the Space and navigation keys.
            if (e.Control && e.KeyCode == Keys.A)
            {
                SelectAll();
            }
            else if (e.Control && (e.KeyCode == Keys.C || e.KeyCode == Keys.Insert))
            {
                Copy();
            }
            else if (e.KeyCode == Keys.Space && focusedRowIndex is int spaceRowIndex)
            {
                // Ctrl+Space flips the focused row. Space alone selects it, and Shift+Space
                // selects from the anchor to it.
                if (e.Control)
                {
                    ToggleRowSelection(spaceRowIndex);
                }
                else
                {
                    SelectRowWithModifiers(
                        spaceRowIndex,
                        isShiftDown: e.Shift,
                        isControlDown: false,
                        isKeyboard: true);
                }
            }
            else
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        MoveFocusedRow(-1, e);
                        break;

                    case Keys.Down:
                        MoveFocusedRow(1, e);
                        break;

                    case Keys.PageUp:
                        // Page moves by RowsPerPage, the number of whole rows that fit, at least
                        // 1.
                        MoveFocusedRow(-RowsPerPage, e);
                        break;

                    case Keys.PageDown:
                        MoveFocusedRow(RowsPerPage, e);
                        break;

                    case Keys.Home:
                        MoveFocusedRowTo(0, e);
                        break;

                    case Keys.End:
                        // On an empty list MoveFocusedRowTo returns at once, so End never sees the
                        // -1 index.
                        MoveFocusedRowTo(items.Count - 1, e);
                        break;

                    case Keys.Left:
                        // Left/Right only scroll horizontally; there is no column or cell focus.
                        ScrollBy(-this.ColumnWidthScrollStep, 0);
                        break;

                    case Keys.Right:
                        ScrollBy(this.ColumnWidthScrollStep, 0);
                        break;

                    default:
                        handled = false;
                        break;
                }
            }

            if (handled)
            {
                // Handled keys are suppressed, so no KeyPress follows them.
                e.Handled = true;
                e.SuppressKeyPress = true;
            }

            base.OnKeyDown(e);
        }

        private void MoveFocusedRow(int deltaRows, KeyEventArgs e)
        {
            // With no focused row yet, the move starts at the first visible row and ignores the
            // delta. Example: offset 45, RowHeight 20 → row 2.
            if (items.Count == 0)
            {
                return;
            }

            if (focusedRowIndex is int focusedIndex)
            {
                MoveFocusedRowTo(focusedIndex + deltaRows, e);
            }
            else
            {
                // No focused row yet: start from the first visible row
                MoveFocusedRowTo(Math.Clamp(scrollOffsetY / RowHeight, 0, items.Count - 1), e);
            }
        }

        private void MoveFocusedRowTo(int rowIndex, KeyEventArgs e)
        {
            if (items.Count == 0)
            {
                return;
            }

            // Targets are clamped, so a page jump past either end lands on the first or last row;
            // Shift and Ctrl then follow the keyboard rules in SelectRowWithModifiers.
            int clampedRowIndex = Math.Clamp(rowIndex, 0, items.Count - 1);
            SelectRowWithModifiers(
                clampedRowIndex,
                isShiftDown: e.Shift,
                isControlDown: e.Control,
                isKeyboard: true);
        }

        #endregion

        #region Scrolling

        private void ScrollBy(int deltaX, int deltaY)
        {
            SetScrollOffset(scrollOffsetX + deltaX, scrollOffsetY + deltaY);
        }

        /// <summary>
        /// The one place offsets change at run time outside a layout pass. Offsets are clamped to
        /// the current maxima and the call returns early when nothing moves.
        /// </summary>
        private void SetScrollOffset(int newOffsetX, int newOffsetY)
        {
            int clampedOffsetX = Math.Clamp(newOffsetX, 0, MaxScrollOffsetX);
            int clampedOffsetY = Math.Clamp(newOffsetY, 0, MaxScrollOffsetY);

            if (clampedOffsetX == scrollOffsetX && clampedOffsetY == scrollOffsetY)
            {
                return;
            }

            scrollOffsetX = clampedOffsetX;
            scrollOffsetY = clampedOffsetY;

            // Setting a bar's Value raises ValueChanged, which calls back here with equal offsets
            // and stops at the early return, so the bars and offsets cannot loop.
            if (isHScrollBarVisible && hScrollBar.Value != clampedOffsetX)
            {
                hScrollBar.Value = Math.Clamp(clampedOffsetX, hScrollBar.Minimum, hScrollBar.Maximum);
            }

            if (isVScrollBarVisible && vScrollBar.Value != clampedOffsetY)
            {
                vScrollBar.Value = Math.Clamp(clampedOffsetY, vScrollBar.Minimum, vScrollBar.Maximum);
            }

            // PointToClient and MousePosition need a window handle, so the hot row is updated only
            // once the handle exists.
            if (IsHandleCreated)
            {
                // Rows scrolled under a stationary mouse change the hot row
                UpdateHotRow(PointToClient(MousePosition));
            }

            Invalidate();
        }

        /// <summary>
        /// Also reached from SetScrollOffset's own Value writes, where the early return ends the
        /// call.
        /// </summary>
        private void OnVScrollBarValueChanged(object? sender, EventArgs e)
        {
            // The vertical scroll bar value tracks the vertical scroll offset (1 unit = 1 pixel).
            SetScrollOffset(scrollOffsetX, vScrollBar.Value);
        }

        private void OnHScrollBarValueChanged(object? sender, EventArgs e)
        {
            // The horizontal scroll bar value tracks the horizontal scroll offset (1 unit = 1 pixel).
            SetScrollOffset(hScrollBar.Value, scrollOffsetY);
        }

        #endregion

        #region Accessibility

        // Accessibility events are only raised once the control has a handle
        private void NotifyAccessibilityClients(AccessibleEvents accessibleEvent, int? rowIndex = null)
        {
            // Without a handle there are no clients to notify, so the call is skipped.
            if (!IsHandleCreated)
            {
                return;
            }

            // -1 stands for the list itself when no row is given.
            AccessibilityNotifyClients(accessibleEvent, rowIndex ?? -1);
        }

        /// <summary>
        /// Rows are created on first request and reused afterwards.
        /// </summary>
        private RowAccessibleObject GetRowAccessibleObject(int rowIndex)
        {
            if (!rowAccessibleObjects.TryGetValue(rowIndex, out RowAccessibleObject? obj))
            {
                obj = new RowAccessibleObject(this, rowIndex);
                rowAccessibleObjects.Add(rowIndex, obj);
            }

            return obj;
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new ListViewAccessibleObject(this);
        }

        /// <summary>
        /// Exposes the list as a Table whose children are one Row per item. Focus and selection
        /// queries come from the owner's state, and a hit test is forwarded to the row under the
        /// point.
        /// </summary>
        private sealed class ListViewAccessibleObject : ControlAccessibleObject
        {
            private readonly Direct2DListView owner;

            public ListViewAccessibleObject(Direct2DListView owner)
                : base(owner)
            {
                this.owner = owner;
            }

            public override AccessibleRole Role => AccessibleRole.Table;

            public override int GetChildCount()
            {
                return owner.items.Count;
            }

            public override AccessibleObject? GetChild(int index)
            {
                return index < 0 || index >= owner.items.Count ? null : owner.GetRowAccessibleObject(index);
            }

            public override AccessibleObject? GetFocused()
            {
                return owner.focusedRowIndex is int rowIndex ? owner.GetRowAccessibleObject(rowIndex) : null;
            }

            public override AccessibleObject? GetSelected()
            {
                // Only the lowest selected row is reported as the selected child.
                return owner.selectedRows.Count == 0 ? null : owner.GetRowAccessibleObject(owner.selectedRows.Min);
            }

            public override AccessibleObject? HitTest(int x, int y)
            {
                // Accessibility hit tests use screen coordinates, which are converted here for the
                // row lookup.
                Point clientPoint = owner.PointToClient(new Point(x, y));
                if (owner.HitTestRow(clientPoint) is int rowIndex)
                {
                    return owner.GetRowAccessibleObject(rowIndex).HitTest(x, y);
                }

                // Points over the header, the border or empty space below the rows return the list
                // itself.
                return owner.ClientRectangle.Contains(clientPoint) ? this : null;
            }
        }

        /// <summary>
        /// Holds only an index, so it describes whatever item currently sits at that position;
        /// IsValid guards against the index running past the item count.
        /// </summary>
        private sealed class RowAccessibleObject : AccessibleObject
        {
            private readonly Direct2DListView owner;
            private readonly int rowIndex;

            public RowAccessibleObject(Direct2DListView owner, int rowIndex)
            {
                this.owner = owner;
                this.rowIndex = rowIndex;
            }

            private bool IsValid => rowIndex >= 0 && rowIndex < owner.items.Count;

            public override AccessibleObject Parent => owner.AccessibilityObject;

            public override AccessibleRole Role => AccessibleRole.Row;

            public override string? Name
            {
                get
                {
                    if (!IsValid)
                    {
                        return null;
                    }

                    Direct2DListViewItem item = owner.items[rowIndex];
                    StringBuilder sb = new();

                    // The name joins the non-empty cell texts with ", ". Example: cells "a", ""
                    // and "c" give "a, c".
                    for (int columnIndex = 0; columnIndex < owner.columns.Count; columnIndex++)
                    {
                        string cellText = item.GetCellText(columnIndex);

                        if (cellText.Length == 0)
                        {
                            continue;
                        }

                        if (sb.Length > 0)
                        {
                            sb.Append(", ");
                        }

                        sb.Append(cellText);
                    }

                    return sb.ToString();
                }
            }

            public override AccessibleStates State
            {
                get
                {
                    AccessibleStates state = AccessibleStates.Focusable | AccessibleStates.Selectable;

                    if (owner.selectedRows.Contains(rowIndex))
                    {
                        state |= AccessibleStates.Selected;
                    }

                    // A row is Focused only when the control itself has focus and this row is the
                    // focused row.
                    if (owner.Focused && owner.focusedRowIndex == rowIndex)
                    {
                        state |= AccessibleStates.Focused;
                    }

                    if (Bounds.IsEmpty) // Bounds is empty when the row is scrolled out of view
                    {
                        state |= AccessibleStates.Offscreen;
                    }

                    return state;
                }
            }

            public override Rectangle Bounds
            {
                get
                {
                    if (!IsValid)
                    {
                        return Rectangle.Empty;
                    }

                    // Clipping to the rows area gives empty bounds for rows under the header or
                    // scrolled out of view, which State reports as Offscreen.
                    Rectangle visibleRowBounds = Rectangle.Intersect(owner.GetRowBounds(rowIndex), owner.GetRowsBounds());
                    return visibleRowBounds.IsEmpty ? Rectangle.Empty : owner.RectangleToScreen(visibleRowBounds);
                }
            }

            public override int GetChildCount()
            {
                return IsValid ? owner.columns.Count : 0;
            }

            public override AccessibleObject? GetChild(int index)
            {
                // Cell objects are created anew on each request rather than cached.
                return IsValid && index >= 0 && index < owner.columns.Count
                    ? new CellAccessibleObject(owner, this, rowIndex, index)
                    : null;
            }

            public override AccessibleObject? Navigate(AccessibleNavigation navdir)
            {
                // Up/Down and Previous/Next step to neighboring rows. LastChild with no columns
                // asks for index -1 and returns null.
                return navdir switch
                {
                    AccessibleNavigation.Up or AccessibleNavigation.Previous =>
                        rowIndex > 0 ? owner.GetRowAccessibleObject(rowIndex - 1) : null,

                    AccessibleNavigation.Down or AccessibleNavigation.Next =>
                        rowIndex < owner.items.Count - 1 ? owner.GetRowAccessibleObject(rowIndex + 1) : null,

                    AccessibleNavigation.FirstChild =>
                        GetChild(0),

                    AccessibleNavigation.LastChild =>
                        GetChild(owner.columns.Count - 1),

                    _ => null,
                };
            }

            public override AccessibleObject? HitTest(int x, int y)
            {
                // Returns the cell under the point, or the row itself if the point is past the
                // last column.
                Point clientPoint = owner.PointToClient(new Point(x, y));
                for (int columnIndex = 0; columnIndex < owner.columns.Count; columnIndex++)
                {
                    if (owner.GetCellBounds(rowIndex, columnIndex).Contains(clientPoint))
                    {
                        return GetChild(columnIndex);
                    }
                }

                return this;
            }

            /// <summary>
            /// TakeFocus and TakeSelection can be combined. Add and Remove toggle the row only when
            /// its state would change, so a repeated request leaves it alone.
            /// </summary>
            public override void Select(AccessibleSelection flags)
            {
                if (!IsValid)
                {
                    return;
                }

                if ((flags & AccessibleSelection.TakeFocus) == AccessibleSelection.TakeFocus)
                {
                    owner.SetFocusedRow(rowIndex, scrollIntoView: true);
                }

                // TakeSelection acts like a plain click: it replaces the selection, moves the
                // anchor and scrolls the row into view.
                if ((flags & AccessibleSelection.TakeSelection) == AccessibleSelection.TakeSelection)
                {
                    owner.SelectRowWithModifiers(rowIndex, isShiftDown: false, isControlDown: false, isKeyboard: false);
                }
                else if ((flags & AccessibleSelection.AddSelection) == AccessibleSelection.AddSelection)
                {
                    if (!owner.selectedRows.Contains(rowIndex))
                    {
                        owner.ToggleRowSelection(rowIndex);
                    }
                }
                else if ((flags & AccessibleSelection.RemoveSelection) == AccessibleSelection.RemoveSelection)
                {
                    if (owner.selectedRows.Contains(rowIndex))
                    {
                        owner.ToggleRowSelection(rowIndex);
                    }
                }
            }
        }

        private sealed class CellAccessibleObject : AccessibleObject
        {
            private readonly Direct2DListView owner;
            /// <summary>
            /// The row object is kept so that Parent and sibling navigation go through it.
            /// </summary>
            private readonly RowAccessibleObject row;
            private readonly int rowIndex;
            private readonly int columnIndex;

            public CellAccessibleObject(Direct2DListView owner, RowAccessibleObject row, int rowIndex, int columnIndex)
            {
                this.owner = owner;
                this.row = row;
                this.rowIndex = rowIndex;
                this.columnIndex = columnIndex;
            }

            private bool IsValid => rowIndex >= 0 && rowIndex < owner.items.Count
                && columnIndex >= 0 && columnIndex < owner.columns.Count;

            public override AccessibleObject Parent => row;

            public override AccessibleRole Role => AccessibleRole.Cell;

            /// <summary>
            /// The cell's name is its column header text, and its value is the cell text.
            /// </summary>
            public override string? Name => IsValid ? owner.columns[columnIndex].Text : null;

            public override string? Value
            {
                get => IsValid ? owner.items[rowIndex].GetCellText(columnIndex) : null;

                // Assignments are ignored, so the cell cannot be edited through accessibility.
                set
                {
                    // Read-only
                }
            }

            public override AccessibleStates State
            {
                get
                {
                    AccessibleStates state = AccessibleStates.ReadOnly;

                    if (Bounds.IsEmpty) // Bounds is empty when the cell is scrolled out of view
                    {
                        state |= AccessibleStates.Offscreen;
                    }

                    return state;
                }
            }

            public override Rectangle Bounds
            {
                get
                {
                    if (!IsValid)
                    {
                        return Rectangle.Empty;
                    }

                    // Same clipping as row bounds: cells scrolled out horizontally or vertically
                    // get empty bounds and are flagged Offscreen.
                    Rectangle visibleCellBounds = Rectangle.Intersect(
                        owner.GetCellBounds(rowIndex, columnIndex),
                        owner.GetRowsBounds());
                    return visibleCellBounds.IsEmpty ? Rectangle.Empty : owner.RectangleToScreen(visibleCellBounds);
                }
            }

            public override AccessibleObject? Navigate(AccessibleNavigation navdir)
            {
                // Moving left from the first cell or right from the last asks the row for an
                // out-of-range child, which returns null.
                return navdir switch
                {
                    AccessibleNavigation.Left or AccessibleNavigation.Previous =>
                        row.GetChild(columnIndex - 1),

                    AccessibleNavigation.Right or AccessibleNavigation.Next =>
                        row.GetChild(columnIndex + 1),

                    _ => null,
                };
            }
        }

        #endregion
    }
}
