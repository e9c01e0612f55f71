/*
 * A resizable dialog base lists its sections on the left and shows the selected section's page in
 * a vertically scrolling panel on the right, with one close button below them. Derived classes
 * call InitializeSections, which stores the sections, reserves one empty page slot per section and
 * selects the starting section. Picking a list item sets CurrentSection, which only requests a
 * layout. OnLayout then does the real work: it creates pages lazily from their sections, swaps the
 * visible page, sends the change notifications around the swap and sizes the page in two passes.
 * Every page that was created is disposed with the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PaintDotNet.AppModel;
using PaintDotNet.Components;
using PaintDotNet.Controls;
using PaintDotNet.Data;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.ObjectModel;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Serialization;
using PaintDotNet.Settings;
using PaintDotNet.UI;
using PaintDotNet.UI.Media;
using PaintDotNet.Windows;
using SystemFonts = System.Drawing.SystemFonts;

namespace PaintDotNet.Dialogs;

// Looks like this: https://docs.microsoft.com/en-us/windows/win32/learnwin32/example--the-property-sheet-application
// Let's abstract this away so if we want to make it look different we can.
internal abstract class TabbedDialog
    : PdnBaseFormInternal,
      IAppModelElement
{
    private readonly PdnListBox sectionsListBox;
    private readonly PanelEx sectionPanel;
    private readonly PdnPushButton closeButton;
    /// <summary>
    /// Parallel arrays: pages[i] holds the UI built for sections[i], or null until that section is
    /// first shown.
    /// </summary>
    private TabbedDialogSection[] sections;
    private TabbedDialogPage?[] pages;
    /// <summary>
    /// currentSection is what the user chose; currentPage follows it only at the next OnLayout.
    /// </summary>
    private TabbedDialogSection? currentSection;
    private TabbedDialogPage? currentPage;

    protected TabbedDialog()
    {
        // Layout is suspended while the properties below are set; real positions and sizes come
        // from OnLayout.
        this.SuspendLayout();

        // Empty arrays let OnLayout return early and Dispose loop over nothing until
        // InitializeSections runs.
        this.sections = [];
        this.pages = [];

        this.DoubleBuffered = true;
        this.ResizeRedraw = true;
        this.AutoHandleGlassRelatedOptimizations = true;
        this.Font = SystemFonts.MenuFont;

        this.sectionsListBox = new PdnListBox();
        this.sectionPanel = new PanelEx();
        this.closeButton = new PdnPushButton();

        this.closeButton.Name = nameof(this.closeButton);
        this.closeButton.AutoSize = true;
        this.closeButton.Text = PdnResources.GetString("Form.CloseButton.Text");

        this.sectionPanel.Name = nameof(this.sectionPanel);
        this.sectionPanel.AutoScroll = true;
        this.sectionPanel.HideHScroll = true;
        this.sectionPanel.HorizontalScroll.Enabled = false;
        this.sectionPanel.HorizontalScroll.Visible = false;
        this.sectionPanel.VerticalScroll.Enabled = true;

        this.sectionsListBox.Name = nameof(this.sectionsListBox);
        this.sectionsListBox.DrawMode = DrawMode.OwnerDrawFixed;
        this.sectionsListBox.ItemHeight = UIScaleFactor.Current.ConvertDipsToPixelsInt(32);
        this.sectionsListBox.DrawItemContent += this.OnSectionsListBoxDrawItemContent;
        this.sectionsListBox.IntegralHeight = false;
        this.sectionsListBox.BorderStyle = BorderStyle.FixedSingle;
        this.sectionsListBox.SelectedIndexChanged += this.OnSectionsListBoxSelectedIndexChanged;

        this.Controls.Add(this.sectionsListBox);
        this.Controls.Add(this.sectionPanel);
        this.Controls.Add(this.closeButton);
        // The close button serves as both accept and cancel button, so Enter and Escape both close
        // the dialog.
        this.AcceptButton = this.closeButton;
        this.CancelButton = this.closeButton;
        this.MinimizeBox = false;
        this.MaximizeBox = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.FormBorderStyle = FormBorderStyle.Sizable;
        this.ShowInTaskbar = false;
        this.ClientSize = UIScaleFactor.Current.ConvertDipsToPixelsInt(680, 500);

        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Throws on a null or empty list. The starting section is the first one whose exact runtime
    /// type equals currentSectionType, so a derived section type does not match a base type. When
    /// the type is null or matches nothing, the first section is used.
    /// </summary>
    protected void InitializeSections(
        IReadOnlyList<TabbedDialogSection> sections,
        Type? currentSectionType)
    {
        ArgumentNullException.ThrowIfNull(sections);

        if (sections.Count == 0)
        {
            ExceptionUtil.ThrowArgumentException(nameof(sections), "Must provide at least one section");
        }

        this.sections = sections.ToArray();
        // A fresh array of nulls, so pages are built on demand for the new sections.
        this.pages = new TabbedDialogPage[this.sections.Length];

        if (currentSectionType is null)
        {
            this.currentSection = this.sections[0];
        }
        else
        {
            this.currentSection = this.sections.FirstOrDefault(ss => ss.GetType() == currentSectionType,
                this.sections[0]);
        }

        this.sectionsListBox.Items.Clear();
        this.sectionsListBox.Items.AddRange(this.sections.ToArray());
        // This raises SelectedIndexChanged, but currentSection is already this section, so the
        // setter changes nothing.
        this.sectionsListBox.SelectedIndex = this.sections.IndexOf(this.currentSection);

        PerformLayout();
    }

    protected TabbedDialogSection[] Sections => this.sections;

    public TabbedDialogSection CurrentSection
    {
        get => this.currentSection.NotNull();
        // Values that are already current or are not among the sections are ignored. Setting this
        // from code does not move the list box selection.
        set
        {
            this.VerifyThreadAccess();

            if (!ReferenceEquals(value, this.currentSection) && this.sections.Contains(value))
            {
                this.currentSection = value;
                PerformLayout();
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Pages taken out of the panel are no longer child controls, so each created page is
            // disposed here explicitly.
            foreach (TabbedDialogPage? page in this.pages)
            {
                page?.Dispose();
            }
        }

        this.pages = [];

        base.Dispose(disposing);
    }

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams cp = base.CreateParams;
            ControlUtil.AddCompositedExStyleToCreateParams(cp);
            return cp;
        }
    }

    protected override void OnShown(EventArgs e)
    {
        // Lays out again once the form is on screen and repaints the child controls.
        PerformLayout();
        Invalidate(true);
        base.OnShown(e);
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        // Before InitializeSections there is nothing to arrange.
        if (this.sections.Length == 0)
        {
            base.OnLayout(levent);
            return;
        }

        Size clientSize = ClientSize;

        int narrowMargin = UIScaleFactor.Current.ConvertDipsToPixelsInt(7);
        int wideMargin = UIScaleFactor.Current.ConvertDipsToPixelsInt(7 + 2); // 2, 7, 18 for close button insets

        // With glass enabled, the close button sits flush with the bottom edge and one pixel past
        // the right edge.
        int normalInsetTop = IsGlassEffectivelyEnabled ? 0 : narrowMargin;
        int normalInsetLeft = IsGlassEffectivelyEnabled ? -1 : wideMargin;

        Size closeButtonSize = UIScaleFactor.Current.ConvertDipsToPixelsInt(85, 24);

        this.closeButton.Size = closeButtonSize;
        this.closeButton.PerformLayout(); // allows text measurement

        // Example at 100% scale with no glass, client 680x500, and an 85x24 button: it goes to
        // (680-85-9, 500-7-24) = (586, 469).
        this.closeButton.Location = new Point(
            clientSize.Width - this.closeButton.Width - normalInsetLeft,
            clientSize.Height - normalInsetTop - this.closeButton.Height);

        // Lay out the section listbox
        this.sectionsListBox.Location = new Point(
            wideMargin,
            narrowMargin);

        this.sectionsListBox.Width = UIScaleFactor.Current.ConvertDipsToPixelsInt(150);
        // Continuing the example: the list box is at (9, 7), 150 wide and 469-7-7 = 455 high, and
        // the panel below is at (168, 7), 680-168-9 = 503 wide and 455 high.
        this.sectionsListBox.Height = this.closeButton.Top - this.sectionsListBox.Top - narrowMargin;

        // And the main panel
        this.sectionPanel.SuspendLayout();
        this.sectionPanel.Location = new Point(
            this.sectionsListBox.Right + wideMargin,
            narrowMargin);

        this.sectionPanel.Width = clientSize.Width - this.sectionPanel.Left - wideMargin;
        this.sectionPanel.Height = this.closeButton.Top - this.sectionPanel.Top - narrowMargin;

        // The first layout starts with page 0. If the starting section is also the first, no
        // change notifications are sent for that page.
        if (this.currentPage is null)
        {
            this.currentPage = this.GetPage(index: 0);
        }

        TabbedDialogPage? oldPage = null;
        TabbedDialogPage? newPage = null;
        // The section differs from the shown page: the old page hears "changing" before it is
        // removed and hidden, and the new page hears it before it becomes current.
        if (!ReferenceEquals(this.currentPage.Section, this.currentSection))
        {
            if (this.sectionPanel.Controls.Contains(this.currentPage))
            {
                oldPage = this.currentPage;
                oldPage.NotifyActiveTabChanging(false);
                this.sectionPanel.Controls.Remove(oldPage);
                oldPage.Visible = false;
            }

            newPage = this.GetPage(this.currentSection.NotNull());
            newPage.NotifyActiveTabChanging(true);
            this.currentPage = newPage;
            newPage.Visible = true;
        }

        // This covers both a newly created page and one that was removed earlier, since neither
        // has a parent.
        if (this.currentPage.Parent is null)
        {
            this.sectionPanel.Controls.Add(this.currentPage);
        }

        // The "changed" notifications come only after the new page is in the panel.
        oldPage?.NotifyActiveTabChanged(false);
        newPage?.NotifyActiveTabChanged(true);

        this.currentPage.SuspendLayout();
        // First pass: PanelHeight is 0 and the page sits at the panel's scroll offset and width,
        // so its own OnLayout sets its height from its content.
        this.currentPage.PanelHeight = 0;
        this.currentPage.Location = this.sectionPanel.AutoScrollPosition;
        this.currentPage.Width = this.sectionPanel.ClientSize.Width;
        this.currentPage.ResumeLayout(performLayout: false);
        this.currentPage.PerformLayout();

        // Lay it out a second time so that controls can appropriately anchor/dock to the
        // left and right hand side of the page.
        this.currentPage.SuspendLayout();
        // Laying out the panel after the page height is known lets it add a vertical scroll bar.
        // That can narrow ClientSize.Width, which the second pass picks up.
        this.sectionPanel.ResumeLayout(performLayout: true);
        this.currentPage.PanelHeight = this.sectionPanel.Height;
        this.currentPage.Width = this.sectionPanel.ClientSize.Width;
        this.currentPage.ResumeLayout(performLayout: false);
        this.currentPage.PerformLayout();

        GlassInset = new Padding(0);
        SizeGripStyle = SizeGripStyle.Show;
        // At 100% scale the list box right edge is 159, so the minimum size is 477x200.
        MinimumSize = new Size(this.sectionsListBox.Right * 3, 200);

        base.OnLayout(levent);
    }

    /// <summary>
    /// Builds a section's UI through CreateUI on first request and caches it in the matching slot.
    /// </summary>
    private TabbedDialogPage GetPage(int index)
    {
        if (this.pages[index] is null)
        {
            this.pages[index] = this.sections[index].CreateUI();
        }

        return this.pages[index]!;
    }

    private TabbedDialogPage GetPage(TabbedDialogSection section)
    {
        // The section must be one of the sections, or the index is -1.
        int index = Array.IndexOf(this.sections, section);
        return GetPage(index);
    }

    private void OnSectionsListBoxSelectedIndexChanged(object? sender, EventArgs e)
    {
        // -1 means no item is selected; that is ignored.
        if (sectionsListBox.SelectedIndex == -1)
        {
            return;
        }

        this.CurrentSection = this.sections[this.sectionsListBox.SelectedIndex];
    }

    private void OnSectionsListBoxDrawItemContent(object? sender, DrawItemContentEventArgs e)
    {
        TabbedDialogSection section = (TabbedDialogSection)this.sectionsListBox.Items[e.DrawItemEventArgs.Index];
        DeviceBitmap imageBitmap = ImageResourceUtil.GetDeviceBitmap(section.IconResource.ImageResource);
        // The icon bitmap's pixel size is rescaled from the resource's scale factor to the current
        // UI scale.
        SizeInt32 imageSize = UIScaleFactor.RescalePixelsInt(
            imageBitmap.PixelSize,
            section.IconResource.ScaledImage.ScaleFactor,
            UIScaleFactor.Current);

        // The icon is centered vertically at the left of the content area.
        RectInt32 imageBounds = new RectInt32(
            e.ContentBounds.Left,
            e.ContentBounds.Top + (e.ContentBounds.Height - imageSize.Height) / 2,
            imageSize.Width,
            imageSize.Height);

        e.DrawingContext.DrawBitmap(imageBitmap, imageBounds);

        // The hotkey underline is drawn only on the focused item.
        HotkeyRenderMode textHotkeyMode =
            e.DrawItemEventArgs.State.HasFlag(DrawItemState.Focus)
                ? HotkeyRenderMode.Show
                : HotkeyRenderMode.Hide;

        // The gap between icon and text equals the content's left offset, e.g. left 4 with a
        // 24-pixel icon puts the text at 32.
        int textLeft = imageBounds.Right + e.ContentBounds.Left;
        int textSpace = e.ContentBounds.Right - textLeft;
        TextLayout sectionNameLayout = UIText.CreateLayout(
            e.DrawingContext,
            section.DisplayName,
            e.DrawItemEventArgs.Font.NotNull(),
            hotkeyRenderMode: textHotkeyMode,
            maxWidth: textSpace,
            wordWrapping: WordWrapping.NoWrap);

        // A name that is too wide or tall is shrunk to as little as 60% of the font size, in 2.5%
        // steps.
        UIText.AdjustFontSizeToFitLayoutSize(
            e.DrawingContext,
            sectionNameLayout,
            textSpace,
            e.ContentBounds.Height,
            minFraction: 0.6,
            fractionGranularity: 0.025);

        ITextLayout sectionNameLayoutCached = e.DrawingContext.GetCachedOrCreateResource(sectionNameLayout);

        // Uses the cached layout's measured height to center the text vertically.
        float textTop = e.ContentBounds.Top + (e.ContentBounds.Height - sectionNameLayoutCached.Metrics.Height) / 2;
        e.DrawingContext.DrawTextLayout(
            originX: textLeft,
            originY: textTop,
            sectionNameLayout,
            e.EmbeddedTextBrush,
            DrawTextOptions.EnableColorFont);

        // Marks the item's content as drawn by this handler.
        e.Handled = true;
    }

    IEnumerable<object> IAppModelElement.GetAppModelChildren()
    {
        // Yields every created page except the current one; pages never shown are skipped.
        foreach (TabbedDialogPage? page in this.pages)
        {
            if (page is not null && !ReferenceEquals(page, this.currentPage))
            {
                yield return page;
            }
        }
    }
}
