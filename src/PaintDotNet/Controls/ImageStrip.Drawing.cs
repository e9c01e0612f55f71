using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

internal partial class ImageStrip
{
    private ImageItem? pointerOverItem;

    /// <summary>
    /// The width of one item's column, in pixels.
    /// </summary>
    public int ItemWidth
    {
        get => field == 0 ? UIScaleFactor.Current.ConvertDipsToPixelsInt(96) : field;
        set
        {
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(value);
            field = value;
            Invalidate();
        }
    }

    public event EventHandler<ValueEventArgs<ImageItem>>? ItemClicked;

    private void OnImageItemChanged(object? sender, ImageStripImageItemChangedEventArgs e)
    {
        Invalidate();
    }

    private int TextHeight => this.Font.Height + UIScaleFactor.Current.ConvertDipsToPixelsInt(2);

    private Rectangle GetItemBounds(ImageItem item)
    {
        int x = (int)Math.Round(item.RenderSlot.Value * this.ItemWidth);
        return new Rectangle(x, 0, this.ItemWidth, this.ClientSize.Height);
    }

    private ImageItem? HitTest(Point point) => ImageStripPainter.HitTest(this.items, GetItemBounds, point);

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.Clear(this.BackColor);
        int margin = UIScaleFactor.Current.ConvertDipsToPixelsInt(4);

        foreach (ImageItem item in this.items.OrderBy(i => i.RenderSlot.Value))
        {
            Rectangle bounds = GetItemBounds(item);

            if (!bounds.IntersectsWith(e.ClipRectangle))
            {
                continue;
            }

            ImageStripPainter.DrawItemBackground(g, bounds, item.IsSelected, item.IsPointerOver);

            Rectangle thumbBounds = new(
                bounds.X + margin,
                bounds.Y + margin,
                Math.Max(1, bounds.Width - margin * 2),
                Math.Max(1, bounds.Height - margin * 3 - this.TextHeight));
            ImageStripPainter.DrawThumbnail(g, item.Image, thumbBounds);

            Rectangle textBounds = new(bounds.X + margin, thumbBounds.Bottom + margin, bounds.Width - margin * 2, this.TextHeight);
            string text = item.IsDirty ? item.Text + "*" : item.Text;
            ImageStripPainter.DrawText(g, text, this.Font, textBounds, item.IsSelected, TextFormatFlags.HorizontalCenter | TextFormatFlags.Top);
        }

        base.OnPaint(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        SetPointerOverItem(HitTest(e.Location));
        base.OnMouseMove(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        SetPointerOverItem(null);
        base.OnMouseLeave(e);
    }

    private void SetPointerOverItem(ImageItem? item)
    {
        if (!ReferenceEquals(item, this.pointerOverItem))
        {
            this.pointerOverItem?.IsPointerOver = false;
            this.pointerOverItem = item;
            item?.IsPointerOver = true;
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left && HitTest(e.Location) is ImageItem item)
        {
            this.ItemClicked?.Invoke(this, new ValueEventArgs<ImageItem>(item));
        }

        base.OnMouseDown(e);
    }
}
