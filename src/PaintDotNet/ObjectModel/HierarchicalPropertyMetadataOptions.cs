using System;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Option flags of a hierarchical property's metadata.
    /// </summary>
    [Flags]
    internal enum HierarchicalPropertyMetadataOptions
    {
        None = 0,

        /// <summary>
        /// A child that has no local value takes the value of its parent in the hierarchy.
        /// </summary>
        Inherits = 1
    }
}
