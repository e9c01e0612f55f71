using PaintDotNet.PropertySystem;
using System;

namespace PaintDotNet;

/// <summary>
/// Save settings held as a property collection (the classic property-based file types). Clone
/// copies the collection, so the copy's settings change apart from the original's.
/// </summary>
public sealed class PropertyBasedSaveConfigToken
    : SaveConfigToken
{
    private readonly PropertyCollection properties;

    public PropertyBasedSaveConfigToken(PropertyCollection props)
    {
        ArgumentNullException.ThrowIfNull(props);
        this.properties = props.Clone();
    }

    private PropertyBasedSaveConfigToken(PropertyBasedSaveConfigToken copyMe)
        : base(copyMe)
    {
        this.properties = copyMe.properties.Clone();
    }

    public PropertyCollection Properties => this.properties;

    public T GetProperty<T>(object propertyName)
        where T : Property
    {
        return this.properties.GetProperty<T>(propertyName);
    }

    public override object Clone()
    {
        return new PropertyBasedSaveConfigToken(this);
    }
}
