using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.VisualStyling;
using System.Drawing;
using AntialiasMode = PaintDotNet.Direct2D.AntialiasMode;

#nullable enable

namespace PaintDotNet.Controls
{
    internal sealed partial class Direct2DListView
    {
        /// <summary>
        /// Draws the rows that show in the rows region, clipped to it: the selection highlights,
        /// the hot row's highlight (when hot tracking is on and that row is not selected), each
        /// cell's text (one line, trimmed with an ellipsis, inset by the cell padding) in the fore
        /// colour, grey while the control is disabled, and the focused row's rectangle while the
        /// control has the focus.
        /// </summary>
        private void RenderRows(IDrawingContext dc)
        {
            Rectangle rowsBounds = GetRowsBounds();

            if (rowsBounds.Width <= 0 || rowsBounds.Height <= 0 || items.Count == 0)
            {
                return;
            }

            int rowHeight = RowHeight;
            int firstVisibleRow = Math.Clamp(scrollOffsetY / rowHeight, 0, items.Count - 1);
            int lastVisibleRow = Math.Clamp((scrollOffsetY + rowsBounds.Height - 1) / rowHeight, 0, items.Count - 1);

            using (dc.UseAxisAlignedClip((RectFloat)rowsBounds, AntialiasMode.Aliased))
            {
                RenderSelectionHighlights(dc, selectionHighlightRenderer, firstVisibleRow, lastVisibleRow);

                if (hotTracking
                    && Enabled
                    && hotRowIndex is int hotRow
                    && hotRow >= firstVisibleRow
                    && hotRow <= lastVisibleRow
                    && !selectedRows.Contains(hotRow))
                {
                    Rectangle hotBounds = GetRowBounds(hotRow);
                    selectionHighlightRenderer.HighlightState = HighlightState.Hover;
                    selectionHighlightRenderer.RenderBackground(dc, (RectFloat)hotBounds);
                }

                textBrush.Color = (ColorRgba128Float)(Enabled ? ForeColor : System.Drawing.SystemColors.GrayText);
                IDeviceBrush textBrushRaw = dc.GetCachedOrCreateResource<IDeviceBrush>(textBrush);
                int cellPaddingX = CellPaddingX;
                int cellPaddingY = CellPaddingY;

                for (int rowIndex = firstVisibleRow; rowIndex <= lastVisibleRow; ++rowIndex)
                {
                    for (int columnIndex = 0; columnIndex < columns.Count; ++columnIndex)
                    {
                        Rectangle cellBounds = GetCellBounds(rowIndex, columnIndex);

                        if (cellBounds.Right <= rowsBounds.Left || cellBounds.Left >= rowsBounds.Right)
                        {
                            continue;
                        }

                        using ITextLayout? textLayout = GetCellTextLayout(rowIndex, columnIndex, cellBounds.Width - (cellPaddingX * 2));

                        if (textLayout is not null)
                        {
                            dc.DrawTextLayout(new Point2Float(cellBounds.X + cellPaddingX, cellBounds.Y + cellPaddingY), textLayout, textBrushRaw);
                        }
                    }
                }

                if (Focused && focusedRowIndex is int focusedRow && focusedRow >= firstVisibleRow && focusedRow <= lastVisibleRow)
                {
                    RenderFocusRectangle(dc, GetRowBounds(focusedRow));
                }
            }
        }

        /// <summary>
        /// Draws the header, when it is shown, clipped to its bounds: its back colour, each
        /// column's title (inset by the cell and header padding, scrolled with the rows), a
        /// divider line at each column's right edge and a line along the header's bottom.
        /// </summary>
        private void RenderHeader(IDrawingContext dc)
        {
            if (!headerVisible)
            {
                return;
            }

            Rectangle headerBounds = GetHeaderBounds();

            if (headerBounds.Width <= 0 || headerBounds.Height <= 0)
            {
                return;
            }

            using (dc.UseAxisAlignedClip((RectFloat)headerBounds, AntialiasMode.Aliased))
            {
                headerBackBrush.Color = (ColorRgba128Float)HeaderBackColor;
                dc.FillRectangle((RectDouble)headerBounds, headerBackBrush);

                headerTextBrush.Color = (ColorRgba128Float)(Enabled ? HeaderTextColor : System.Drawing.SystemColors.GrayText);
                IDeviceBrush headerTextBrushRaw = dc.GetCachedOrCreateResource<IDeviceBrush>(headerTextBrush);
                lineBrush.Color = (ColorRgba128Float)BorderColor;
                int cellPaddingX = CellPaddingX;
                int headerPaddingY = HeaderPaddingY;
                int left = headerBounds.X - scrollOffsetX;

                for (int columnIndex = 0; columnIndex < columns.Count; ++columnIndex)
                {
                    int width = columns[columnIndex].Width;

                    if (left + width > headerBounds.Left && left < headerBounds.Right)
                    {
                        using ITextLayout? textLayout = GetHeaderTextLayout(columnIndex, width - (cellPaddingX * 2));

                        if (textLayout is not null)
                        {
                            dc.DrawTextLayout(new Point2Float(left + cellPaddingX, headerBounds.Y + headerPaddingY), textLayout, headerTextBrushRaw);
                        }

                        dc.FillRectangle(new RectDouble(left + width - 1, headerBounds.Y, 1, headerBounds.Height), lineBrush);
                    }

                    left += width;
                }

                dc.FillRectangle(new RectDouble(headerBounds.X, headerBounds.Bottom - 1, headerBounds.Width, 1), lineBrush);
            }
        }
    }
}
