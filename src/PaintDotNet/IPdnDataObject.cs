using System;

namespace PaintDotNet
{
    /// <summary>
    /// Data being transferred (through the clipboard or by drag and drop), as it is given to
    /// plugins: asked for by a format of <see cref="PdnDataObjectFormats"/> or by a type
    /// (<see cref="PdnDataObjectExtensions"/>).
    /// </summary>
    public interface IPdnDataObject
    {
        /// <summary>
        /// The data in the format, or null when there is none in (or convertible to) it.
        /// </summary>
        object? GetData(string format);

        /// <summary>
        /// The data of the type, or null when there is none in (or convertible to) it.
        /// </summary>
        object? GetData(Type format);

        bool GetDataPresent(string format);

        bool GetDataPresent(Type format);
    }
}
