/*
 * Lets a saver look up its options by name, typed or untyped, and clone them as the same kind.
 * Names are taken as object, so enum members can serve as names, as the GIF saver's names do.
 */
using System.Collections.Generic;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Save options held as a property collection.
/// </summary>
public interface IPropertyBasedFileTypeSaveOptions
    : IFileTypeSaveOptions
{
    PropertyCollection Properties { get; }

    IEnumerable<string> PropertyNames { get; }

    Property GetProperty(object propertyName);

    TProperty GetProperty<TProperty>(object propertyName)
        where TProperty : Property;

    new IPropertyBasedFileTypeSaveOptions Clone();
}
