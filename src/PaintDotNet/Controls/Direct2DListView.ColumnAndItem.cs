/*
 * Models the columns and rows of a Direct2DListView: each column holds header text and a
 * non-negative width, and each item holds its first-cell text plus a list of sub-item strings for
 * the later columns. Each property setter and every sub-item edit stores null as an empty string
 * and then notifies the owning list view. An object with no Owner yet changes without notifying
 * anything.
 */
using PaintDotNet;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal sealed class Direct2DListViewColumn
    {
        private string text = string.Empty;
        /// <summary>
        /// Width used when a column is made with the parameterless constructor.
        /// </summary>
        private int width = 60;

        public Direct2DListViewColumn()
        {
        }

        public Direct2DListViewColumn(string text, int width)
        {
            this.text = text;
            // Negative widths clamp to 0; no owner is attached yet, so nothing is notified.
            this.width = Math.Max(0, width);
        }

        internal Direct2DListView Owner { get; set; }

        public string Text
        {
            get => this.text;
            set
            {
                string value2 = value ?? string.Empty;

                // Comparing first means assigning the same text again raises no change
                // notification.
                if (this.text != value2)
                {
                    this.text = value2;
                    this.Owner?.OnColumnTextChanged();
                }
            }
        }

        public int Width
        {
            get => this.width;
            set
            {
                // Clamping happens before the comparison, so setting -5 on a zero-width column
                // counts as no change and notifies nothing.
                int value2 = Math.Max(0, value);

                if (this.width != value2)
                {
                    this.width = value2;
                    this.Owner?.OnColumnWidthChanged();
                }
            }
        }
    }

    internal sealed class Direct2DListViewItem
    {
        private readonly SubItemCollection subItems;
        private string text = string.Empty;

        public Direct2DListViewItem()
        {
            this.subItems = new SubItemCollection(this);
        }

        public Direct2DListViewItem(string text)
            : this()
        {
            this.text = text ?? string.Empty;
        }

        internal Direct2DListView Owner { get; set; }

        public string Text
        {
            get => this.text;
            set
            {
                string value2 = value ?? string.Empty;

                if (this.text != value2)
                {
                    this.text = value2;
                    this.Owner?.OnItemTextChanged();
                }
            }
        }

        public SubItemCollection SubItems => this.subItems;

        public object Tag { get; set; }

        /// <summary>
        /// Column 0 is the item's own text and column n reads sub-item n-1; any index with no
        /// matching sub-item, negatives included, yields an empty string, e.g. column 3 on an item
        /// with two sub-items gives subItemIndex 2, which equals Count, so "" is returned.
        /// </summary>
        public string GetCellText(int columnIndex)
        {
            if (columnIndex == 0)
            {
                return this.text;
            }

            int subItemIndex = columnIndex - 1;

            if (subItemIndex < 0 || subItemIndex >= this.subItems.Count)
            {
                return string.Empty;
            }

            return this.subItems[subItemIndex];
        }

        /// <summary>
        /// Collection&lt;string&gt; routes Add, Insert, the indexer setter, Remove and Clear
        /// through these overrides, so every edit stores nulls as empty strings and tells the list
        /// view, via the item's Owner, that item text changed.
        /// </summary>
        public sealed class SubItemCollection : Collection<string>
        {
            private readonly Direct2DListViewItem owner;

            internal SubItemCollection(Direct2DListViewItem owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, string item)
            {
                base.InsertItem(index, item ?? string.Empty);
                this.owner.Owner?.OnItemTextChanged();
            }

            protected override void SetItem(int index, string item)
            {
                base.SetItem(index, item ?? string.Empty);
                this.owner.Owner?.OnItemTextChanged();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                this.owner.Owner?.OnItemTextChanged();
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                this.owner.Owner?.OnItemTextChanged();
            }

        }
    }
}
