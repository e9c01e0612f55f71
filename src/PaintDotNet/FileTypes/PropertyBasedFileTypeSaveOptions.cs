/*
 * Save options backed by a PropertyCollection. The collection is cloned when the options are
 * constructed and when they are copied, so each instance owns its own. Serialization copies the
 * properties to and from a property bag. Cloning goes through OnClone2, which subclasses override.
 * OnClone then checks that the clone has exactly the runtime type of the original.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.PropertySystem;
using System;
using System.Collections.Generic;

namespace PaintDotNet.FileTypes;

internal class PropertyBasedFileTypeSaveOptions
    : FileTypeSaveOptions, ICustomPropertyBasedFileTypeSaveOptions<PropertyBasedFileTypeSaveOptions>
{
    /// <summary>
    /// This instance's own clone of the properties. No other options object shares it.
    /// </summary>
    private readonly PropertyCollection properties;

    /// <summary>
    /// Static factory for ICustomPropertyBasedFileTypeSaveOptions. The typed saver uses it to build
    /// options from a property collection.
    /// </summary>
    static PropertyBasedFileTypeSaveOptions ICustomPropertyBasedFileTypeSaveOptions<PropertyBasedFileTypeSaveOptions>.Create(PropertyCollection properties)
    {
        return new PropertyBasedFileTypeSaveOptions(properties);
    }

    /// <summary>
    /// A null collection is rejected. The clone keeps later edits to the caller's collection out of
    /// these options.
    /// </summary>
    internal PropertyBasedFileTypeSaveOptions(PropertyCollection properties)
    {
        Validate.IsNotNull(properties, nameof(properties));
        this.properties = properties.Clone();
    }

    /// <summary>
    /// The copy constructor used by OnClone2. It clones the source's collection rather than sharing
    /// it.
    /// </summary>
    private protected PropertyBasedFileTypeSaveOptions(PropertyBasedFileTypeSaveOptions copyMe)
        : base(copyMe)
    {
        this.properties = copyMe.properties.Clone();
    }

    /// <summary>
    /// Returns the owned collection itself, not a copy, so changes made through it alter these
    /// options.
    /// </summary>
    public PropertyCollection Properties
    {
        get
        {
            return this.properties;
        }
    }

    public IEnumerable<string> PropertyNames
    {
        get
        {
            return this.properties.PropertyNames;
        }
    }

    public Property GetProperty(object propertyName)
    {
        return this.properties[propertyName];
    }

    public TProperty GetProperty<TProperty>(object propertyName)
        where TProperty : Property
    {
        // Throws InvalidCastException if the property stored under that name is of another
        // Property type.
        return (TProperty)this.properties[propertyName];
    }

    protected override void OnSerializeTo(IFileTypePropertyBag output)
    {
        this.Properties.CopyTo(output);
    }

    protected override void OnDeserializeFrom(IReadOnlyFileTypePropertyBag input)
    {
        this.Properties.CopyFrom(input);
    }

    public new PropertyBasedFileTypeSaveOptions Clone()
    {
        return (PropertyBasedFileTypeSaveOptions)base.Clone();
    }

    /// <summary>
    /// A subclass that does not override OnClone2 gets a base-typed clone. In that case the type
    /// check fails and InternalErrorException is thrown.
    /// </summary>
    protected sealed override PropertyBasedFileTypeSaveOptions OnClone()
    {
        PropertyBasedFileTypeSaveOptions newClone = OnClone2();
        if (newClone.GetType() != this.GetType())
        {
            throw new InternalErrorException();
        }

        return newClone;
    }

    /// <summary>
    /// Subclasses override this to construct their own type, typically through their copy
    /// constructor.
    /// </summary>
    private protected virtual PropertyBasedFileTypeSaveOptions OnClone2()
    {
        return new PropertyBasedFileTypeSaveOptions(this);
    }

    IPropertyBasedFileTypeSaveOptions IPropertyBasedFileTypeSaveOptions.Clone()
    {
        return Clone();
    }
}
