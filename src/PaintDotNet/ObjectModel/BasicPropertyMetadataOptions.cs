using System;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Option flags of <see cref="BasicPropertyMetadata"/>; none are defined beyond the default.
    /// </summary>
    [Flags]
    internal enum BasicPropertyMetadataOptions
    {
        None = 0
    }
}
