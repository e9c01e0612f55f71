namespace PaintDotNet.Resources;

/// <summary>
/// ReturnNull is first, so it is the default value. Reordering the members changes their numeric
/// values.
/// </summary>
internal enum KeyNotFoundResult
{
    /// <summary>
    /// Returns a null string.
    /// </summary>
    ReturnNull,

    /// <summary>
    /// Throws a <see cref="System.Collections.Generic.KeyNotFoundException"/>.
    /// </summary>
    ThrowException,

    /// <summary>
    /// Returns an empty string.
    /// </summary>
    ReturnEmpty,

    /// <summary>
    /// Returns the name of the resource key.
    /// </summary>
    ReturnStringName,

    /// <summary>
    /// The older name of <see cref="ReturnNull"/>: the default of the string type.
    /// </summary>
    ReturnDefault = ReturnNull
}
