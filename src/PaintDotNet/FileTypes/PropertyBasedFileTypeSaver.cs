/*
 * A property-based saver. Subclasses supply default properties and may adjust them for a given
 * document. This class turns those properties into save options, builds a default options UI from
 * them, and wraps the save context. Collections are cloned at each hand-off, so options never
 * share a collection with a subclass or a caller. Both ways of making options end in the virtual
 * CreatePropertyBasedFileTypeSaveOptions.
 */
using PaintDotNet.IndirectUI;
using PaintDotNet.Diagnostics;
using PaintDotNet.PropertySystem;
using System;

namespace PaintDotNet.FileTypes;

public abstract class PropertyBasedFileTypeSaver
    : FileTypeSaver
{
    internal PropertyBasedFileType FileType { get; }
    #region Construction
    protected PropertyBasedFileTypeSaver(PropertyBasedFileType fileType)
        : base(fileType)
    {
        this.FileType = fileType;
    }
    #endregion

    #region FileTypeSaver

    protected sealed override void OnSave(IFileTypeSaveContext context)
    {
        // The cast throws InvalidCastException if the options are not property-based. The context
        // is disposed after OnSave returns.
        using var context2 = new PropertyBasedFileTypeSaveContext(context.Output, context.Document, (IPropertyBasedFileTypeSaveOptions)context.Options, context.ProgressCallback);
        OnSave(context2);    
    }

    protected abstract void OnSave(IPropertyBasedFileTypeSaveContext context);
    #endregion

    #region CreateDefaultSaveOptions

    public new IPropertyBasedFileTypeSaveOptions CreateDefaultSaveOptions()
    {
        return (IPropertyBasedFileTypeSaveOptions)base.CreateDefaultSaveOptions();
    }

    protected sealed override IFileTypeSaveOptions OnCreateDefaultSaveOptions()
    {
        // The clone here, together with the clone made by the options constructor, gives the
        // options their own collection.
        var propertiesClone = this.CreateDefaultSaveProperties().Clone();
        return this.CreatePropertyBasedFileTypeSaveOptions(propertiesClone);
    }

    #endregion

    #region CreateDefaultSaveProperties

    /// <summary>
    /// The result is cloned, so callers can edit it without changing anything
    /// OnCreateDefaultSaveProperties may hand out again.
    /// </summary>
    public PropertyCollection CreateDefaultSaveProperties()
    {
        return OnCreateDefaultSaveProperties().Clone();
    }

    protected abstract PropertyCollection OnCreateDefaultSaveProperties();

    #endregion

    #region CreateSaveOptionsForDocument
    protected sealed override IFileTypeSaveOptions OnCreateSaveOptionsForDocument(ICreateSaveOptionsForDocumentContext context)
    {
        // The proposed options must be property-based, or the cast throws. Their properties are
        // cloned so the override can edit them freely.
        using var c2 = new CreateSavePropertiesForDocumentContext(
            context.Document,
            ((IPropertyBasedFileTypeSaveOptions)context.ProposedOptions).Properties.Clone(),
            context.MetadataFromLoad);

        // The default override returns the proposed collection unchanged, so it is cloned again
        // before being wrapped in new options.
        var savePropertiesForDocument = OnCreateSavePropertiesForDocument(c2).Clone();

        return CreatePropertyBasedFileTypeSaveOptions(savePropertiesForDocument);
    }

    /// <summary>
    /// Public counterpart that works on raw collections. It follows the same steps as
    /// OnCreateSaveOptionsForDocument and clones the input and the result the same way.
    /// </summary>
    public PropertyCollection CreateSavePropertiesForDocument(
        IReadOnlyFileTypeDocument document,
        PropertyCollection proposedProperties,
        IReadOnlyFileTypePropertyBag metadataFromLoad)
    {
        using var c2 = new CreateSavePropertiesForDocumentContext(document, proposedProperties.Clone(), metadataFromLoad);
        return OnCreateSavePropertiesForDocument(c2).Clone();
    }

    /// <summary>
    /// The default implementation applies no document-specific changes and returns the proposed
    /// properties as given.
    /// </summary>
    protected virtual PropertyCollection OnCreateSavePropertiesForDocument(ICreateSavePropertiesForDocumentContext context)
    {
        return context.ProposedProperties;
    }

    #endregion

    #region SaveOptions UI

    public ControlInfo CreateSaveOptionsUI(PropertyCollection properties)
    {
        return OnCreateSaveOptionsUI(properties);
    }

    protected virtual ControlInfo OnCreateSaveOptionsUI(PropertyCollection properties)
    {
        return CreateDefaultSaveOptionsUI(properties);
    }

    /// <summary>
    /// Builds one panel child per property, in collection order. Each child's DisplayName is set to
    /// the property's name and its ShowHeaderLine to false. All other control properties keep the
    /// values from PropertyControlInfo.CreateFor. A null collection throws.
    /// </summary>
    protected static ControlInfo CreateDefaultSaveOptionsUI(PropertyCollection properties)
    {
        Validate.IsNotNull<PropertyCollection>(properties, nameof(properties));

        var panelControlInfo = new PanelControlInfo();

        foreach (Property property in properties)
        {
            var propertyControlInfo = PropertyControlInfo.CreateFor(property);
            foreach (Property controlInfoProperty in propertyControlInfo.ControlProperties)
            {
                // Control properties are matched by exact ordinal comparison against the enum
                // member's name.
                if (string.Equals(
                    controlInfoProperty.Name,
                    ControlInfoPropertyNames.DisplayName.ToString(),
                    StringComparison.Ordinal))
                {
                    controlInfoProperty.Value = property.Name;
                }
                else if (string.Equals(
                    controlInfoProperty.Name,
                    ControlInfoPropertyNames.ShowHeaderLine.ToString(),
                    StringComparison.Ordinal))
                {
                    controlInfoProperty.Value = false;
                }
            }

            panelControlInfo.AddChildControl(propertyControlInfo);
        }
        return panelControlInfo;
    }

    /// <summary>
    /// The UI is built from one clone of the default properties. The control receives another clone
    /// plus a clone of the UI, so it owns copies separate from those the UI override worked on.
    /// </summary>
    protected sealed override FileTypeSaveOptionsControl OnCreateSaveOptionsControl()
    {
        var props = CreateDefaultSaveProperties();
        var configUI = CreateSaveOptionsUI(props.Clone());
        return CreatePropertyBasedFileTypeSaveOptionsControl(props.Clone(), configUI.Clone());
    }

    #endregion

    /// <summary>
    /// The base version creates plain options. The typed saver overrides this to create its custom
    /// options type.
    /// </summary>
    private protected virtual PropertyBasedFileTypeSaveOptions CreatePropertyBasedFileTypeSaveOptions(PropertyCollection properties)
    {
        return new PropertyBasedFileTypeSaveOptions(properties);
    }

    private protected virtual PropertyBasedFileTypeSaveOptionsControl CreatePropertyBasedFileTypeSaveOptionsControl(PropertyCollection properties, ControlInfo configUI)
    {
        return new PropertyBasedFileTypeSaveOptionsControl(properties, configUI);
    }
}
