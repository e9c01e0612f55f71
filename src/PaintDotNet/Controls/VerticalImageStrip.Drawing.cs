using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

internal partial class VerticalImageStrip
{
    private Item? pointerOverItem;

    /// <summary>
    /// The height of one item's row, in pixels.
    /// </summary>
    public int ItemHeight
    {
        get => field == 0 ? UIScaleFactor.Current.ConvertDipsToPixelsInt(48) : field;
        set
        {
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(value);
            field = value;
            Invalidate();
        }
    }

    public event EventHandler<ValueEventArgs<Item>>? ItemClicked;

    public event EventHandler<ValueEventArgs<Item>>? ItemCheckClicked;

    private void OnItemChanged(object? sender, VerticalImageStripImageItemChangedEventArgs e)
    {
        Invalidate();
    }

    /// <summary>
    /// The rows' height together: the strip is as tall as its items.
    /// </summary>
    public override Size GetPreferredSize(Size proposedSize)
    {
        return new Size(proposedSize.Width, this.ItemCount * this.ItemHeight);
    }

    private Rectangle GetItemBounds(Item item)
    {
        int y = (int)Math.Round(item.RenderSlot.Value * this.ItemHeight);
        return new Rectangle(0, y, this.ClientSize.Width, this.ItemHeight);
    }

    private Rectangle GetCheckBoxBounds(Rectangle itemBounds)
    {
        int side = UIScaleFactor.Current.ConvertDipsToPixelsInt(13);
        int margin = UIScaleFactor.Current.ConvertDipsToPixelsInt(6);
        return new Rectangle(itemBounds.X + margin, itemBounds.Y + (itemBounds.Height - side) / 2, side, side);
    }

    private Rectangle GetThumbnailBounds(Rectangle itemBounds)
    {
        int margin = UIScaleFactor.Current.ConvertDipsToPixelsInt(4);
        int left = GetCheckBoxBounds(itemBounds).Right + margin * 2;
        int side = itemBounds.Height - margin * 2;
        return new Rectangle(left, itemBounds.Y + margin, side, side);
    }

    private Item? HitTest(Point point) => ImageStripPainter.HitTest(this.items, GetItemBounds, point);

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.Clear(this.BackColor);

        foreach (Item item in this.items.OrderBy(i => i.RenderSlot.Value))
        {
            Rectangle bounds = GetItemBounds(item);

            if (!bounds.IntersectsWith(e.ClipRectangle))
            {
                continue;
            }

            ImageStripPainter.DrawItemBackground(g, bounds, item.IsSelected, item.IsPointerOver);

            Rectangle checkBounds = GetCheckBoxBounds(bounds);
            ControlPaint.DrawCheckBox(g, checkBounds, (item.IsChecked ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat);

            Rectangle thumbBounds = GetThumbnailBounds(bounds);
            ImageStripPainter.DrawThumbnail(g, item.Image, thumbBounds);

            int textLeft = thumbBounds.Right + UIScaleFactor.Current.ConvertDipsToPixelsInt(6);
            Rectangle textBounds = new(textLeft, bounds.Y, Math.Max(0, bounds.Right - textLeft), bounds.Height);
            ImageStripPainter.DrawText(g, item.Text, this.Font, textBounds, item.IsSelected, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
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

    private void SetPointerOverItem(Item? item)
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
        if (e.Button == MouseButtons.Left && HitTest(e.Location) is Item item)
        {
            if (GetCheckBoxBounds(GetItemBounds(item)).Contains(e.Location))
            {
                this.ItemCheckClicked?.Invoke(this, new ValueEventArgs<Item>(item));
            }
            else
            {
                this.ItemClicked?.Invoke(this, new ValueEventArgs<Item>(item));
            }
        }

        base.OnMouseDown(e);
    }
}
