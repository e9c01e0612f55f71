/*
 * Lets a property-based save-options type declare a static factory that builds an instance of
 * itself from a PropertyCollection.
 */
using PaintDotNet.PropertySystem;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes
{
    internal interface ICustomPropertyBasedFileTypeSaveOptions<TSelf>
        : IPropertyBasedFileTypeSaveOptions
        where TSelf : PropertyBasedFileTypeSaveOptions, ICustomPropertyBasedFileTypeSaveOptions<TSelf>
    {
        static abstract TSelf Create(PropertyCollection properties);
    }
}
