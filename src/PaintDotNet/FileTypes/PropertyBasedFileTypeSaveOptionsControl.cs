using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The save options panel of a file type described by properties: the controls that its
/// ControlInfo describes, over the panel's own copy of the properties. Options given to the panel
/// are shown in the controls; each change the user makes gives new options (a clone of the current
/// ones, of the same type, with the changed values), so the host can re-encode its preview.
/// </summary>
internal class PropertyBasedFileTypeSaveOptionsControl
    : FileTypeSaveOptionsControl<PropertyBasedFileTypeSaveOptions>
{
    private readonly PropertyCollection properties;
    private readonly ControlInfo configUI;
    private readonly Control configUIControl;
    private int updatingFromOptionsCount;

    public PropertyBasedFileTypeSaveOptionsControl(PropertyCollection properties, ControlInfo configUI)
    {
        ArgumentNullException.ThrowIfNull(properties);
        ArgumentNullException.ThrowIfNull(configUI);

        this.properties = properties;
        this.configUI = configUI;

        SuspendLayout();
        this.configUIControl = configUI.CreateWinFormsControl();
        this.configUIControl.Location = Point.Empty;
        this.Controls.Add(this.configUIControl);
        this.AutoScroll = true;
        ResumeLayout(false);

        foreach (Property property in this.properties)
        {
            property.ValueChanged += OnPropertyValueChanged;
        }
    }

    protected PropertyCollection Properties => this.properties;

    protected ControlInfo ConfigUI => this.configUI;

    protected override void OnOptionsChanged()
    {
        PropertyBasedFileTypeSaveOptions? options = Options;

        if (options is not null)
        {
            ++this.updatingFromOptionsCount;

            try
            {
                this.properties.CopyCompatibleValuesFrom(options.Properties);
            }
            finally
            {
                --this.updatingFromOptionsCount;
            }
        }

        base.OnOptionsChanged();
    }

    private void OnPropertyValueChanged(object? sender, EventArgs e)
    {
        if (this.updatingFromOptionsCount != 0 || base.Options is not PropertyBasedFileTypeSaveOptions current)
        {
            return;
        }

        PropertyBasedFileTypeSaveOptions newOptions = current.Clone();
        newOptions.Properties.CopyCompatibleValuesFrom(this.properties);
        this.Options = newOptions;
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
        int width = this.ClientSize.Width;
        Size preferred = this.configUIControl.GetPreferredSize(new Size(width, 0));
        this.configUIControl.Size = new Size(width, preferred.Height);
        base.OnLayout(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            foreach (Property property in this.properties)
            {
                property.ValueChanged -= OnPropertyValueChanged;
            }
        }

        base.Dispose(disposing);
    }
}
