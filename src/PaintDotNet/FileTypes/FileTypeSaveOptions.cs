/*
 * Defines the base for save options, where derived classes supply the hooks that write their
 * settings to a property bag, read them back and clone the object. SerializeTo, DeserializeFrom
 * and Clone forward to those hooks. Clone also checks what OnClone returns.
 */
using System;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Represents a set of zero or more configurable aspects of a save operation.
/// </summary>
public abstract class FileTypeSaveOptions : IFileTypeSaveOptions
{
    protected abstract void OnSerializeTo(IFileTypePropertyBag output);
    protected abstract void OnDeserializeFrom(IReadOnlyFileTypePropertyBag input);

    public FileTypeSaveOptions()
    {
    }

    /// <summary>
    /// This copy constructor does nothing itself; derived copy constructors chain to it.
    /// </summary>
    protected FileTypeSaveOptions(FileTypeSaveOptions copyMe)
    {
    }

    public void SerializeTo(IFileTypePropertyBag output)
    {
        OnSerializeTo(output);
    }

    public void DeserializeFrom(IReadOnlyFileTypePropertyBag input)
    {
        // Derived code receives the input wrapped by AsReadOnlyPropertyBag.
        OnDeserializeFrom(input.AsReadOnlyPropertyBag());
    }

    protected abstract FileTypeSaveOptions OnClone();

    public FileTypeSaveOptions Clone()
    {
        var retVal = OnClone();

        if (retVal == null)
        {
            throw new NotImplementedException("The derived class's implementation of OnClone() returned null");
        }
        else if (retVal.GetType() != this.GetType())
        {
            throw new NotImplementedException(
                $"The derived class must implement the OnClone() method correctly. Expected return type was '{this.GetType().FullName}', but got '{retVal.GetType().FullName}'");
        }

        return retVal;
    }

    IFileTypeSaveOptions IFileTypeSaveOptions.Clone() => this.Clone();

    object ICloneable.Clone() => this.Clone();
}
