/*
 * Builds the size dialog in code as a two-column table of rows above right-aligned OK and Cancel
 * buttons; rows that don't belong to the dialog type are hidden. The width and height up-downs are
 * the only store of the chosen size. ImageSize reads them, and its writes raise the `updating`
 * flag so the aspect-ratio handler ignores them. In percent mode, the percentage sets both sides
 * from OriginalSize. In absolute mode with the ratio kept, editing one side recomputes the other
 * from OriginalSize. The resampling and fill combo boxes hold their items in the same order as the
 * static arrays, so a selected index maps straight back to a value.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Dialogs;

/// <summary>
/// The size of an image, asked for by File > New (a width and height), Image > Resize (by
/// percentage or by absolute size, with the resampling) and Image > Canvas Size (by percentage or
/// by absolute size, with the anchor and the fill of the new area; CanvasSizeDialog). The width
/// and height keep the original's aspect ratio while "Maintain aspect ratio" is checked.
/// </summary>
internal class ImageSizeDialog
    : PdnBaseFormInternal
{
    /// <summary>
    /// Item i of resamplingComboBox is this array's entry i; reordering this array reorders the
    /// list and changes the default, which is entry 0.
    /// </summary>
    private static readonly ResamplingChoice[] resamplingChoices =
    [
        ResamplingChoice.AdaptiveHighQuality,
        ResamplingChoice.Lanczos3,
        ResamplingChoice.Cubic,
        ResamplingChoice.CubicSmooth,
        ResamplingChoice.Linear,
        ResamplingChoice.LinearLowQuality,
        ResamplingChoice.Fant,
        ResamplingChoice.NearestNeighbor,
    ];

    /// <summary>
    /// Same index mapping for fillComboBox; entry 0, Transparent, is the default.
    /// </summary>
    private static readonly CanvasSizeFillColor[] fillColors =
    [
        CanvasSizeFillColor.Transparent,
        CanvasSizeFillColor.PrimaryColor,
        CanvasSizeFillColor.SecondaryColor,
        CanvasSizeFillColor.White,
        CanvasSizeFillColor.Black,
    ];

    private readonly RadioButton byPercentRadio;
    private readonly RadioButton byAbsoluteRadio;
    private readonly NumericUpDown percentUpDown;
    private readonly CheckBox maintainAspectCheckBox;
    private readonly NumericUpDown widthUpDown;
    private readonly NumericUpDown heightUpDown;
    private readonly ComboBox resamplingComboBox;
    private readonly ComboBox fillComboBox;
    /// <summary>
    /// Indexed by AnchorEdge value 0 to 8, laid out row by row in a 3x3 grid.
    /// </summary>
    private readonly RadioButton[] anchorButtons = new RadioButton[9];
    private readonly Button okButton;
    private readonly Button cancelButton;
    /// <summary>
    /// Used as the base size until a caller sets OriginalSize.
    /// </summary>
    private SizeInt32 originalSize = new(800, 600);
    /// <summary>
    /// True only while the ImageSize setter writes the up-downs, so their ValueChanged events don't
    /// start OnSideChanged again.
    /// </summary>
    private bool updating;

    public ImageSizeDialog(ImageSizeDialogType dialogType)
    {
        this.DialogType = dialogType;
        bool isNew = dialogType == ImageSizeDialogType.FileNew;
        bool isResize = dialogType == ImageSizeDialogType.ImageResize;
        bool isCanvas = dialogType == ImageSizeDialogType.ImageCanvasSize;

        // Resize and Canvas Size both take the Resize title; only File > New has its own.
        this.Text = isNew
            ? PdnResources.GetString("NewImageDialog.Text") ?? "New Image"
            : PdnResources.GetString("ResizeDialog.Text") ?? "Resize";

        // For File > New both radios are hidden, and byAbsoluteRadio stays checked, so only the
        // width and height apply.
        this.byPercentRadio = new RadioButton { Text = PdnResources.GetString("ResizeDialog.ByPercentRB.Text") ?? "By &percentage:", AutoSize = true, Visible = !isNew };
        this.percentUpDown = new NumericUpDown { Minimum = 1, Maximum = 10000, Value = 100, Width = 70, Visible = !isNew };
        this.byAbsoluteRadio = new RadioButton { Text = PdnResources.GetString("ResizeDialog.ByAbsoluteSizeRB.Text") ?? "By &absolute size:", AutoSize = true, Checked = true, Visible = !isNew };
        this.maintainAspectCheckBox = new CheckBox { Text = PdnResources.GetString("ResizeDialog.ConstrainCheckBox.Text") ?? "&Maintain aspect ratio", AutoSize = true, Checked = !isNew };
        // The up-down range matches the clamp in the ImageSize setter, so assigning a clamped
        // value never throws ArgumentOutOfRangeException.
        this.widthUpDown = new NumericUpDown { Minimum = 1, Maximum = Limits.Image.MaxWidth, Width = 90 };
        this.heightUpDown = new NumericUpDown { Minimum = 1, Maximum = Limits.Image.MaxHeight, Width = 90 };

        this.resamplingComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180, Visible = isResize };
        this.resamplingComboBox.Items.AddRange(resamplingChoices.Select(c => (object)(PdnResources.GetString($"ResamplingChoice.{c}") ?? c.ToString())).ToArray());
        this.resamplingComboBox.SelectedIndex = 0;

        this.fillComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180, Visible = isCanvas };
        this.fillComboBox.Items.AddRange(fillColors.Select(c => (object)(PdnResources.GetString($"CanvasSizeFillColor.{c}") ?? c.ToString())).ToArray());
        this.fillComboBox.SelectedIndex = 0;

        this.okButton = new Button { Text = PdnResources.GetString("Form.OkButton.Text") ?? "OK", DialogResult = DialogResult.OK };
        this.cancelButton = new Button { Text = PdnResources.GetString("Form.CancelButton.Text") ?? "Cancel", DialogResult = DialogResult.Cancel };

        TableLayoutPanel anchorGrid = new() { ColumnCount = 3, RowCount = 3, AutoSize = true, Visible = isCanvas };

        // Button i goes to column i % 3 and row i / 3; for example, i = 5 lands in column 2, row
        // 1. Its Tag holds (AnchorEdge)i for the AnchorEdge getter. All nine buttons share
        // anchorGrid as their parent, so checking one unchecks the others.
        for (int i = 0; i < 9; ++i)
        {
            RadioButton anchorButton = new()
            {
                Appearance = Appearance.Button,
                Size = new Size(28, 28),
                Tag = (AnchorEdge)i,
                Checked = (AnchorEdge)i == AnchorEdge.Middle,
            };

            this.anchorButtons[i] = anchorButton;
            anchorGrid.Controls.Add(anchorButton, i % 3, i / 3);
        }

        TableLayoutPanel table = new()
        {
            ColumnCount = 2,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            Padding = new Padding(8),
        };

        // AddRow takes the next free row, so the rows appear in this order. Labels of rows for
        // other dialog types get visible = false to match their hidden controls.
        AddRow(table, this.byPercentRadio, this.percentUpDown);
        AddRow(table, this.byAbsoluteRadio, null);
        AddRow(table, this.maintainAspectCheckBox, null);
        AddRow(table, Label(PdnResources.GetString("ResizeDialog.WidthLabel.Text") ?? "&Width (pixels):"), this.widthUpDown);
        AddRow(table, Label(PdnResources.GetString("ResizeDialog.HeightLabel.Text") ?? "&Height (pixels):"), this.heightUpDown);
        AddRow(table, Label(PdnResources.GetString("ResizeDialog.ResamplingLabel.Text") ?? "&Resampling:", isResize), this.resamplingComboBox);
        AddRow(table, Label(PdnResources.GetString("CanvasSizeDialog.AnchorGroupBox.Text") ?? "Anchor:", isCanvas), anchorGrid);
        AddRow(table, Label(PdnResources.GetString("CanvasSizeDialog.FillLabel.Text") ?? "&Fill:", isCanvas), this.fillComboBox);

        FlowLayoutPanel buttons = new() { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Anchor = AnchorStyles.Right, Padding = new Padding(8, 0, 8, 8) };
        // With right-to-left flow the first control added sits at the right, so Cancel is
        // rightmost and OK is to its left.
        buttons.Controls.AddRange([this.cancelButton, this.okButton]);

        // The rows, then the buttons under them at the right; the dialog takes their size.
        FlowLayoutPanel content = new()
        {
            FlowDirection = FlowDirection.TopDown,
            WrapContents = false,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
        };

        content.Controls.AddRange([table, buttons]);

        // Batches the form's property changes into a single layout pass.
        SuspendLayout();
        this.AcceptButton = this.okButton;
        this.CancelButton = this.cancelButton;
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.AutoSize = true;
        this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.Controls.Add(content);
        ResumeLayout(false);
        PerformLayout();

        // Fires both when percent mode is entered and when it is left, because leaving it unchecks
        // this radio.
        this.byPercentRadio.CheckedChanged += (_, _) => OnModeChanged();
        this.percentUpDown.ValueChanged += (_, _) => OnPercentChanged();
        this.widthUpDown.ValueChanged += (_, _) => OnSideChanged(true);
        this.heightUpDown.ValueChanged += (_, _) => OnSideChanged(false);
        // Checking "Maintain aspect ratio" at once refits the height to the current width.
        this.maintainAspectCheckBox.CheckedChanged += (_, _) => OnSideChanged(true);
        // Fills the up-downs with the default 800 x 600 while the updating flag blocks the
        // handlers.
        this.OriginalSize = this.originalSize;
        // Sets the enabled states for the starting mode, which is absolute size, so the percent
        // up-down starts disabled.
        OnModeChanged();
    }

    private static Label Label(string text, bool visible = true)
    {
        return new Label { Text = text, AutoSize = true, Visible = visible, Anchor = AnchorStyles.Left };
    }

    /// <summary>
    /// RowCount++ returns the old count, so the first call uses row 0 and each later call adds a
    /// new row.
    /// </summary>
    private static void AddRow(TableLayoutPanel table, Control first, Control? second)
    {
        int row = table.RowCount++;
        table.Controls.Add(first, 0, row);

        if (second is not null)
        {
            table.Controls.Add(second, 1, row);
        }
    }

    public ImageSizeDialogType DialogType { get; }

    /// <summary>
    /// The size the percentage and the aspect ratio are taken from (the image's present size);
    /// setting it also sets ImageSize.
    /// </summary>
    public SizeInt32 OriginalSize
    {
        get => this.originalSize;

        set
        {
            // Stored before ImageSize is written, so later percent and ratio calculations use the
            // new size. The up-downs are reset to the original size even if a percentage other
            // than 100 is shown.
            this.originalSize = value;
            this.ImageSize = value;
        }
    }

    /// <summary>
    /// The size chosen.
    /// </summary>
    public SizeInt32 ImageSize
    {
        // The up-down values are cast from decimal to int.
        get => new((int)this.widthUpDown.Value, (int)this.heightUpDown.Value);

        set
        {
            this.updating = true;

            try
            {
                // Out-of-range values are clamped rather than rejected; for example, a width of 0
                // becomes 1.
                this.widthUpDown.Value = Math.Clamp(value.Width, 1, Limits.Image.MaxWidth);
                this.heightUpDown.Value = Math.Clamp(value.Height, 1, Limits.Image.MaxHeight);
            }
            finally
            {
                // Cleared in finally, so a failed assignment can't leave the aspect handler
                // switched off.
                this.updating = false;
            }
        }
    }

    public bool MaintainAspectRatio
    {
        get => this.maintainAspectCheckBox.Checked;
        set => this.maintainAspectCheckBox.Checked = value;
    }

    public ResamplingChoice ResamplingChoice
    {
        // A SelectedIndex of -1 (no selection) reads as the first choice.
        get => resamplingChoices[Math.Max(0, this.resamplingComboBox.SelectedIndex)];
        // A value not in the array (IndexOf gives -1) selects the first choice.
        set => this.resamplingComboBox.SelectedIndex = Math.Max(0, Array.IndexOf(resamplingChoices, value));
    }

    /// <summary>
    /// The algorithm of the chosen resampling (each choice names one).
    /// </summary>
    public ResamplingAlgorithm ResamplingAlgorithm => ToResamplingAlgorithm(this.ResamplingChoice);

    public static ResamplingAlgorithm ToResamplingAlgorithm(ResamplingChoice choice)
    {
        // Maps each choice to the algorithm of the same name; any other value throws.
        return choice switch
        {
            ResamplingChoice.Cubic => ResamplingAlgorithm.Cubic,
            ResamplingChoice.CubicSmooth => ResamplingAlgorithm.CubicSmooth,
            ResamplingChoice.Linear => ResamplingAlgorithm.Linear,
            ResamplingChoice.LinearLowQuality => ResamplingAlgorithm.LinearLowQuality,
            ResamplingChoice.AdaptiveHighQuality => ResamplingAlgorithm.AdaptiveHighQuality,
            ResamplingChoice.Lanczos3 => ResamplingAlgorithm.Lanczos3,
            ResamplingChoice.Fant => ResamplingAlgorithm.Fant,
            ResamplingChoice.NearestNeighbor => ResamplingAlgorithm.NearestNeighbor,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(choice, nameof(choice)),
        };
    }

    public AnchorEdge AnchorEdge
    {
        // Reads the Tag of the checked button. First throws if no button is checked, and Middle is
        // checked from construction onward.
        get => (AnchorEdge)(this.anchorButtons.First(b => b.Checked).Tag!);
        // The value is used directly as an array index, so a value outside 0 to 8 throws
        // IndexOutOfRangeException.
        set => this.anchorButtons[(int)value].Checked = true;
    }

    public CanvasSizeFillColor FillColor
    {
        get => fillColors[Math.Max(0, this.fillComboBox.SelectedIndex)];
        set => this.fillComboBox.SelectedIndex = Math.Max(0, Array.IndexOf(fillColors, value));
    }

    private void OnModeChanged()
    {
        bool byPercent = this.byPercentRadio.Checked;
        this.percentUpDown.Enabled = byPercent;
        this.maintainAspectCheckBox.Enabled = !byPercent;
        this.widthUpDown.Enabled = !byPercent;
        this.heightUpDown.Enabled = !byPercent;

        // Entering percent mode at once resizes both sides by the percentage shown.
        if (byPercent)
        {
            OnPercentChanged();
        }
    }

    private void OnPercentChanged()
    {
        // The percent up-down can raise ValueChanged while absolute mode is on; its value is then
        // ignored.
        if (this.byPercentRadio.Checked)
        {
            // For example, 150% of 800 x 600 gives 1200 x 900. For 1% of 50 x 30, Math.Round(0.5)
            // rounds to even and gives 0, and 0.3 gives 0; Math.Max lifts both to 1.
            double scale = (double)this.percentUpDown.Value / 100.0;
            this.ImageSize = new SizeInt32(
                Math.Max(1, (int)Math.Round(this.originalSize.Width * scale)),
                Math.Max(1, (int)Math.Round(this.originalSize.Height * scale)));
        }
    }

    /// <summary>
    /// With the aspect ratio kept, the other side follows the one that changed.
    /// </summary>
    private void OnSideChanged(bool widthChanged)
    {
        // Skips the setter's own writes, skips when the ratio isn't kept, and skips a zero or
        // negative original size, which would otherwise divide by zero.
        if (this.updating || !this.MaintainAspectRatio || this.originalSize.Width <= 0 || this.originalSize.Height <= 0)
        {
            return;
        }

        // For example, with an original of 800 x 600, typing width 1000 sets height Round(1000 *
        // 600 / 800) = 750, and typing height 300 sets width 400. The write goes through
        // ImageSize, which raises the updating flag, so the other side's change doesn't bounce
        // back.
        SizeInt32 size = this.ImageSize;
        this.ImageSize = widthChanged
            ? new SizeInt32(size.Width, Math.Max(1, (int)Math.Round((double)size.Width * this.originalSize.Height / this.originalSize.Width)))
            : new SizeInt32(Math.Max(1, (int)Math.Round((double)size.Height * this.originalSize.Width / this.originalSize.Height)), size.Height);
    }
}
