using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// Represents a set of fonts.
    /// </summary>
    public interface IFontMap
        : IObjectRef,
          ICollection<string>,
          IInternalImpl
    {
        /// <summary>
        /// Gets the font properties for the specified font, or <see langword="null"/>
        /// if the font is not part of the font map.
        /// </summary>
        /// <param name="name">The name of the font to return the properties for.</param>
        FontProperties? TryGetFontProperties(string name);
    }

    /// <summary>
    /// Represents a set of fonts.
    /// </summary>
    internal interface IFontMapInternal
        : IFontMap,
          ICollection<string>
    {
        /// <summary>
        /// Raised when the set of fonts changes. Cached lookups should be refreshed then.
        /// </summary>
        event EventHandler? CollectionChanged;
    }
}
