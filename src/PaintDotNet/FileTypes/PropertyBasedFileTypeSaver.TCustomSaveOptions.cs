/*
 * A saver whose options are TCustomSaveOptions. It casts the incoming context's options to that
 * type and wraps them in a typed context. Options are built by the static
 * TCustomSaveOptions.Create, so default options and options created for a document both come out
 * as the custom type.
 */
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.FileTypes;

internal abstract class PropertyBasedFileTypeSaver<TCustomSaveOptions>
    : PropertyBasedFileTypeSaver
    where TCustomSaveOptions : PropertyBasedFileTypeSaveOptions, ICustomPropertyBasedFileTypeSaveOptions<TCustomSaveOptions>
{
    internal PropertyBasedFileType<TCustomSaveOptions> FileType { get; }

    protected PropertyBasedFileTypeSaver(PropertyBasedFileType<TCustomSaveOptions> fileType)
        : base(fileType)
    {
        this.FileType = fileType;
    }

    protected sealed override void OnSave(IPropertyBasedFileTypeSaveContext context)
    {
        // The cast throws InvalidCastException if the options are not TCustomSaveOptions. The
        // typed context is disposed once OnSave returns.
        using var context2 = new PropertyBasedFileTypeSaveContext<TCustomSaveOptions>(context.Output, context.Document, (TCustomSaveOptions)context.Options, context.ProgressCallback);
        OnSave(context2);    
    }
    protected abstract void OnSave(IPropertyBasedFileTypeSaveContext<TCustomSaveOptions> context);

    public new TCustomSaveOptions CreateDefaultSaveOptions()
    {
        // The cast holds because options are created through the
        // CreatePropertyBasedFileTypeSaveOptions override below.
        return (TCustomSaveOptions)base.CreateDefaultSaveOptions();
    }

    /// <summary>
    /// Overrides the base factory so every options object this saver builds is a
    /// TCustomSaveOptions.
    /// </summary>
    private protected sealed override PropertyBasedFileTypeSaveOptions CreatePropertyBasedFileTypeSaveOptions(PropertyCollection properties)
        => TCustomSaveOptions.Create(properties);

    private protected sealed override PropertyBasedFileTypeSaveOptionsControl CreatePropertyBasedFileTypeSaveOptionsControl(PropertyCollection props, ControlInfo configUI)
    {
        return new CustomOptionsSaveOptionsControl(props, configUI);
    }

    /// <summary>
    /// Adds nothing to the base control. It exists to give this saver its own control type.
    /// </summary>
    private sealed class CustomOptionsSaveOptionsControl
        : PropertyBasedFileTypeSaveOptionsControl
    {
        public CustomOptionsSaveOptionsControl(PropertyCollection props, IndirectUI.ControlInfo configUI)
            : base(props, configUI)
        {
        }
    }
}
